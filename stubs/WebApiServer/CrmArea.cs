// The business-card server's stand-in: CRM, contact-server and QContactz export settings (NormalUserSettingsService); Salesforce, the contact server and QContactz are outside services kept here as plain in-memory stand-ins.
using Newtonsoft.Json;
using WebApiLib;

namespace WebApiServer
{
    public partial class Store
    {
        private const string QContactz = "QCONTACTZ";
        // Salesforce's stand-in: the OAuth access tokens it issued, with the account each was issued to.
        private readonly Dictionary<string, string> salesforceTokens = new Dictionary<string, string>();

        public void MapCrm(WebApplication app)
        {
            app.Map(this, WebApiUrl.normal_user_settings.GetCRMSystem, call =>
            {
                call.Account.ToString();
                return Api.Ok(new
                {
                    supportCRM = ParseEnum<CRMSystem.SupportedCRM>(Settings["Crm:System"], "Crm:System").ToString(),
                    url = Settings["Crm:Url"], isCustomized = Settings.GetValue<bool>("Crm:IsCustomized")
                });
            });
            app.Map(this, WebApiUrl.normal_user_settings.GetCRMSettings, call =>
            {
                var account = call.Account;
                return Api.Ok(new
                {
                    userCRMAccount = account.CrmAccount, userCRMPassword = account.CrmPassword, userCRMSecretToken = account.CrmSecretToken,
                    userCRMExportMode = CrmExportMode(account).ToString(), companyAssignmentOption = CompanyOption(account).ToString()
                });
            });
            app.Map(this, WebApiUrl.normal_user_settings.SetCRMSettings, call =>
            {
                var account = call.Account;
                var dto = call.Json<CRMSettingsDto>();
                if (string.IsNullOrEmpty(dto.userCRMAccount) || string.IsNullOrEmpty(dto.userCRMPassword))
                    throw new ApiException(422, "userCRMAccount and userCRMPassword are required.");
                if (!string.IsNullOrEmpty(dto.userCRMExportMode))
                    account.CrmExportMode = ParseEnum<GetCRMsettingsVo.CRMExportMode>(dto.userCRMExportMode, "userCRMExportMode");
                account.CrmType = ServerCrm();
                (account.CrmAccount, account.CrmPassword, account.CrmSecretToken) = (dto.userCRMAccount, dto.userCRMPassword, dto.userCRMSecretToken);
                return SettingSet(account, null, account.CrmAccount);
            });
            app.Map(this, WebApiUrl.normal_user_settings.SetCRMExportMode, call =>
            {
                var account = call.Account;
                if (ParseEnum<SURPORTCRM>(call.Required("supportCRM"), "supportCRM") != ServerCrm())
                    throw new ApiException(422, "supportCRM must be the server's CRM, " + ServerCrm() + ".");
                account.CrmExportMode = ParseEnum<GetCRMsettingsVo.CRMExportMode>(call.Required("CRMExportMode"), "CRMExportMode");
                account.CrmCompanyOption = ParseEnum<GetCRMsettingsVo.CompanyAssignOption>(call.Required("CRMCompanyAssignmentOption"), "CRMCompanyAssignmentOption");
                return SettingSet(account, null, account.CrmExportMode.ToString());
            });
            // The token Salesforce's stand-in issued to this account (GetSalesforceOAuthToken) becomes its CRM token.
            app.Map(this, WebApiUrl.normal_user_settings.UpdateCRMToken, call =>
            {
                var account = call.Account;
                var vo = call.Json<UpdateCRMTokenVo>();
                var token = vo.salesforceUserAgentAuthToken?.access_token;
                if (string.IsNullOrEmpty(token)) throw new ApiException(422, "salesforceUserAgentAuthToken.access_token is required.");
                if (salesforceTokens.GetValueOrDefault(token) != account.Guid) throw new ApiException(403, "Salesforce did not issue this token to the account.");
                if (!string.IsNullOrEmpty(vo.crmexportMode)) account.CrmExportMode = ParseEnum<GetCRMsettingsVo.CRMExportMode>(vo.crmexportMode, "crmexportMode");
                account.CrmType = SURPORTCRM.SALESFORCE;
                (account.CrmAccessToken, account.CrmAccount) = (token, string.IsNullOrEmpty(vo.userCRMAccount) ? account.CrmAccount : vo.userCRMAccount);
                return SettingSet(account, null, account.CrmAccount);
            });
            app.Map(this, WebApiUrl.normal_user_settings.LogoutCRM, call =>
            {
                var account = call.Account;
                var crm = ParseEnum<SURPORTCRM>(call.Required("supportCRM"), "supportCRM");
                if (account.CrmType != crm || crm == SURPORTCRM.NONE) throw new ApiException(404, "The account is not signed in to " + crm + ".");
                account.CrmType = SURPORTCRM.NONE;
                account.CrmAccount = account.CrmPassword = account.CrmSecretToken = account.CrmAccessToken = null;
                return SettingSet(account, null, null);
            });
            app.Map(this, WebApiUrl.normal_user_settings.GetSalesforceOAuthToken, call =>
            {
                var account = call.Account;
                var code = call.Json<Dictionary<string, string>>().GetValueOrDefault("code");
                if (string.IsNullOrEmpty(code)) throw new ApiException(422, "code is required.");
                // The signature here is random bytes, whereas Salesforce signs its token response
                // with a Base64 HMAC-SHA256 of the id and issued_at values keyed by the client
                // secret.
                var token = new SalesforceOAuthToken
                {
                    email = account.Email, id = Settings["Crm:Url"] + "/id/" + account.Guid, instance_url = Settings["Crm:InstanceUrl"],
                    access_token = Guid.NewGuid().ToString("N"), refresh_token = Guid.NewGuid().ToString("N"), token_type = "Bearer",
                    issued_at = DateTimeOffset.Now.ToUnixTimeMilliseconds().ToString(), signature = Convert.ToBase64String(Guid.NewGuid().ToByteArray())
                };
                salesforceTokens[token.access_token] = account.Guid;
                return Api.Ok(token);
            });
            app.Map(this, "/api/crm/get_salesforce_recentview_accounts", call => SalesforceAccounts(call.Account, null));
            app.Map(this, "/api/crm/search_salesforce_accounts", call =>
            {
                var account = call.Account;
                var key = call.Json<Dictionary<string, string>>().GetValueOrDefault("keyword");
                if (string.IsNullOrEmpty(key)) throw new ApiException(422, "keyword is required.");
                return SalesforceAccounts(account, key);
            });

            app.Map(this, WebApiUrl.normal_user_settings.GetContactServerSystem, call =>
            {
                call.Account.ToString();
                return Api.Ok(Settings["ContactServer:System"]);
            });
            // GlobalData's data is a string: the settings go as JSON text, named as SetContactServerSettingsObj (no password).
            app.Map(this, WebApiUrl.normal_user_settings.GetContactServerSettings, call =>
            {
                var account = call.Account;
                return Api.Ok(JsonConvert.SerializeObject(new
                {
                    supportContactServer = account.ContactServerType ?? "NONE", account = account.ContactServerAccount,
                    contactServerExportMode = ContactServerExportMode(account).ToString()
                }));
            });
            app.Map(this, WebApiUrl.normal_user_settings.SetContactServerSettings, call =>
            {
                var account = call.Account;
                var obj = call.Json<SetContactServerSettingsObj>();
                if (string.IsNullOrEmpty(obj.account) || string.IsNullOrEmpty(obj.password)) throw new ApiException(422, "account and password are required.");
                if (obj.supportContactServer != Settings["ContactServer:System"])
                    throw new ApiException(422, "supportContactServer must be the server's contact server, " + Settings["ContactServer:System"] + ".");
                var mode = ParseEnum<CONTACTSERVEREXPORTMODE>(obj.contactServerExportMode.ToString(), "contactServerExportMode");
                (account.ContactServerType, account.ContactServerAccount, account.ContactServerPassword, account.ContactServerExportMode) =
                    (obj.supportContactServer, obj.account, obj.password, mode);
                return SettingSet(account, null, obj.account);
            });
            app.Map(this, WebApiUrl.normal_user_settings.SetContactServerExportMode, call =>
            {
                var account = call.Account;
                account.ContactServerExportMode = ParseEnum<CONTACTSERVEREXPORTMODE>(call.Required("contactServerExportMode"), "contactServerExportMode");
                return SettingSet(account, null, account.ContactServerExportMode.ToString());
            });
            app.Map(this, WebApiUrl.normal_user_settings.UpdateContactServerAccessToken, call =>
            {
                var account = call.Account;
                var obj = call.Json<updateContactServerAccessTokenObj>();
                if (string.IsNullOrEmpty(obj.authToken?.access_token) || string.IsNullOrEmpty(obj.userContactServerAccount))
                    throw new ApiException(422, "authToken.access_token and userContactServerAccount are required.");
                if (obj.supportContactServer != Settings["ContactServer:System"])
                    throw new ApiException(422, "supportContactServer must be the server's contact server, " + Settings["ContactServer:System"] + ".");
                if (!string.IsNullOrEmpty(obj.contactServerExportMode))
                    account.ContactServerExportMode = ParseEnum<CONTACTSERVEREXPORTMODE>(obj.contactServerExportMode, "contactServerExportMode");
                (account.ContactServerType, account.ContactServerAccount, account.ContactServerAccessToken) =
                    (obj.supportContactServer, obj.userContactServerAccount, obj.authToken.access_token);
                return SettingSet(account, null, obj.userContactServerAccount);
            });
            app.Map(this, WebApiUrl.normal_user_settings.LogoutContactServer, call =>
            {
                var account = call.Account;
                if (account.ContactServerType == null) throw new ApiException(404, "The account is not signed in to a contact server.");
                account.ContactServerType = account.ContactServerAccount = account.ContactServerPassword = account.ContactServerAccessToken = null;
                return SettingSet(account, null, null);
            });
            // The last ExportContactsToContactServer of the account as JSON text, named as GetAllUserSettingsData; null before any.
            app.Map(this, WebApiUrl.normal_user_settings.GetUserContactServerLastExportInfo, call =>
            {
                var export = LastContactServerExport(call.Account);
                return Api.Ok(export == null ? null : JsonConvert.SerializeObject(new
                {
                    lastexporttime = Time(export.Time), lastexportcount = export.ContactGuids.Count, lastexportresult = "SUCCESS"
                }));
            });

            // QContactz's stand-in: the account linked by SetQContactzAccount is the account it knows.
            app.Map(this, WebApiUrl.normal_user_settings.SetQContactzAccountSetting, call =>
            {
                var account = call.Account;
                var info = call.Json<QContactzAuthToken>();
                if (string.IsNullOrEmpty(info.Account) || string.IsNullOrEmpty(info.Password)) throw new ApiException(422, "account and password are required.");
                (account.ContactServerType, account.ContactServerAccount, account.ContactServerPassword) = (QContactz, info.Account, info.Password);
                account.SettingsModified = DateTime.Now;
                return Api.Ok(new { anotherVerification = QCSecurityType.NONE.ToString(), authPassed = true, securityQuestionText = (string)null });
            });
            app.Map(this, WebApiUrl.normal_user_settings.SendQContactzEmailSecurityCode, call =>
            {
                var account = call.Account;
                var sent = call.Json<Dictionary<string, string>>();
                if (string.IsNullOrEmpty(sent.GetValueOrDefault("account")) || string.IsNullOrEmpty(sent.GetValueOrDefault("password")))
                    throw new ApiException(422, "account and password are required.");
                if (account.ContactServerType != QContactz) throw new ApiException(404, "No QContactz account is set.");
                if (sent["account"] != account.ContactServerAccount || sent["password"] != account.ContactServerPassword)
                    throw new ApiException(403, "Wrong QContactz account or password.");
                int limit = Settings.GetValue("ContactServer:QContactzMailLimit", 3);
                account.QContactzMails++;
                return Api.Ok(new { emergencyCount = account.QContactzMails, emergencyLimit = limit, sendResult = account.QContactzMails <= limit });
            });
            app.Map(this, WebApiUrl.normal_user_settings.SetQContactzExportMode, call =>
            {
                var account = call.Account;
                var mode = ParseEnum<CONTACTSERVEREXPORTMODE>(call.Required("contactServerExportMode"), "contactServerExportMode");
                if (account.ContactServerType != QContactz) throw new ApiException(404, "No QContactz account is set.");
                account.ContactServerExportMode = mode;
                return SettingSet(account, null, mode.ToString());
            });
        }

        // The CRM and contact-server part of GetAllUserSettings.
        partial void AddCrmSettings(Account account, GetAllUserSettingsData.Data data)
        {
            data.userCRMAccount = account.CrmAccount;
            data.userCRMPassword = account.CrmPassword;
            data.userCRMSecretToken = account.CrmSecretToken;
            data.userCRMExportMode = CrmExportMode(account).ToString();
            data.crmCompanyAssignmentOption = CompanyOption(account).ToString();
            data.userStoredCRMType = account.CrmType.ToString();
            data.crmUrl = Settings["Crm:Url"];
            data.isCRMUrlCustomized = Settings.GetValue<bool>("Crm:IsCustomized");
            data.userContactServerAccount = account.ContactServerAccount;
            data.userContactServerExportMode = ContactServerExportMode(account).ToString();
            data.userStoredContactServerType = account.ContactServerType ?? "NONE";
            var export = LastContactServerExport(account);
            if (export == null) return;
            data.lastexporttime = Time(export.Time);
            data.lastexportcount = export.ContactGuids.Count;
            data.lastexportresult = "SUCCESS";
        }

        private static T ParseEnum<T>(string value, string name) where T : struct, Enum =>
            Enum.TryParse<T>(value, out var parsed) && Enum.IsDefined(parsed) ? parsed
                : throw new ApiException(422, name + " must be one of " + string.Join(", ", Enum.GetNames<T>()) + ".");

        private SURPORTCRM ServerCrm() => ParseEnum<SURPORTCRM>(Settings["Crm:System"], "Crm:System");

        private GetCRMsettingsVo.CRMExportMode CrmExportMode(Account account) =>
            account.CrmExportMode ?? ParseEnum<GetCRMsettingsVo.CRMExportMode>(Settings["Crm:ExportMode"], "Crm:ExportMode");

        private GetCRMsettingsVo.CompanyAssignOption CompanyOption(Account account) =>
            account.CrmCompanyOption ?? ParseEnum<GetCRMsettingsVo.CompanyAssignOption>(Settings["Crm:CompanyAssignmentOption"], "Crm:CompanyAssignmentOption");

        private CONTACTSERVEREXPORTMODE ContactServerExportMode(Account account) =>
            account.ContactServerExportMode ?? ParseEnum<CONTACTSERVEREXPORTMODE>(Settings["ContactServer:ExportMode"], "ContactServer:ExportMode");

        private Export LastContactServerExport(Account account) =>
            Exports.LastOrDefault(e => e.AccountGuid == account.Guid && e.Target == "CONTACT_SERVER");

        // Salesforce's stand-in: the accounts are the companies of the contacts the account exported there, the latest export first;
        // the key, when given, keeps those whose name holds it. A CRM token (or security token) is needed.
        private object SalesforceAccounts(Account account, string key)
        {
            if (account.CrmAccessToken == null && account.CrmSecretToken == null) throw new ApiException(403, "The account is not signed in to Salesforce.");
            var records = Exports.AsEnumerable().Reverse().Where(e => e.AccountGuid == account.Guid && e.Target == "SALESFORCE")
                .SelectMany(e => e.ContactGuids).Where(Contacts.ContainsKey).SelectMany(g => Contacts[g].Data.jobinfos ?? new List<SyncContactGetDataResult.Jobinfo>())
                .Select(j => j.companyName).Where(n => !string.IsNullOrEmpty(n)).Distinct()
                .Where(n => key == null || n.Contains(key, StringComparison.OrdinalIgnoreCase))
                .Select(n => new SalesforceAccountData
                {
                    name = n, id = account.SalesforceAccountIds.TryGetValue(n, out var id) ? id : account.SalesforceAccountIds[n] = "001" + Guid.NewGuid().ToString("N")[..15]
                }).ToList();
            return Api.Ok(new SalesforceAccountSearchResult { records = records, totalSize = records.Count });
        }
    }

    public partial class Account
    {
        // The CRM the account is signed in to, its credentials, tokens and export choices (null: the stand-in's default).
        public SURPORTCRM CrmType;
        public string CrmAccount, CrmPassword, CrmSecretToken, CrmAccessToken;
        public GetCRMsettingsVo.CRMExportMode? CrmExportMode;
        public GetCRMsettingsVo.CompanyAssignOption? CrmCompanyOption;
        // The ids Salesforce's stand-in gave the account's companies.
        public Dictionary<string, string> SalesforceAccountIds = new Dictionary<string, string>();
        // The contact server (QContactz) the account is signed in to, its credentials, token, export mode and security-code mails.
        public string ContactServerType, ContactServerAccount, ContactServerPassword, ContactServerAccessToken;
        public CONTACTSERVEREXPORTMODE? ContactServerExportMode;
        public int QContactzMails;
    }
}
