// The business-card server's stand-in: the user's settings (NormalUserSettingsService): share targets, name orders, map
// engine, sorting, identification per account; the server-wide values (map engines, custom fields, properties, rules) from appsettings.json.
using Newtonsoft.Json;
using WebApiLib;

namespace WebApiServer
{
    public partial class Store
    {
        private const string UserSettingPath = "/api/account/normal/setting/";
        // The items an account shares, one list each in GetAllUserSettingsData.
        private static readonly string[] ShareItems = { "CONTACT", "ACTIVITY", "TASK" };

        public void MapUserSettings(WebApplication app)
        {
            app.Map(this, UserSettingPath + "add_account_share_target", call =>
            {
                var account = call.Account;
                var data = call.Json<ShareSettingData>();
                var targets = ShareTargets(account, data.shareItem, new[] { data.accountGuid });
                if (!targets.Contains(data.accountGuid)) targets.Add(data.accountGuid);
                return SettingSet(account, null, null);
            });
            app.Map(this, UserSettingPath + "add_account_share_targets", call =>
            {
                var account = call.Account;
                var list = call.Json<ShareAccountList>();
                var targets = ShareTargets(account, list.shareItem, list.accountGuids);
                targets.AddRange(list.accountGuids.Distinct().Where(g => !targets.Contains(g)));
                return SettingSet(account, null, null);
            });
            app.Map(this, UserSettingPath + "update_account_share_list", call =>
            {
                var account = call.Account;
                var list = call.Json<ShareAccountList>();
                var targets = ShareTargets(account, list.shareItem, list.accountGuids);
                targets.Clear();
                targets.AddRange(list.accountGuids.Distinct());
                return SettingSet(account, null, null);
            });
            app.Map(this, UserSettingPath + "remove_account_share_target", call =>
            {
                var account = call.Account;
                var data = call.Json<ShareSettingData>();
                if (!ShareTargets(account, data.shareItem, new[] { data.accountGuid }).Remove(data.accountGuid))
                    throw new ApiException(404, "The account is not a share target.");
                return SettingSet(account, null, null);
            });
            app.Map(this, UserSettingPath + "get_account_share_targets", call =>
            {
                var account = call.Account;
                return Api.Ok(ShareTargets(account, call.Required("shareItem"), new string[0]).Where(Accounts.ContainsKey).Select(g => Accounts[g])
                    .Select(a => new AccountsData.Datum
                    {
                        guid = a.Guid, name = a.Name, email = a.Email, role = a.Role, boss = a.Boss, exportAbility = a.ExportAbility,
                        status = a.Status, createDate = Time(a.CreateDate)
                    }));
            });

            foreach (var (name, path) in new[] { ("autoShare", "auto_share"), ("asianSurnameOrder", "asian_surname_order"),
                ("westernSurnameOrder", "western_surname_order"), ("mapEngine", "map_engine"), ("sortingOrder", "sorting_order"),
                ("identificationResult", "identification_result") })
            {
                app.Map(this, UserSettingPath + "get_" + path + "_setting", call => Api.Ok(UserSetting(call.Account, name)));
            }
            foreach (var (name, path, param) in new[] { ("asianSurnameOrder", "asian_surname_order", "nameOrder"),
                ("westernSurnameOrder", "western_surname_order", "nameOrder"), ("identificationResult", "identification_result", "identificationResult") })
            {
                app.Map(this, UserSettingPath + "set_" + path + "_setting", call =>
                {
                    var account = call.Account;
                    return SettingSet(account, name, call.Required(param));
                });
            }
            app.Map(this, UserSettingPath + "set_auto_share_setting", call =>
            {
                var account = call.Account;
                if (!bool.TryParse(call.Required("enable"), out var enable)) throw new ApiException(422, "enable must be true or false.");
                return SettingSet(account, "autoShare", enable ? "true" : "false");
            });
            app.Map(this, UserSettingPath + "set_map_engine_setting", call =>
            {
                var account = call.Account;
                var engine = call.Required("mapEngine");
                if (!MapEngines.Contains(engine)) throw new ApiException(422, "The map engine " + engine + " is not supported.");
                return SettingSet(account, "mapEngine", engine);
            });
            app.Map(this, UserSettingPath + "set_sorting_order_setting", call =>
            {
                var account = call.Account;
                if (!Enum.TryParse<SORTINGORDER>(call.Required("sortingOrder"), out var order) || !Enum.IsDefined(order))
                    throw new ApiException(422, "sortingOrder must be one of " + string.Join(", ", Enum.GetNames<SORTINGORDER>()) + ".");
                return SettingSet(account, "sortingOrder", order.ToString());
            });

            app.Map(this, UserSettingPath + "get_support_map_engines", call =>
            {
                call.Account.ToString();
                return Api.Ok(MapEngines);
            });
            app.Map(this, UserSettingPath + "get_all_custom_fields_by_category", call =>
            {
                call.Account.ToString();
                if (!Enum.TryParse<CUSTOMFIELDCATEGORY>(call.Required("customFieldCategory"), out var category) || !Enum.IsDefined(category))
                    throw new ApiException(422, "customFieldCategory must be one of " + string.Join(", ", Enum.GetNames<CUSTOMFIELDCATEGORY>()) + ".");
                return Api.Ok((Settings.GetSection("CustomFields").Get<List<CustomFields.Datum>>() ?? new List<CustomFields.Datum>())
                    .Where(f => f.customFieldCategory == category.ToString()));
            });
            app.Map(this, UserSettingPath + "get_property", call =>
            {
                call.Account.ToString();
                if (!Enum.TryParse<SystemProperty>(call.Required("property"), out var property) || !Enum.IsDefined(property))
                    throw new ApiException(422, "Unknown property " + call.Param("property") + ".");
                return Api.Ok(Settings["Properties:" + property]);
            });
            app.Map(this, UserSettingPath + "get_global_share_rule", call =>
            {
                call.Account.ToString();
                return Api.Ok(Settings["GlobalShareRule"]);
            });
            app.Map(this, UserSettingPath + "get_change_password_period", call =>
            {
                call.Account.ToString();
                return Api.Ok(Settings["ChangePasswordPeriod"]);
            });
            app.Map(this, UserSettingPath + "get_all_user_settings", call =>
            {
                var account = call.Account;
                var data = new GetAllUserSettingsData.Data
                {
                    contactShareTargets = ShareTargetList<GetAllUserSettingsData.ContactShareTarget>(account, "CONTACT"),
                    activityShareTargets = ShareTargetList<GetAllUserSettingsData.ActivityShareTarget>(account, "ACTIVITY"),
                    taskShareTargets = ShareTargetList<GetAllUserSettingsData.TaskShareTarget>(account, "TASK"),
                    autoShare = UserSetting(account, "autoShare") == "true",
                    asianSurnameOrder = UserSetting(account, "asianSurnameOrder"),
                    westernSurnameOrder = UserSetting(account, "westernSurnameOrder"),
                    mapEngine = UserSetting(account, "mapEngine"),
                    sortingOrder = UserSetting(account, "sortingOrder"),
                    identificationResult = UserSetting(account, "identificationResult"),
                    globalShareRule = Settings["GlobalShareRule"],
                    modifytime = account.SettingsModified == null ? null : Time(account.SettingsModified.Value)
                };
                AddCrmSettings(account, data);
                return Api.Ok(data);
            });
        }

        // The CRM and contact-server part of GetAllUserSettings, filled by the CRM area.
        partial void AddCrmSettings(Account account, GetAllUserSettingsData.Data data);

        private List<string> MapEngines => Settings.GetSection("SupportMapEngines").Get<List<string>>() ?? new List<string>();

        // The account's value of a setting, else the default of the stand-in's settings.
        private string UserSetting(Account account, string name) =>
            account.UserSettings.TryGetValue(name, out var value) ? value : Settings["UserSettingDefaults:" + name];

        private object SettingSet(Account account, string name, string value)
        {
            if (name != null) account.UserSettings[name] = value;
            account.SettingsModified = DateTime.Now;
            return Api.Ok(value);
        }

        // The account's targets of a share item, after checking the item (422) and the accounts given (422 empty or itself, 404 unknown).
        private List<string> ShareTargets(Account account, string shareItem, IEnumerable<string> guids)
        {
            if (!ShareItems.Contains(shareItem)) throw new ApiException(422, "shareItem must be one of " + string.Join(", ", ShareItems) + ".");
            foreach (var guid in guids ?? throw new ApiException(422, "accountGuids is required."))
            {
                if (string.IsNullOrEmpty(guid)) throw new ApiException(422, "accountGuid is required.");
                if (!Accounts.ContainsKey(guid)) throw new ApiException(404, "Unknown account " + guid + ".");
                if (guid == account.Guid) throw new ApiException(422, "An account does not share with itself.");
            }
            if (!account.ShareTargets.TryGetValue(shareItem, out var targets)) account.ShareTargets[shareItem] = targets = new List<string>();
            return targets;
        }

        // The targets of a share item in the shape of GetAllUserSettingsData's lists (all three alike).
        private List<T> ShareTargetList<T>(Account account, string shareItem) => JsonConvert.DeserializeObject<List<T>>(JsonConvert.SerializeObject(
            account.ShareTargets.GetValueOrDefault(shareItem, new List<string>()).Where(Accounts.ContainsKey).Select(g => Accounts[g]).Select(t => new
            {
                accountGuid = t.Guid, accountName = t.Name, boss = account.Boss == t.Guid, shareItem, subordinate = t.Boss == account.Guid
            })));
    }

    public partial class Account
    {
        // The user's settings by GetAllUserSettingsData's names, and the accounts each share item goes to.
        public Dictionary<string, string> UserSettings = new Dictionary<string, string>();
        public Dictionary<string, List<string>> ShareTargets = new Dictionary<string, List<string>>();
        public DateTime? SettingsModified;
    }
}
