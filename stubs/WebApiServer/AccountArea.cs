// The business-card server's stand-in: account administration and the user's own account (AccountService).
using WebApiLib;

namespace WebApiServer
{
    public partial class Store
    {
        // The logos the admin uploaded (Admin_UpdateLogo) by guid; an account names its logo by that guid.
        public readonly Dictionary<string, byte[]> Logos = new Dictionary<string, byte[]>();

        public void MapAccounts(WebApplication app)
        {
            // Account administration (Admin_*): an admin's token only.
            MapAdmin(app, "/api/admin/account/create_account", call =>
            {
                var data = call.Json<AccountData>();
                if (string.IsNullOrEmpty(data.email)) throw new ApiException(422, "email is required.");
                if (Accounts.Values.Any(a => string.Equals(a.Email, data.email, StringComparison.OrdinalIgnoreCase))) throw new ApiException(422, "The email is in use.");
                var account = new Account { Email = data.email, Password = Settings["NewAccountPassword"] };
                Assign(account, data.name, data.role, data.boss, data.exportAbility, data.logoTmpGuid);
                Accounts[account.Guid] = account;
                return Api.Ok(account.Guid);
            });
            MapAdmin(app, "/api/admin/account/update_account", call =>
            {
                var data = call.Json<UpdateAccountData>();
                Assign(Find(data.guid), data.name, data.role, data.boss, data.exportAbility, data.logo);
                return Api.Ok(data.guid);
            });
            MapAdmin(app, "/api/admin/account/upload_logo", call =>
            {
                var file = call.Multipart?.Files["logoFile"];
                if (file == null || file.Length == 0) throw new ApiException(422, "A logoFile is required.");
                using var bytes = new MemoryStream();
                file.CopyTo(bytes);
                var guid = System.Guid.NewGuid().ToString();
                Logos[guid] = bytes.ToArray();
                return Api.Ok(guid);
            });
            MapAdmin(app, "/api/admin/account/get_account", call => Api.Ok(Details(Find(call.Param("guid")))));
            MapAdmin(app, "/api/admin/account/get_account_boss", call =>
                Api.Ok(Boss(Find(call.Param("guid"))) is Account boss ? Details(boss) : null));
            MapAdmin(app, "/api/admin/account/get_account_subordinates", call =>
            {
                var account = Find(call.Param("guid"));
                return Api.Ok(Accounts.Values.Where(a => a.Boss == account.Guid).Select(Details).ToList());
            });
            MapAdmin(app, "/api/admin/account/get_account_logo", call => Api.Ok(Find(call.Param("accountGuid")).Logo));
            MapAdmin(app, "/api/admin/account/get_account_logo_base64", call => Api.Ok(LogoBase64(Find(call.Param("accountGuid")))));
            MapAdmin(app, "/api/account/get_accounts", call => Api.Ok(Accounts.Values.Select(Details).ToList()));
            MapAdmin(app, "/api/admin/account/get_active_accounts", call => Api.Ok(Listed("ACTIVE")));
            MapAdmin(app, "/api/admin/account/get_resigned_accounts", call => Api.Ok(Listed("RESIGNED")));
            MapAdmin(app, "/api/admin/account/get_user_roles", call => Api.Ok(Roles()));
            MapAdmin(app, "/api/admin/account/set_account_status_to_resigned", call =>
            {
                var account = Find(call.Param("accountGuid"));
                Resign(account);
                return Api.Ok(account.Guid);
            });
            MapAdmin(app, "/api/admin/account/set_accounts_status_to_resigned", call =>
            {
                var accounts = (call.Json<ResignedAccountListData>().list ?? new List<string>()).Select(Find).ToList();
                accounts.ForEach(Resign);
                return Api.Ok(accounts.Select(a => a.Guid).ToList());
            });
            // The resigned account's contacts and categories pass to its inheritor.
            MapAdmin(app, "/api/admin/account/assign_inheritor_account", call =>
            {
                var account = Find(call.Param("userGuid"));
                var inheritor = Find(call.Param("inheritorAccountGuid"));
                if (account.Status != "RESIGNED" || inheritor.Status != "ACTIVE") throw new ApiException(422, "Only a resigned account passes to an active one.");
                account.Inheritor = inheritor.Guid;
                account.InheritDate = DateTime.Now;
                foreach (var contact in Contacts.Values.Where(c => c.OwnerGuid == account.Guid)) contact.OwnerGuid = inheritor.Guid;
                foreach (var category in Categories.Values.Where(c => c.OwnerGuid == account.Guid)) category.OwnerGuid = inheritor.Guid;
                return Api.Ok(inheritor.Guid);
            });
            MapAdmin(app, "/api/admin/account/delete_account", call =>
            {
                var account = Find(call.Param("guid"));
                Delete(account);
                return Api.Ok(account.Guid);
            });
            MapAdmin(app, "/api/admin/account/delete_accounts", call =>
            {
                var accounts = (call.Json<DeleteAccountsData>().list ?? new List<string>()).Select(Find).ToList();
                accounts.ForEach(Delete);
                return Api.Ok(accounts.Select(Details).ToList());
            });

            // The signed-in user's own account (User_*).
            app.Map(this, "/api/user/account/get_account_details", call => Api.Ok(Details(call.Account)));
            app.Map(this, "/api/user/account/get_boss", call => Api.Ok(Boss(call.Account) is Account boss ? Brief(boss) : null));
            app.Map(this, "/api/user/account/get_subordinates", call =>
            {
                var me = call.Account;
                return Api.Ok(Accounts.Values.Where(a => a.Boss == me.Guid).Select(Brief).ToList());
            });
            app.Map(this, "/api/user/account/get_other_account_list", call =>
            {
                var me = call.Account;
                return Api.Ok(Accounts.Values.Where(a => a != me).Select(Brief).ToList());
            });
            app.Map(this, "/api/user/account/get_logo", call => Api.Ok(call.Account.Logo));
            app.Map(this, "/api/user/account/get_logo_base64", call => Api.Ok(LogoBase64(call.Account)));
            app.Map(this, "/api/user/account/change_display_name", call =>
            {
                var me = call.Account;
                me.Name = call.Required("newDisplayName");
                return Api.Ok(me.Name);
            });
            app.Map(this, "/api/user/account/change_password", call =>
            {
                var me = call.Account;
                if (Find(call.Param("guid")) != me) throw new ApiException(403, "Only the account's own password may be changed.");
                if (call.Param("oldPassword") != me.Password) throw new ApiException(403, "The old password is wrong.");
                me.Password = call.Required("newPassword");
                return Api.Ok(me.Guid);
            });
            app.Map(this, "/api/user/account/reset_password", call =>
            {
                var me = call.Account;
                me.Password = call.Required("password");
                return Api.Ok(me.Guid);
            });
            app.Map(this, WebApiUrl.Account.GetRecentLoginDevicesByPlatform, call =>
            {
                var account = Own(call);
                return Api.Ok(Recent(account, Platform(call.Required("platform"))).Select(d => new Datum { guid = d.Guid, name = d.Name }).ToList());
            });
            // Each platform: whether the account may sign in, and its recent sign-ins there (the stand-in binds no device, constrains no IP).
            app.Map(this, WebApiUrl.Account.GetAccountSecurityInfos, call =>
            {
                var account = Own(call);
                return Api.Ok(Enum.GetValues<LoginData.platform>().Select(p => new GetAccountSecurityInfosReslut.Datum
                {
                    platform = p.ToString(), accountAvailable = account.Status == "ACTIVE",
                    bindingdevicesAndIpConstraint = Recent(account, p)
                        .Select(d => new GetAccountSecurityInfosReslut.BindingdevicesAndIpConstraint { deviceId = d.Guid, deviceName = d.Name }).ToList()
                }).ToList());
            });
        }

        // An admin path: the admin's token is checked first (403 for another account).
        private void MapAdmin(WebApplication app, string path, Func<Call, object> handler) =>
            app.Map(this, path, call => { call.Admin.ToString(); return handler(call); });

        // The account of a guid: 422 when none is given, 404 when it is unknown.
        private Account Find(string guid)
        {
            if (string.IsNullOrEmpty(guid)) throw new ApiException(422, "Parameter guid is required.");
            return Accounts.TryGetValue(guid, out var account) ? account : throw new ApiException(404, "No account " + guid + ".");
        }

        // The account a user asks about: its own, or any when the user is an admin.
        private Account Own(Call call)
        {
            var me = call.Account;
            var account = Find(call.Param("guid"));
            if (account != me && me.Role != "ADMIN") throw new ApiException(403, "Only the account itself or an admin may ask.");
            return account;
        }

        private List<string> Roles() => Settings.GetSection("Roles").Get<List<string>>();

        // Checks every value first, then sets them: an empty role keeps the account's, an empty logo keeps its logo.
        private void Assign(Account account, string name, string role, string boss, bool exportAbility, string logo)
        {
            if (string.IsNullOrEmpty(name)) throw new ApiException(422, "name is required.");
            role = string.IsNullOrEmpty(role) ? account.Role ?? "USER" : role;
            if (!Roles().Contains(role)) throw new ApiException(422, "Unknown role " + role + ".");
            if (!string.IsNullOrEmpty(boss) && (Find(boss) == account)) throw new ApiException(422, "An account can't be its own boss.");
            if (!string.IsNullOrEmpty(logo) && !Logos.ContainsKey(logo)) throw new ApiException(404, "No logo " + logo + ".");
            account.Name = name;
            account.Role = role;
            account.Boss = string.IsNullOrEmpty(boss) ? null : boss;
            account.ExportAbility = exportAbility;
            account.Logo = string.IsNullOrEmpty(logo) ? account.Logo : logo;
        }

        private Account Boss(Account account) => account.Boss != null && Accounts.TryGetValue(account.Boss, out var boss) ? boss : null;

        private string LogoBase64(Account account) => account.Logo == null ? null : Convert.ToBase64String(Logos[account.Logo]);

        private List<ResignedAccountsData.Datum> Listed(string status) => Accounts.Values.Where(a => a.Status == status).Select(Details).ToList();

        private IEnumerable<Device> Recent(Account account, LoginData.platform platform) =>
            account.Devices.Where(d => d.Platform == platform).OrderByDescending(d => d.Time).Take(Settings.GetValue("RecentLoginDevices", 10));

        // A resigned account can't sign in: its tokens end.
        private void Resign(Account account)
        {
            if (account.Status == "RESIGNED") return;
            account.Status = "RESIGNED";
            account.ResignDate = DateTime.Now;
            EndSessions(account);
        }

        private void Delete(Account account)
        {
            Accounts.Remove(account.Guid);
            EndSessions(account);
            foreach (var subordinate in Accounts.Values.Where(a => a.Boss == account.Guid)) subordinate.Boss = null;
        }

        private void EndSessions(Account account)
        {
            foreach (var token in Sessions.Where(s => s.Value.AccountGuid == account.Guid).Select(s => s.Key).ToList()) Sessions.Remove(token);
        }

        // An account as the admin calls read it (AccountsData, OneAccountData and ResignedAccountsData share these fields).
        private static ResignedAccountsData.Datum Details(Account a) => new ResignedAccountsData.Datum
        {
            guid = a.Guid, email = a.Email, name = a.Name, role = a.Role, boss = a.Boss, exportAbility = a.ExportAbility,
            status = a.Status, createDate = Time(a.CreateDate),
            resignDate = a.ResignDate == null ? null : Time(a.ResignDate.Value), inheritDate = a.InheritDate == null ? null : Time(a.InheritDate.Value)
        };

        // An account as a user sees another (UserAccountsData, BossData); the stand-in has no subscription.
        private static UserAccountsData.Datum Brief(Account a) => new UserAccountsData.Datum
        {
            guid = a.Guid, email = a.Email, name = a.Name, status = a.Status,
            accountSubscriptionStatus = UserAccountsData.SubscriptType.TEMPLATE_INVALIDATE
        };
    }

    public partial class Account
    {
        public string Status = "ACTIVE";
        // The boss's account guid; Logo: the guid of an uploaded logo; Inheritor: the account that took over a resigned one.
        public string Boss, Logo, Inheritor;
        public bool ExportAbility;
        public DateTime? ResignDate, InheritDate;
    }
}
