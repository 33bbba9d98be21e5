// The business-card server's stand-in: account administration and the user's own account (AccountService).
using WebApiLib;

namespace WebApiServer
{
    public partial class Store
    {
        public void MapAccounts(WebApplication app)
        {
            app.Map(this, "/api/admin/account/create_account", call =>
            {
                call.Admin.ToString();
                var data = call.Json<AccountData>();
                if (string.IsNullOrEmpty(data.email) || string.IsNullOrEmpty(data.name)) throw new ApiException(422, "email and name are required.");
                if (Accounts.Values.Any(a => string.Equals(a.Email, data.email, StringComparison.OrdinalIgnoreCase))) throw new ApiException(422, "The email is in use.");
                var account = new Account
                {
                    Email = data.email, Name = data.name, Role = string.IsNullOrEmpty(data.role) ? "USER" : data.role,
                    Password = Settings["NewAccountPassword"], Boss = data.boss, ExportAbility = data.exportAbility
                };
                Accounts[account.Guid] = account;
                return Api.Ok(account.Guid);
            });
        }
    }

    public partial class Account
    {
        public string Boss;
        public bool ExportAbility;
    }
}
