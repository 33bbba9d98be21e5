// The business-card server's stand-in: sign-in (AuthenticationService): tokens issued against the accounts of the store.
using WebApiLib;

namespace WebApiServer
{
    public partial class Store
    {
        public void MapAuth(WebApplication app)
        {
            app.Map(this, "/api/auth/login", call => SignIn(
                Accounts.Values.FirstOrDefault(a => string.Equals(a.Email, call.Required("email"), StringComparison.OrdinalIgnoreCase)),
                call.Required("password"), Platform(call.Param("platform") ?? "WEB")));
            // Directory sign-in's stand-in: the directory account is the store's account of that email or name.
            app.Map(this, "/api/auth/login_with_ad", call =>
            {
                var vo = call.Json<LoginVO>();
                if (string.IsNullOrEmpty(vo.account) || string.IsNullOrEmpty(vo.password)) throw new ApiException(422, "account and password are required.");
                return SignIn(Accounts.Values.FirstOrDefault(a => string.Equals(a.Email, vo.account, StringComparison.OrdinalIgnoreCase) || a.Name == vo.account),
                    vo.password, vo.platform);
            });
            app.Map(this, "/api/auth/logout", call =>
            {
                call.Account.ToString();
                Sessions.Remove(call.Context.Request.Headers["X-Auth-Token"]);
                return Api.Ok(null);
            });
            app.Map(this, "/api/auth/refresh_token", call =>
            {
                var account = call.Account;
                var old = Sessions[call.Context.Request.Headers["X-Auth-Token"]];
                Sessions.Remove(old.Token);
                return Api.Ok(NewSession(account, old.Platform));
            });
        }

        private static LoginData.platform Platform(string name) =>
            Enum.TryParse<LoginData.platform>(name, out var platform) && Enum.IsDefined(platform) ? platform : throw new ApiException(422, "Unknown platform " + name + ".");

        private object SignIn(Account account, string password, LoginData.platform platform)
        {
            if (account == null || account.Password != password) throw new ApiException(401, "Wrong email or password.");
            if (account.Status == "RESIGNED") throw new ApiException(403, "The account has resigned.");
            return Api.Ok(NewSession(account, platform));
        }

        private LoginData.Data NewSession(Account account, LoginData.platform platform)
        {
            var session = new Session { AccountGuid = account.Guid, Platform = platform };
            session.Expired = session.Created.AddHours(Settings.GetValue("TokenHours", 24));
            Sessions[session.Token] = session;
            account.Devices.Add(new Device { Platform = platform, Time = session.Created });
            return new LoginData.Data
            {
                accountGuid = account.Guid, name = account.Name, role = account.Role, token = session.Token,
                createdTime = Time(session.Created), expiredTime = Time(session.Expired)
            };
        }
    }

    public partial class Account
    {
        // Every sign-in of the account, the devices of GetRecentLoginDevicesByPlatform.
        public List<Device> Devices = new List<Device>();
    }

    // A sign-in recorded as a device of its platform.
    public class Device
    {
        public string Guid = System.Guid.NewGuid().ToString();
        public LoginData.platform Platform;
        public DateTime Time;
        public string Name => Platform + " sign-in at " + Store.Time(Time);
    }
}
