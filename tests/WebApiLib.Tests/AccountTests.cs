/*
 * xUnit tests that drive the account calls of the WebApi client against the running server that
 * ServerFixture provides. Each test makes its own accounts through Create, which gives each one a
 * random email, and logs them in with the fixture's NewAccountPassword setting. Results are
 * checked through each call's Success flag or its RetCode, so both accepted and refused calls are
 * covered. The tests cover admin create, read, update and delete, logo upload, resignation and
 * inheritance, refused calls, a user's own account and password, and the async call against a
 * listener that never answers.
 */
using System.Net;
using System.Net.Sockets;

namespace WebApiLib.Tests
{
    /// <summary>
    /// xUnit passes the ServerFixture in through the constructor, and tests in the same collection
    /// do not run in parallel with each other.
    /// </summary>
    [Collection("server")]
    public class AccountTests
    {
        private readonly ServerFixture server;

        public AccountTests(ServerFixture server)
        {
            this.server = server;
        }

        // Creates an account by the admin; returns its email and guid.
        private (string email, string guid) Create(string admin, string name, string boss = null, string logo = null)
        {
            // A GUID in the "N" format (32 hex digits, no hyphens) gives each run and each test a
            // fresh email, so accounts never collide on the shared server.
            var email = Guid.NewGuid().ToString("N") + "@example.com";
            // Asserting Success here stops the test at the failed creation, before a null
            // created.data is used; on success created.data holds the new account's guid.
            Assert.True(server.Api.Admin_CreateAccount(admin, new AccountData { email = email, name = name, role = "USER", boss = boss, logoTmpGuid = logo }, out var created).Success);
            return (email, created.data);
        }

        private string Login(string email, string password)
        {
            // The token returned here is what every user call needs, so a failed login fails the
            // test at this point.
            Assert.True(server.Api.Login(email, password, LoginData.platform.WEB, out var login).Success);
            return login.data.token;
        }

        [Fact]
        public void Admin_creates_reads_updates_and_deletes_an_account()
        {
            var api = server.Api;
            var admin = server.AdminToken();
            Assert.True(api.Admin_GetUserRoles(admin, out var roles).Success);
            Assert.Contains("USER", roles.data);
            // The boss is created first so that its guid can be set as Worker's boss in the update
            // below.
            var (_, boss) = Create(admin, "Boss");
            var (email, guid) = Create(admin, "Worker");
            Assert.True(api.Admin_GetAccount(admin, guid, out var account).Success);
            // The tuple compares all four fields in one assertion; a freshly created account is
            // expected to be ACTIVE.
            Assert.Equal((email, "Worker", "USER", "ACTIVE"), (account.data.email, account.data.name, account.data.role, account.data.status));
            Assert.True(api.Admin_GetAccounts(admin, out var all).Success);
            Assert.Contains(all.data, a => a.guid == guid);

            var update = new UpdateAccountData { guid = guid, name = "Worker 2", role = "USER", boss = boss, exportAbility = true };
            Assert.True(api.Admin_UpdateAccount(admin, update, out _).Success);
            Assert.True(api.Admin_GetAccount(admin, guid, out account).Success);
            Assert.Equal(("Worker 2", boss, true), (account.data.name, account.data.boss, account.data.exportAbility));
            Assert.True(api.Admin_GetAccountBoss(admin, guid, out var bossData).Success);
            Assert.Equal(boss, bossData.data.guid);
            Assert.True(api.Admin_GetAccountSubordinates(admin, boss, out var subordinates).Success);
            // Assert.Single passes only when the boss has exactly one subordinate, which holds
            // because this boss was created in this test.
            Assert.Equal(guid, Assert.Single(subordinates.data).guid);

            Assert.True(api.Admin_DeleteAccount(admin, guid, out _).Success);
            Assert.Equal(404, api.Admin_GetAccount(admin, guid, out _).RetCode);
            // After the delete, the default password no longer logs the deleted account in.
            Assert.False(api.Login(email, server.Settings["NewAccountPassword"], LoginData.platform.WEB, out _).Success);
        }

        [Fact]
        public void An_uploaded_logo_becomes_the_logo_of_an_account()
        {
            var api = server.Api;
            var admin = server.AdminToken();
            // The 256 bytes run from 0 to 255, so the base64 round trips below check every
            // possible byte value.
            var bytes = Enumerable.Range(0, 256).Select(i => (byte)i).ToArray();
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".jpg");
            File.WriteAllBytes(file, bytes);
            Assert.True(api.Admin_UpdateLogo(admin, file, out var uploaded).Success);
            // The upload returns a temporary id, which is passed to Create as logoTmpGuid to
            // attach the logo to the new account.
            File.Delete(file);
            var (email, guid) = Create(admin, "Logo owner", logo: uploaded.data);

            Assert.True(api.Admin_GetAccountLogo(admin, guid, out var logo).Success);
            Assert.Equal(uploaded.data, logo.data);
            Assert.True(api.Admin_GetAccountLogoBase64(admin, guid, out var base64).Success);
            Assert.Equal(bytes, Convert.FromBase64String(base64.data));
            // The owner reads the same logo through the user calls, using its own token instead of
            // the admin's.
            var token = Login(email, server.Settings["NewAccountPassword"]);
            Assert.True(api.User_GetLogo(token, out logo).Success);
            Assert.Equal(uploaded.data, logo.data);
            Assert.True(api.User_GetLogoBase64(token, out base64).Success);
            Assert.Equal(bytes, Convert.FromBase64String(base64.data));
        }

        [Fact]
        public void Resigned_accounts_are_listed_apart_from_active_ones_and_pass_to_an_inheritor()
        {
            var api = server.Api;
            var admin = server.AdminToken();
            var (email, first) = Create(admin, "Leaver");
            var (_, second) = Create(admin, "Leaver 2");
            var (_, heir) = Create(admin, "Heir");
            // The token is taken before the resignation, so the 401 below shows that a token
            // issued earlier is refused afterwards.
            var token = Login(email, server.Settings["NewAccountPassword"]);
            Assert.True(api.Admin_SetAccountStatusToResigned(admin, first, out _).Success);
            // The bulk call answers with the guids it resigned: one was given, so exactly one is
            // expected back.
            Assert.True(api.Admin_SetAccountsStatusToResigned(admin, new ResignedAccountListData { list = new List<string> { second } }, out var resigned).Success);
            Assert.Equal(second, Assert.Single(resigned.data));

            Assert.True(api.Admin_GetActiveAccounts(admin, out var active).Success);
            // Assert.All also passes on an empty list, so the Contains check on heir is what makes
            // sure the list has entries.
            Assert.All(active.data, a => Assert.Equal("ACTIVE", a.status));
            Assert.Contains(active.data, a => a.guid == heir);
            Assert.DoesNotContain(active.data, a => a.guid == first || a.guid == second);
            Assert.True(api.Admin_GetResignedAccounts(admin, out var gone).Success);
            Assert.All(gone.data, a => Assert.Equal("RESIGNED", a.status));
            Assert.All(gone.data.Where(a => a.guid == first || a.guid == second), a => Assert.NotNull(a.resignDate));
            // A count of 2 shows that both ways of resigning, the single call and the list call,
            // put the account on the resigned list.
            Assert.Equal(2, gone.data.Count(a => a.guid == first || a.guid == second));
            Assert.DoesNotContain(gone.data, a => a.guid == heir);
            Assert.Equal(401, api.User_GetAccountsDetail(token, out _).RetCode);
            // The stale token gets 401, while a fresh login of a resigned account gets 403.
            Assert.Equal(403, api.Login(email, server.Settings["NewAccountPassword"], LoginData.platform.WEB, out _).RetCode);

            // Assigning an inheritor succeeds here because the account has resigned; the same call
            // on an active account gives 422 in the refusal test.
            Assert.True(api.Admin_Assign_inheritor_account(admin, first, heir, out _).Success);
            Assert.True(api.Admin_DeleteAccounts(admin, new DeleteAccountsData { list = new List<string> { first, second } }, out var deleted).Success);
            // Two guids were given to the delete, so two are expected back.
            Assert.Equal(2, deleted.data.Count);
            Assert.True(api.Admin_GetAccounts(admin, out var all).Success);
            Assert.DoesNotContain(all.data, a => a.guid == first || a.guid == second);
        }

        [Fact]
        public void An_unknown_guid_an_empty_email_a_wrong_inheritor_and_a_non_admin_are_refused()
        {
            var api = server.Api;
            var admin = server.AdminToken();
            Assert.Equal(404, api.Admin_GetAccount(admin, Guid.NewGuid().ToString(), out _).RetCode);
            Assert.Equal(422, api.Admin_CreateAccount(admin, new AccountData { email = "", name = "No email" }, out _).RetCode);
            // An active account has no inheritor; a non-admin is refused on an admin call.
            var (_, active) = Create(admin, "Stayer");
            var (_, heir) = Create(admin, "Heir");
            Assert.Equal(422, api.Admin_Assign_inheritor_account(admin, active, heir, out _).RetCode);
            var (token, _) = server.NewUser();
            Assert.Equal(403, api.Admin_GetAccounts(token, out _).RetCode);
            // Where nothing listens, the failure carries the connection's status and message.
            var unreachable = new WebApi("http://127.0.0.1:1").Admin_GetAccounts(admin, out _);
            // The call returns rather than throwing, and it reports a non-zero RetCode together
            // with a message.
            Assert.NotEqual(0, unreachable.RetCode);
            Assert.NotNull(unreachable.RetMsg);
        }

        [Fact]
        public async Task A_user_reads_and_changes_its_own_account()
        {
            var api = server.Api;
            var admin = server.AdminToken();
            var (bossEmail, boss) = Create(admin, "Her boss");
            // Unlike the first test, the boss is set at creation, not by a later update.
            var (email, guid) = Create(admin, "Employee", boss);
            var token = Login(email, server.Settings["NewAccountPassword"]);

            Assert.True(api.ChangeDisplayName(token, "Employee of the month", out _).Success);
            Assert.True(api.User_GetAccountsDetail(token, out var me).Success);
            Assert.Equal((guid, "Employee of the month", boss), (me.data.guid, me.data.name, me.data.boss));
            Assert.True(api.User_GetBoss(token, out var bossData).Success);
            Assert.Equal(boss, bossData.data.guid);
            // The subordinate list is read with the boss's own login, not with the employee's
            // token.
            Assert.True(api.User_GetSubordinates(Login(bossEmail, server.Settings["NewAccountPassword"]), out var subordinates).Success);
            Assert.Equal(guid, Assert.Single(subordinates.data).guid);
            Assert.True(api.User_GetOtherAccountList(token, out var others).Success);
            Assert.Contains(others.data, a => a.guid == boss);
            // The other-account list leaves out the caller itself.
            Assert.DoesNotContain(others.data, a => a.guid == guid);
            var (ret, othersAsync) = await api.User_GetOtherAccountListAsync(token);
            Assert.True(ret.Success);
            // Assert.Equal on two sequences also compares their order, so the async and sync calls
            // must list the same guids in the same order.
            Assert.Equal(others.data.Select(a => a.guid), othersAsync.data.Select(a => a.guid));
        }

        [Fact]
        public async Task The_other_account_list_is_awaited_while_the_server_has_not_answered()
        {
            // A server that takes the connection and answers nothing until it closes it.
            var silent = new TcpListener(IPAddress.Loopback, 0);
            // Port 0 lets the system choose a free port, and LocalEndpoint gives the real port
            // only after Start.
            silent.Start();
            try
            {
                // The call is started but not awaited; no reply is ever sent, so its task cannot
                // finish yet.
                var call = new WebApi("http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port).User_GetOtherAccountListAsync("token");
                // This shows the async method hands back an unfinished task instead of blocking
                // until the server answers.
                Assert.False(call.IsCompleted);
                (await silent.AcceptSocketAsync()).Close();
                // Once the socket closes with no reply, the task finishes with Success false, and
                // Item1 is the status part of the returned tuple.
                Assert.False((await call).Item1.Success);
            }
            finally
            {
                // Stopping the listener in finally frees the port even when an assertion fails.
                silent.Stop();
            }
        }

        [Fact]
        public void A_user_changes_and_resets_its_own_password()
        {
            var api = server.Api;
            var (email, guid) = Create(server.AdminToken(), "Careful");
            var first = server.Settings["NewAccountPassword"];
            var token = Login(email, first);
            // A wrong old password gives 403 and leaves the password unchanged, which the next
            // call shows by succeeding with the first password.
            Assert.Equal(403, api.User_ChangePassword(token, guid, "wrong", "changed1", out _).RetCode);
            Assert.True(api.User_ChangePassword(token, guid, first, "changed1", out _).Success);
            Assert.False(api.Login(email, first, LoginData.platform.WEB, out _).Success);
            // The reset takes no old password, only a token from a login with the changed
            // password.
            Assert.True(api.User_ResetPassword(Login(email, "changed1"), "reset1", out _).Success);
            // Login asserts success itself, so this line checks that the reset password now works.
            Login(email, "reset1");
        }
    }
}
