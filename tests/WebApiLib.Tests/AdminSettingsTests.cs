/*
 * Tests the administrator settings endpoints through the fixture's Api client, with a fresh admin
 * token in each test. One test takes an allowed-IP entry through create, update, read, list and
 * delete. Another flips the IP-constraint flag, sets it back, then checks the share rule against
 * the fixture's settings. The last expects 404 for unknown entries and 403 for a caller who is not
 * an admin.
 */
using Newtonsoft.Json;

namespace WebApiLib.Tests
{
    [Collection("server")]
    public class AdminSettingsTests
    {
        private readonly ServerFixture server;

        public AdminSettingsTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void Ip_allowed_list_create_update_and_delete()
        {
            var api = server.Api;
            var admin = server.AdminToken();
            // The new entry's guid comes back as created.data, and every later call uses it.
            Assert.True(api.CreateIpAllowedInfo(admin, new CreateIpAllowedInfoVo { ipBegin = "10.1.0.1", ipEnd = "10.1.0.9", ipConstraintType = "RANGE", note = "office" }, out var created).Success);
            var guid = created.data;
            // The update sends no ipConstraintType, and the test checks only the changed ipEnd and
            // note afterwards.
            Assert.True(api.UpdateIpAllowedInfo(admin, new CreateIpAllowedInfoVo { guid = guid, ipBegin = "10.1.0.1", ipEnd = "10.1.0.20", note = "office 2" }, out _).Success);
            Assert.True(api.GetIpAllowedInfo(admin, guid, out var one).Success);
            // The single entry arrives as a JSON string in data, so it is deserialized before the
            // comparison.
            var info = JsonConvert.DeserializeObject<CreateIpAllowedInfoVo>(one.data);
            Assert.Equal(("10.1.0.20", "office 2"), (info.ipEnd, info.note));
            Assert.True(api.GetIpAllowedInfos(admin, out var all).Success);
            Assert.Contains(JsonConvert.DeserializeObject<List<CreateIpAllowedInfoVo>>(all.data), i => i.guid == guid);
            Assert.True(api.DeleteIpAllowedInfo(admin, guid, out _).Success);
            Assert.Equal(404, api.GetIpAllowedInfo(admin, guid, out _).RetCode);
        }

        [Fact]
        public void Constraint_flag_is_read_back_and_share_rule_comes_from_settings()
        {
            var api = server.Api;
            var admin = server.AdminToken();
            Assert.True(api.GetIpNeedToConstraint(admin, out var before).Success);
            // Negating the current value makes the change visible whichever way the flag started,
            // and the write after the check puts the old value back for other tests on the same
            // server.
            var flag = !bool.Parse(before.data);
            Assert.True(api.UpdateIpNeedToConstraint(admin, flag, out _).Success);
            api.GetIpNeedToConstraint(admin, out var after);
            Assert.Equal(flag, bool.Parse(after.data));
            api.UpdateIpNeedToConstraint(admin, !flag, out _);
            Assert.True(api.GetShareRule(admin, out var rule).Success);
            Assert.Equal(server.Settings["GlobalShareRule"], rule.data);
        }

        [Fact]
        public void An_unknown_ip_entry_is_404()
        {
            var api = server.Api;
            var admin = server.AdminToken();
            // A newly generated guid matches no entry, so delete and update both expect 404, while
            // a plain user's token gets 403 for the list.
            Assert.Equal(404, api.DeleteIpAllowedInfo(admin, Guid.NewGuid().ToString(), out _).RetCode);
            Assert.Equal(404, api.UpdateIpAllowedInfo(admin, new CreateIpAllowedInfoVo { guid = Guid.NewGuid().ToString(), ipBegin = "10.2.0.1" }, out _).RetCode);
            var (token, _) = server.NewUser();
            Assert.Equal(403, api.GetIpAllowedInfos(token, out _).RetCode);
        }
    }
}
