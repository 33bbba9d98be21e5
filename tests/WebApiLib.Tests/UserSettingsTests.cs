/*
 * Checks per-account settings: share targets for each share item, surname orders, auto-share, map
 * engine, sorting, identification result, custom fields and server-wide properties. Each test
 * makes a fresh account, so its settings start empty. Values written through setters are read back
 * through getters, or all at once through GetAllUserSettings. Values the server takes from
 * configuration are compared with the same settings the fixture exposes.
 */
namespace WebApiLib.Tests
{
    [Collection("server")]
    public class UserSettingsTests
    {
        private readonly ServerFixture server;

        public UserSettingsTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// Lists the guids of the accounts the token's account shares the given item with, in the
        /// order the server returns them.
        /// </summary>
        private List<string> Targets(string token, string shareItem)
        {
            Assert.True(server.Api.GetAccountShareTargets(token, shareItem, out var targets).Success);
            return targets.data.Select(a => a.guid).ToList();
        }

        [Fact]
        public void Share_targets_are_added_listed_replaced_and_removed()
        {
            var api = server.Api;
            var (token, _) = server.NewUser();
            var (_, a) = server.NewUser("A");
            var (_, b) = server.NewUser("B");
            var (_, c) = server.NewUser("C");
            // Adding a alone and then a and b together yields a and b once each, in order of
            // addition, so re-adding a target adds no duplicate.
            Assert.True(api.AddAccountShareTarget(token, new ShareSettingData { accountGuid = a, shareItem = "CONTACT" }, out _).Success);
            Assert.True(api.AddAccountShareTargets(token, new ShareAccountList { accountGuids = new List<string> { a, b }, shareItem = "CONTACT" }, out _).Success);
            Assert.Equal(new[] { a, b }, Targets(token, "CONTACT"));
            // Removing a leaves only b.
            Assert.True(api.RemoveAccountShareTarget(token, new ShareSettingData { accountGuid = a, shareItem = "CONTACT" }, out _).Success);
            Assert.Equal(new[] { b }, Targets(token, "CONTACT"));
            // UpdateAccountShareList sets the TASK list. Each share item has its own list, so
            // CONTACT stays as it was and ACTIVITY stays empty.
            Assert.True(api.UpdateAccountShareList(token, new ShareAccountList { accountGuids = new List<string> { c }, shareItem = "TASK" }, out _).Success);
            Assert.Equal(new[] { c }, Targets(token, "TASK"));
            Assert.Empty(Targets(token, "ACTIVITY"));
        }

        [Fact]
        public void Unknown_share_target_is_404()
        {
            var (token, _) = server.NewUser();
            // A random guid matches no account: the call is 404 and nothing is added.
            var ret = server.Api.AddAccountShareTarget(token, new ShareSettingData { accountGuid = Guid.NewGuid().ToString(), shareItem = "CONTACT" }, out _);
            Assert.Equal(404, ret.RetCode);
            Assert.Empty(Targets(token, "CONTACT"));
            // A token the server does not know is 401.
            Assert.Equal(401, server.Api.GetAllUserSettings("no-such-token", out _).RetCode);
        }

        [Fact]
        public void Name_orders_and_auto_share_are_read_back()
        {
            var api = server.Api;
            var (token, _) = server.NewUser();
            // These settings are sent and read back as strings, and auto-share is the text "true".
            Assert.True(api.SetAsianSurnameOrderSetting(token, "FIRST_LAST", out _).Success);
            Assert.True(api.SetWesternSurnameOrderSetting(token, "LAST_FIRST", out _).Success);
            Assert.True(api.SetAutoShareSetting(token, "true", out _).Success);
            Assert.True(api.GetAsignSurnameOrderSetting(token, out var asian).Success);
            Assert.True(api.GetWesternSurnameOrderSetting(token, out var western).Success);
            Assert.True(api.GetAutoShareSetting(token, out var autoShare).Success);
            Assert.Equal(("FIRST_LAST", "LAST_FIRST", "true"), (asian.data, western.data, autoShare.data));
        }

        [Fact]
        public void Map_engine_is_one_of_the_supported()
        {
            var api = server.Api;
            var (token, _) = server.NewUser();
            Assert.True(api.GetSupportMapEngines(token, out var engines).Success);
            // The supported engines equal the SupportMapEngines values in order, and the last one
            // is chosen.
            Assert.Equal(server.Settings.GetSection("SupportMapEngines").GetChildren().Select(c => c.Value), engines.data);
            var engine = engines.data.Last();
            Assert.True(api.SetMapEngineSetting(token, engine, out _).Success);
            // Unknown or empty engine names are 422 and leave the chosen engine in place, as the
            // read-back shows.
            Assert.Equal(422, api.SetMapEngineSetting(token, "NO_SUCH_MAP", out _).RetCode);
            Assert.Equal(422, api.SetMapEngineSetting(token, "", out _).RetCode);
            Assert.True(api.GetMapEngineSetting(token, out var set).Success);
            Assert.Equal(engine, set.data);
        }

        [Fact]
        public void Sorting_order_and_identification_result_are_read_back()
        {
            var api = server.Api;
            var (token, _) = server.NewUser();
            // The sort order is sent as an enum and read back as its name.
            Assert.True(api.SetSortingOrderSetting(token, SORTINGORDER.COMPANY, out _).Success);
            Assert.True(api.Setidentificationresultsetting(token, "EDITED", out _).Success);
            Assert.True(api.GetSortingOrderSetting(token, out var order).Success);
            Assert.True(api.Getidentificationresultsetting(token, out var identification).Success);
            Assert.Equal(("COMPANY", "EDITED"), (order.data, identification.data));
        }

        [Fact]
        public void All_settings_at_once_show_what_was_set()
        {
            var api = server.Api;
            var (token, guid) = server.NewUser();
            var (_, target) = server.NewUser("Target");
            // After sharing ACTIVITY with one target, reading all settings shows that target by
            // account name under activity, and contact targets stay empty. The sort order comes
            // back as a name and auto-share as a bool.
            Assert.True(api.AddAccountShareTarget(token, new ShareSettingData { accountGuid = target, shareItem = "ACTIVITY" }, out _).Success);
            Assert.True(api.SetSortingOrderSetting(token, SORTINGORDER.FIRST_NAME, out _).Success);
            Assert.True(api.SetAutoShareSetting(token, "true", out _).Success);
            Assert.True(api.GetAllUserSettings(token, out var all).Success);
            Assert.Equal("Target", Assert.Single(all.data.activityShareTargets).accountName);
            Assert.Empty(all.data.contactShareTargets);
            Assert.Equal(("FIRST_NAME", true), (all.data.sortingOrder, all.data.autoShare));
            // The global share rule equals the setting, and a modify time is present.
            Assert.Equal(server.Settings["GlobalShareRule"], all.data.globalShareRule);
            Assert.NotNull(all.data.modifytime);
        }

        [Fact]
        public void Custom_fields_come_by_category()
        {
            var (token, _) = server.NewUser();
            // Asking for COMPANY returns only COMPANY fields, as many as the CustomFields settings
            // hold with that category. NotEmpty requires the settings to hold at least one.
            Assert.True(server.Api.GetAllCustomFieldsbyCategory(token, CUSTOMFIELDCATEGORY.COMPANY, out var fields).Success);
            Assert.NotEmpty(fields.data);
            Assert.All(fields.data, f => Assert.Equal("COMPANY", f.customFieldCategory));
            Assert.Equal(server.Settings.GetSection("CustomFields").GetChildren().Count(c => c["customFieldCategory"] == "COMPANY"), fields.data.Count);
        }

        [Fact]
        public void Property_share_rule_and_password_period_come_from_the_server_settings()
        {
            var api = server.Api;
            var (token, _) = server.NewUser();
            // The property, the global share rule and the password period are each compared as
            // text with their settings entries.
            Assert.True(api.GetProperty(token, SystemProperty.MAX_CONTACT_COUNT_IN_PRIVATE, out var property).Success);
            Assert.True(api.GetGlobalShareRule(token, out var rule).Success);
            Assert.True(api.GetChangePasswordPeriod(token, out var period).Success);
            Assert.Equal(server.Settings["Properties:MAX_CONTACT_COUNT_IN_PRIVATE"], property.data);
            Assert.Equal(server.Settings["GlobalShareRule"], rule.data);
            Assert.Equal(server.Settings["ChangePasswordPeriod"], period.data);
        }
    }
}
