/*
 * Checks the system-level calls (version, liveness, service status, host name, licence and
 * activation state) against the shared server and its settings. It also covers two servers the
 * client cannot use. One test starts a separate HTTPS server on a self-signed certificate and
 * expects every call to be refused; another points the client at a port where nothing listens. The
 * last test shows Initial and ReInitial rejecting a random licence code with 403 and leaving the
 * server not activated.
 */
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Extensions.Configuration;
using WebApiServer;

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
            // The reported version equals the VersionInfo:version setting.
            Assert.Equal(server.Settings["VersionInfo:version"], ver.data.version);
        }

        [Fact]
        public void GetVersionInfo_fails_where_nothing_listens()
        {
            // Loopback port 1 is not expected to have a listener, so the call fails with a nonzero
            // code.
            var ret = new WebApi("http://127.0.0.1:1").GetVersionInfo(out _);
            Assert.False(ret.Success);
            Assert.NotEqual(0, ret.RetCode);
        }

        [Fact]
        public void A_server_whose_certificate_is_not_trusted_is_refused_by_system_calls_and_after_them()
        {
            // A 2048-bit RSA key signs a certificate for itself, valid from one day back to one
            // day ahead. No authority vouches for it, so the client's TLS validation has grounds
            // to refuse it.
            using var rsa = RSA.Create(2048);
            var certificate = new CertificateRequest("CN=127.0.0.1", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
                .CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
            // The certificate and its private key go to a temp PFX file for Kestrel to load. The
            // file is deleted in finally.
            var pfx = Path.GetTempFileName();
            File.WriteAllBytes(pfx, certificate.Export(X509ContentType.Pfx, "stand-in"));
            // Port 0 lets the system pick a free port, and the real address is read from Urls
            // after start.
            var https = StubServer.Create(new[] { "--urls", "https://127.0.0.1:0",
                "--Kestrel:Certificates:Default:Path", pfx, "--Kestrel:Certificates:Default:Password", "stand-in" });
            https.StartAsync().GetAwaiter().GetResult();
            try
            {
                var api = new WebApi(https.Urls.First());
                Assert.False(api.GetVersionInfo(out _).Success);
                // A later call, here a login with the configured admin credentials, is refused as
                // well.
                Assert.False(api.Login(server.Settings["Admin:Email"], server.Settings["Admin:Password"], LoginData.platform.WINDOWS, out _).Success);
            }
            finally
            {
                // Stops the server before deleting the file it loaded.
                https.StopAsync().GetAwaiter().GetResult();
                File.Delete(pfx);
            }
        }

        [Fact]
        public void System_calls_answer_from_the_stand_in()
        {
            var api = server.Api;
            Assert.True(api.IsAlive(out var alive).Success && alive.data);
            Assert.True(api.IsFine(out _).Success);
            Assert.True(api.CheckServiceStatus(out var status).Success);
            // The service status must list the port the shared server listens on.
            Assert.Contains(status.data.openPortList, p => p.openPortNum == new Uri(server.Url).Port);
            Assert.True(api.GetASUSDDNSName(out var host).Success);
            // The DDNS name call returns this machine's host name.
            Assert.Equal(Dns.GetHostName(), host.data);
            Assert.True(api.GetIsMultiCompanyFrame(out var frame).Success);
            // The flag arrives as text and is parsed to compare with the MultiCompanyFrame
            // setting.
            Assert.Equal(server.Settings.GetValue<bool>("MultiCompanyFrame"), bool.Parse(frame.data));
            Assert.True(api.GetDBBuildTime(out var built).Success);
            Assert.True(DateTime.Parse(built.data) <= DateTime.Now);
            // A second call must return the same build time, so the value is fixed rather than
            // taken at call time.
            api.GetDBBuildTime(out var again);
            Assert.Equal(built.data, again.data);
            Assert.True(api.GetLicense(out var license).Success);
            // An unactivated server reports register status NOT_ACTIVED, licence mode NONE and
            // subscription NONE, and needs no reactivation. GetRegisterStatus returns the status
            // name as text.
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
            // A random code of 32 hex digits that no licence matches.
            var code = Guid.NewGuid().ToString("N");
            var ret = api.Initial(new SystemInitialVo
            {
                adminAcountName = "Owner", adminPassword = "secret99", email = "owner@example.com", companyName = "Co", licenseCode = code
            }, out var initial);
            Assert.False(ret.Success);
            Assert.Equal(403, ret.RetCode);
            // No token is issued. The null-conditionals allow a failed result that is null or has
            // no data.
            Assert.Null(initial?.data?.token);
            Assert.Equal(403, api.ReInitial(new SystemReInitialVo { adminPassword = "secret99", email = "owner@example.com", licenseCode = code }, out _).RetCode);
            // The failed attempts leave the server not activated.
            api.IsServerActived(out var actived);
            Assert.False(actived.data);
        }
    }
}
