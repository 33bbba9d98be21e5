// The business-card server's stand-in: the server's system calls (SytemService).
using System.Net;
using WebApiLib;

namespace WebApiServer
{
    public partial class Store
    {
        // A licence server's stand-in refuses every licence code: the stand-in is never activated and has no subscription.
        public const GetLicenseResult.serverRegisterStatus RegisterStatus = GetLicenseResult.serverRegisterStatus.NOT_ACTIVED;

        public void MapSystem(WebApplication app)
        {
            app.Map(this, "/system/GetVersionInfo", call => Api.Ok(Settings.GetSection("VersionInfo").Get<GetVersionInfo.Data>()));
            app.Map(this, "/system/Initial", call =>
            {
                var vo = call.Json<SystemInitialVo>();
                return RefuseLicense(new[] { ("adminAcountName", vo.adminAcountName), ("adminPassword", vo.adminPassword), ("email", vo.email), ("licenseCode", vo.licenseCode) });
            });
            app.Map(this, "/system/ReInitial", call =>
            {
                var vo = call.Json<SystemReInitialVo>();
                return RefuseLicense(new[] { ("adminPassword", vo.adminPassword), ("email", vo.email), ("licenseCode", vo.licenseCode) });
            });
            app.Map(this, "/system/IsAlive", call => Api.Ok(true));
            app.Map(this, "/system/IsFine", call => Api.Ok("true"));
            app.Map(this, "/system/IsServerActived", call => Api.Ok(RegisterStatus == GetLicenseResult.serverRegisterStatus.ACTIVED));
            app.Map(this, "/system/IsServerNeedReActived", call => Api.Ok(RegisterStatus == GetLicenseResult.serverRegisterStatus.NEED_REINITIAL));
            app.Map(this, "/system/GetRegisterStatus", call => Api.Ok(RegisterStatus.ToString()));
            app.Map(this, "/system/GetLicense", call => Api.Ok(License()));
            app.Map(this, "/system/GetDBBuildTime", call => Api.Ok(Time(BuildTime)));
            app.Map(this, "/system/GetASUSDDNSName", call => Api.Ok(Dns.GetHostName()));
            app.Map(this, "/system/GetIsMultiCompanyFrame", call => Api.Ok(Settings.GetValue("MultiCompanyFrame", false) ? "true" : "false"));
            // The ports the stand-in listens on.
            app.Map(this, "/system/CheckServiceStatus", call => Api.Ok(new CheckServiceStatusResult.Data
            {
                openPortList = app.Urls.Select(url => new Uri(url))
                    .Select(uri => new CheckServiceStatusResult.OpenPortList { openPortNum = uri.Port, openPortName = uri.Scheme.ToUpper() }).ToList()
            }));
        }

        // The licence as GetLicense (system and subscription) answers it.
        public static GetLicenseResult.Data License() => new GetLicenseResult.Data
        {
            licenseMode = GetLicenseResult.licenseMode.NONE,
            serverRegisterStatus = RegisterStatus,
            subscriptionStatus = GetLicenseResult.subscriptionStatus.NONE.ToString()
        };

        // Each field must be given (422); then the licence code is refused (403), and nothing changes.
        private static object RefuseLicense((string name, string value)[] fields)
        {
            foreach (var (name, value) in fields)
            {
                if (string.IsNullOrEmpty(value)) throw new ApiException(422, "Parameter " + name + " is required.");
            }
            throw new ApiException(403, "The licence server refused the licence code.");
        }
    }
}
