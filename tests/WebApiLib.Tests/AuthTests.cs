/*
 * Checks token handling and the recording of sign-ins against the shared server fixture. The first
 * test expects a refresh to issue a new token and the old token's logout to fail. It also expects
 * a second logout of the same token to answer 401. The second test signs one new user in through
 * the async, AD and async AD calls on different platforms, then reads back devices and security
 * infos per platform. It expects a device only where a sign-in succeeded, and 403 when asking
 * about another account.
 */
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
            // Once the token is refreshed, the old one is expected to be refused, so its logout
            // fails.
            Assert.False(api.Logout(token, out _).Success);
            Assert.True(api.Logout(refreshed.data.token, out _).Success);
            var again = api.Logout(refreshed.data.token, out _);
            Assert.Equal(401, again.RetCode);
        }

        [Fact]
        public async Task Each_sign_in_is_recorded_as_a_device_of_its_platform()
        {
            var api = server.Api;
            var (token, guid) = server.NewUser("Traveller");
            Assert.True(api.User_GetAccountsDetail(token, out var me).Success);
            // Sign-in depends on new accounts being created with the password held in the
            // fixture's settings.
            var password = server.Settings["NewAccountPassword"];
            var (asyncRet, asyncLogin) = await api.LoginAsync(me.data.email, password, LoginData.platform.MAC);
            Assert.True(asyncRet.Success);
            Assert.Equal(guid, asyncLogin.data.accountGuid);
            Assert.True(api.Login_with_AD(new LoginVO { account = me.data.email, password = password, platform = LoginData.platform.IOS }, out var adLogin).Success);
            Assert.NotEqual(asyncLogin.data.token, adLogin.data.token);
            // The wrong password makes this ANDROID sign-in fail with 401, so no ANDROID device is
            // recorded, as the check below expects.
            var (adRet, _) = await api.Login_with_AD_Async(new LoginVO { account = me.data.email, password = "wrong", platform = LoginData.platform.ANDROID });
            Assert.Equal(401, adRet.RetCode);

            Assert.True(api.GetRecentLoginDevicesByPlatform(token, guid, LoginData.platform.MAC, out var mac).Success);
            Assert.Single(mac.data);
            Assert.True(api.GetAccountSecurityInfos(token, guid, out var infos).Success);
            Assert.All(infos.data, info => Assert.True(info.accountAvailable));
            Assert.Single(infos.data.Single(i => i.platform == "IOS").bindingdevicesAndIpConstraint);
            Assert.Empty(infos.data.Single(i => i.platform == "ANDROID").bindingdevicesAndIpConstraint);
            var (_, other) = server.NewUser("Other");
            Assert.Equal(403, api.GetRecentLoginDevicesByPlatform(token, other, LoginData.platform.WINDOWS, out _).RetCode);
        }
    }
}
