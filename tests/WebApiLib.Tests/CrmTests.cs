/*
 * Exercises the CRM and contact-server settings calls of the web API against the in-process server
 * shared through the "server" collection fixture. Each test makes a fresh user with server.NewUser
 * and runs its calls in order, because later reads depend on earlier writes. Two private helpers
 * support the tests: NewContacts creates contacts with a given company, and SignInSalesforce swaps
 * an OAuth code for a token and stores it. Expected values are checked against the fixture's
 * configuration (server.Settings) where the server takes them from there. Refusals are checked by
 * their RetCode, and successes by Success.
 */
using Newtonsoft.Json.Linq;

namespace WebApiLib.Tests
{
    /// <summary>
    /// Shares the single ServerFixture with the other test classes in the "server" collection, and
    /// xUnit runs a collection's tests one after another, so every class talks to the same server.
    /// </summary>
    [Collection("server")]
    public class CrmTests
    {
        /// <summary>
        /// Injected by xUnit from the collection fixture; its Api property builds a new client on
        /// each read.
        /// </summary>
        private readonly ServerFixture server;

        public CrmTests(ServerFixture server)
        {
            this.server = server;
        }

        // New private contacts of the account, one a company; returns their guids.
        private List<string> NewContacts(string token, params string[] companies) => companies.Select(company =>
        {
            // Each contact gets the same name and differs only in its one company, so the exported
            // accounts differ by company name alone.
            var card = new ContactWithPreuploadImageData
            {
                names = new List<SyncContactData.Name> { new SyncContactData.Name { firstName = "Amy", lastName = "Lin" } },
                jobinfos = new List<SyncContactData.Jobinfo> { new SyncContactData.Jobinfo { companyName = company } }
            };
            Assert.True(server.Api.CreateContact(token, card, out var created).Success);
            // created.data is the new contact's guid; the list keeps the order of the companies
            // passed in.
            return created.data;
        }).ToList();

        // Signs the account in to Salesforce's stand-in: an OAuth token for a code, stored as its CRM token.
        private void SignInSalesforce(string token)
        {
            var api = server.Api;
            // The code gets a fresh Guid suffix, so repeated sign-ins never reuse a code.
            Assert.True(api.GetSalesforceOAuthToken(token, "code-" + Guid.NewGuid(), out var oauth).Success);
            // Stores both tokens and the signed-in email as the CRM account, and switches on
            // automatic sync; later CRM calls need this stored token.
            Assert.True(api.UpdateCRMToken(token, new UpdateCRMTokenVo
            {
                salesforceUserAgentAuthToken = new UpdateCRMTokenVo.SalesforceUserAgentAuthToken { access_token = oauth.access_token, refresh_token = oauth.refresh_token },
                userCRMAccount = oauth.email, crmexportMode = "AUTO_SYNC_CONTACT"
            }, out _).Success);
        }

        [Fact]
        public void Crm_settings_and_export_mode_are_read_back()
        {
            var api = server.Api;
            var (token, _) = server.NewUser();
            // A new account already reports Salesforce as its CRM, with the custom URL the server
            // read from its Crm:Url setting.
            Assert.True(api.GetCRMSystem(token, out var crm).Success);
            Assert.Equal((CRMSystem.SupportedCRM.SALESFORCE, server.Settings["Crm:Url"]), (crm.CRM, crm.CustomURL));
            Assert.True(api.SetCRMSettings(token, new CRMSettingsDto
            {
                userCRMAccount = "amy@acme.example", userCRMPassword = "pw", userCRMSecretToken = "secret", userCRMExportMode = "MANUAL_EXPORT"
            }, out _).Success);
            // Sets the export mode after SetCRMSettings saved MANUAL_EXPORT, so the read-back at
            // the next steps shows that the later call wins.
            Assert.True(api.SetCRMExportMode(token, SURPORTCRM.SALESFORCE, GetCRMsettingsVo.CRMExportMode.AUTO_SYNC_CONTACT,
                GetCRMsettingsVo.CompanyAssignOption.MANUAL, out _).Success);
            Assert.True(api.GetCRMSettings(token, out var settings).Success);
            // The password is left out of the comparison; only the account, secret token, export
            // mode and company assignment are read back.
            Assert.Equal(("amy@acme.example", "secret", GetCRMsettingsVo.CRMExportMode.AUTO_SYNC_CONTACT, GetCRMsettingsVo.CompanyAssignOption.MANUAL),
                (settings.data.userCRMAccount, settings.data.userCRMSecretToken, settings.data.userCRMExportMode, settings.data.companyAssignmentOption));
            Assert.True(api.GetAllUserSettings(token, out var all).Success);
            // GetAllUserSettings gives the same values as plain strings, and the stored CRM type
            // is SALESFORCE.
            Assert.Equal(("amy@acme.example", "AUTO_SYNC_CONTACT", "MANUAL", "SALESFORCE"),
                (all.data.userCRMAccount, all.data.userCRMExportMode, all.data.crmCompanyAssignmentOption, all.data.userStoredCRMType));
        }

        [Fact]
        public void Export_mode_of_another_crm_is_refused()
        {
            var api = server.Api;
            var (token, _) = server.NewUser();
            // Asks for SUGAR_CRM while the account's CRM is Salesforce (see the first test), and
            // expects 422.
            var ret = api.SetCRMExportMode(token, SURPORTCRM.SUGAR_CRM, GetCRMsettingsVo.CRMExportMode.MANUAL_EXPORT,
                GetCRMsettingsVo.CompanyAssignOption.AUTO, out _);
            Assert.Equal(422, ret.RetCode);
            // An empty OAuth code; a token Salesforce issued to another account; another contact server; QContactz without an account.
            Assert.Equal(422, api.GetSalesforceOAuthToken(token, "", out _).RetCode);
            var (other, _) = server.NewUser();
            // The other account gets a valid token, which is then presented under the first
            // account's session and must be refused with 403.
            Assert.True(api.GetSalesforceOAuthToken(other, "code-1", out var oauth).Success);
            var vo = new UpdateCRMTokenVo { salesforceUserAgentAuthToken = new UpdateCRMTokenVo.SalesforceUserAgentAuthToken { access_token = oauth.access_token } };
            Assert.Equal(403, api.UpdateCRMToken(token, vo, out _).RetCode);
            Assert.Equal(422, api.SetContactServerSettings(token, new SetContactServerSettingsObj { account = "amy", password = "pw", supportContactServer = "NO_SUCH_SERVER" }, out _).RetCode);
            Assert.Equal(404, api.SetQContactzExportMode(token, CONTACTSERVEREXPORTMODE.MANUAL_EXPORT).RetCode);
        }

        [Fact]
        public void Logged_out_crm_has_no_token()
        {
            var api = server.Api;
            var (token, _) = server.NewUser();
            SignInSalesforce(token);
            Assert.True(api.GetSalesforceRecentAccounts(token, out var accounts).Success);
            // Right after sign-in nothing has been exported yet, so the recent-accounts list is
            // empty.
            Assert.Empty(accounts);
            Assert.True(api.LogoutCRM(token, SURPORTCRM.SALESFORCE, out _).Success);
            // After logout the stored token is gone, so the same call that just succeeded now
            // fails with 403.
            Assert.Equal(403, api.GetSalesforceRecentAccounts(token, out _).RetCode);
            Assert.True(api.GetAllUserSettings(token, out var all).Success);
            // The stored type goes back to "NONE" and the account to null.
            Assert.Equal(("NONE", null), (all.data.userStoredCRMType, all.data.userCRMAccount));
            // A second logout finds no CRM session to end and gets 404.
            Assert.Equal(404, api.LogoutCRM(token, SURPORTCRM.SALESFORCE, out _).RetCode);
        }

        [Fact]
        public async Task Salesforce_accounts_are_the_exported_companies_recent_first_and_searched_by_key()
        {
            var api = server.Api;
            var (token, _) = server.NewUser();
            // The async overload returns the result and the token as a tuple instead of through an
            // out parameter.
            var (result, oauth) = await api.GetSalesforceOAuthTokenAsync(token, "code-async");
            Assert.True(result.Success);
            Assert.True(api.UpdateCRMToken(token, new UpdateCRMTokenVo
            {
                salesforceUserAgentAuthToken = new UpdateCRMTokenVo.SalesforceUserAgentAuthToken { access_token = oauth.access_token }, userCRMAccount = oauth.email
            }, out _).Success);
            // Two batches are created, so the second export comes after the first and the recency
            // order can be checked.
            var older = NewContacts(token, "Acme Corp", "Globex");
            var newer = NewContacts(token, "acme labs");
            // This contact is never exported, so "Acme Unexported" must not appear among the
            // accounts even though it matches the search key.
            NewContacts(token, "Acme Unexported");
            Assert.True(api.ExportContactstoSalesforce(token, new ContactListtoSalesforce { contactGuids = older }, SALESFORCETARGET.CONTACT, null, out _).Success);
            // The second batch goes out as a LEAD rather than a CONTACT, and its company still
            // counts as an account.
            Assert.True(api.ExportContactstoSalesforce(token, new ContactListtoSalesforce { contactGuids = newer }, SALESFORCETARGET.LEAD, null, out _).Success);
            Assert.True(api.GetSalesforceRecentAccounts(token, out var recent).Success);
            // Most recent first: "acme labs" comes from the later export, then "Acme Corp" and
            // "Globex" in the order the first export listed them.
            Assert.Equal(new[] { "acme labs", "Acme Corp", "Globex" }, recent.Select(a => a.name));
            Assert.True(api.SearchSalesforceAccounts(token, "ACME", out var found).Success);
            // "ACME" matches "acme labs" and "Acme Corp" regardless of case, leaves out "Globex",
            // and keeps the recent order.
            Assert.Equal(new[] { "acme labs", "Acme Corp" }, found.Select(a => a.name));
            // The ids equal the first two recent entries, so search returns the same account
            // records and not new ones.
            Assert.Equal(recent.Take(2).Select(a => a.id), found.Select(a => a.id));
        }

        [Fact]
        public void Contact_server_settings_and_last_export_are_read_back()
        {
            var api = server.Api;
            var (token, _) = server.NewUser();
            Assert.True(api.GetContactServerSystem(token, out var system).Success);
            // The supported contact server comes from the ContactServer:System setting and is
            // reused below as the value to send.
            Assert.Equal(server.Settings["ContactServer:System"], system.data);
            Assert.True(api.GetUserContactServerLastExportInfo(token, out var none).Success);
            // Before any export the last-export info has null data.
            Assert.Null(none.data);
            Assert.True(api.SetContactServerSettings(token, new SetContactServerSettingsObj
            {
                account = "amy", password = "pw", supportContactServer = system.data, contactServerExportMode = CONTACTSERVEREXPORTMODE.MANUAL_EXPORT
            }, out _).Success);
            // Sends a new account name, "amy2", which replaces "amy" from the settings call
            // before.
            Assert.True(api.UpdateContactServerAccessToken(token, new updateContactServerAccessTokenObj
            {
                authToken = new updateContactServerAccessTokenObj.AuthToken { access_token = "cs-token" }, supportContactServer = system.data, userContactServerAccount = "amy2"
            }, out _).Success);
            Assert.True(api.SetContactServerExportMode(token, CONTACTSERVEREXPORTMODE.AUTO_SYNC_CONTACT, out _).Success);
            Assert.True(api.GetContactServerSettings(token, out var settings).Success);
            // The settings come back as a JSON string, so the fields are read through JObject.
            var read = JObject.Parse(settings.data);
            Assert.Equal(("amy2", "AUTO_SYNC_CONTACT"), ((string)read["account"], (string)read["contactServerExportMode"]));

            // Two fresh contacts are exported, which gives the last export count of 2 asserted
            // next.
            Assert.True(api.ExportContactsToContactServer(token, new ContactListtoSalesforce { contactGuids = NewContacts(token, "A", "B") }, out _).Success);
            Assert.True(api.GetUserContactServerLastExportInfo(token, out var last).Success);
            Assert.Equal(2, (int)JObject.Parse(last.data)["lastexportcount"]);
            Assert.True(api.GetAllUserSettings(token, out var all).Success);
            Assert.Equal((2, "amy2", system.data), (all.data.lastexportcount, all.data.userContactServerAccount, all.data.userStoredContactServerType));

            Assert.True(api.LogoutContactServer(token, out _).Success);
            Assert.True(api.GetContactServerSettings(token, out settings).Success);
            // After logout the server type reads "NONE".
            Assert.Equal("NONE", (string)JObject.Parse(settings.data)["supportContactServer"]);
        }

        [Fact]
        public void Qcontactz_account_security_mails_and_export_mode()
        {
            var api = server.Api;
            var (token, _) = server.NewUser();
            // Stores the QContactz account with the "en" language, and the answer must report that
            // authentication passed.
            Assert.True(api.SetQContactzAccount(token, new QContactzAuthToken { Account = "amy@qc", Password = "pw" }, "en", out var auth).Success);
            Assert.True(auth.Data.AuthPassed);
            Assert.True(api.SendQContactzEmailSecurityCode(token, "amy@qc", "pw").Success);
            // The right account with the wrong password gets 403 and no mail.
            Assert.Equal(403, api.SendQContactzEmailSecurityCode(token, "amy@qc", "wrong").RetCode);
            // Setting the export mode works here because an account now exists; compare the 404 in
            // Export_mode_of_another_crm_is_refused.
            Assert.True(api.SetQContactzExportMode(token, CONTACTSERVEREXPORTMODE.AUTO_SYNC_CONTACT).Success);
            Assert.True(api.GetAllUserSettings(token, out var all).Success);
            Assert.Equal(("amy@qc", "QCONTACTZ", "AUTO_SYNC_CONTACT"),
                (all.data.userContactServerAccount, all.data.userStoredContactServerType, all.data.userContactServerExportMode));
        }

        [Fact]
        public void Qcontactz_security_mails_stop_at_the_limit()
        {
            var api = server.Api;
            var (token, _) = server.NewUser();
            Assert.True(api.SetQContactzAccount(token, new QContactzAuthToken { Account = "amy@qc", Password = "pw" }, "en", out _).Success);
            // The mail limit is read from the server's configuration, so the test follows whatever
            // value the server uses.
            int limit = int.Parse(server.Settings["ContactServer:QContactzMailLimit"]);
            // Sends exactly the limit, and every one of them must succeed.
            for (int i = 0; i < limit; i++) Assert.True(api.SendQContactzEmailSecurityCode(token, "amy@qc", "pw").Success);
            var over = api.SendQContactzEmailSecurityCode(token, "amy@qc", "pw");
            // The request past the limit is refused through Success being false while RetCode
            // stays 200, so checking RetCode alone would miss it.
            Assert.Equal((false, 200), (over.Success, over.RetCode));
        }
    }
}
