using System.Net;
using Microsoft.Extensions.Configuration;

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

        [Fact]
        public void System_calls_answer_from_the_stand_in()
        {
            var api = server.Api;
            Assert.True(api.IsAlive(out var alive).Success && alive.data);
            Assert.True(api.IsFine(out _).Success);
            Assert.True(api.CheckServiceStatus(out var status).Success);
            Assert.Contains(status.data.openPortList, p => p.openPortNum == new Uri(server.Url).Port);
            Assert.True(api.GetASUSDDNSName(out var host).Success);
            Assert.Equal(Dns.GetHostName(), host.data);
            Assert.True(api.GetIsMultiCompanyFrame(out var frame).Success);
            Assert.Equal(server.Settings.GetValue<bool>("MultiCompanyFrame"), bool.Parse(frame.data));
            Assert.True(api.GetDBBuildTime(out var built).Success);
            Assert.True(DateTime.Parse(built.data) <= DateTime.Now);
            api.GetDBBuildTime(out var again);
            Assert.Equal(built.data, again.data);
            Assert.True(api.GetLicense(out var license).Success);
            Assert.Equal(GetLicenseResult.serverRegisterStatus.NOT_ACTIVED, license.data.serverRegisterStatus);
            Assert.Equal(GetLicenseResult.licenseMode.NONE, license.data.licenseMode);
            Assert.Equal(GetLicenseResult.subscriptionStatus.NONE.ToString(), license.data.subscriptionStatus);
            Assert.True(api.GetRegisterStatus(out var register).Success);
            Assert.Equal(GetLicenseResult.serverRegisterStatus.NOT_ACTIVED.ToString(), register.data);
            Assert.True(api.IsServerNeedReActived(out var reactive).Success);
            Assert.False(reactive.data);
        }

        [Fact]
        public void Initial_and_ReInitial_refuse_every_licence_code()
        {
            var api = server.Api;
            var code = Guid.NewGuid().ToString("N");
            var ret = api.Initial(new SystemInitialVo
            {
                adminAcountName = "Owner", adminPassword = "secret99", email = "owner@example.com", companyName = "Co", licenseCode = code
            }, out var initial);
            Assert.False(ret.Success);
            Assert.Equal(403, ret.RetCode);
            Assert.Null(initial?.data?.token);
            Assert.Equal(403, api.ReInitial(new SystemReInitialVo { adminPassword = "secret99", email = "owner@example.com", licenseCode = code }, out _).RetCode);
            api.IsServerActived(out var actived);
            Assert.False(actived.data);
        }
    }
}
