namespace WebApiLib.Tests
{
    [Collection("server")]
    public class AuthTests
    {
        private readonly ServerFixture server;

        public AuthTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void Login_refresh_and_logout()
        {
            var api = server.Api;
            var token = server.AdminToken();
            Assert.True(api.RefreshToken(token, out var refreshed).Success);
            Assert.NotEqual(token, refreshed.data.token);
            Assert.False(api.Logout(token, out _).Success);
            Assert.True(api.Logout(refreshed.data.token, out _).Success);
            var again = api.Logout(refreshed.data.token, out _);
            Assert.Equal(401, again.RetCode);
        }

        [Fact]
        public void Login_with_a_wrong_password_gives_no_token()
        {
            var ret = server.Api.Login(server.Settings["Admin:Email"], "wrong", LoginData.platform.WEB, out var login);
            Assert.False(ret.Success);
            Assert.Equal(401, ret.RetCode);
            Assert.Null(login?.data);
        }
    }
}
