namespace WebApiLib.Tests
{
    [Collection("server")]
    public class SystemTests
    {
        private readonly ServerFixture server;

        public SystemTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void GetVersionInfo_answers_the_version_of_the_settings()
        {
            var ret = server.Api.GetVersionInfo(out var ver);
            Assert.True(ret.Success);
            Assert.Equal(server.Settings["VersionInfo:version"], ver.data.version);
        }

        [Fact]
        public void GetVersionInfo_fails_where_nothing_listens()
        {
            var ret = new WebApi("http://127.0.0.1:1").GetVersionInfo(out _);
            Assert.False(ret.Success);
            Assert.NotEqual(0, ret.RetCode);
        }
    }
}
