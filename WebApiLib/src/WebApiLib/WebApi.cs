/*
 * Groups a set of service client objects, all built from one base URL, behind one facade whose
 * public methods each forward a single request to the matching service and hand back its
 * WebApiResult plus an out or tuple payload. Most methods run the call inside a bounded retry
 * loop. A failed result with RetCode 0, 2, 3, 14 or 501 is tried again until
 * GlobalSetting.NonRetry is exceeded, or GlobalSetting.RetryCnt for the sync, registry,
 * account-link and card calls. Any other failure code, or a success, stops the loop at once.
 * Exceptions from the service calls are caught in every method, so callers only ever get a result
 * object back. The constructor also installs a static certificate validation callback, which
 * changes certificate checking process-wide whenever an instance is created.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
namespace WebApiLib
{
    /// <summary>
    /// Apart from the service fields, no state is kept between calls: the session token is passed
    /// in explicitly on every call rather than stored, and no result from one method feeds another.
    /// Every public method follows one shape: pre-fill the outputs, call one service method (once
    /// or in a retry loop), swallow exceptions and return the last result.
    /// </summary>
    public class WebApi
    {
        /// <summary>
        /// Each service field is assigned once in the constructor from the same base URL and only
        /// read afterwards. Each public method reaches exactly one of them.
        /// </summary>
        AuthenticationService g_AuthService;
        AccountService g_AccountService;
        CategoryService g_CategoryService;
        PrivateContactService g_PrivateContactService;
        /// <summary>
        /// The type name is used as it stands; this field backs the version, initialisation,
        /// liveness, licence and server-status calls, all of which make one attempt without a retry
        /// loop.
        /// </summary>
        SytemService g_SytemService;
        PublicContactService g_PublicContactService;
        /// <summary>
        /// Used by the sync calls, most of which retry against GlobalSetting.RetryCnt instead of
        /// NonRetry, so sync traffic has its own attempt budget.
        /// </summary>
        SyncService g_SyncService;
        /// <summary>
        /// Backs the per-user settings, share-target, CRM, contact-server, custom-field and
        /// external account calls further down, most with the NonRetry limit.
        /// </summary>
        NormalUserSettingsService g_NormalUserSettingService;
        AdminUserSettingsService g_AdminUserSettingsService;
        NormalSearch g_NormalSearch;
        MultiLayerCategoryService g_MultiLayerCategoryService;
        AdvancedSearchService g_AdvancedSearchService;
        /// <summary>
        /// Backs only getAllRegistry, which uses the RetryCnt limit.
        /// </summary>
        Registry g_Registry;
        SubscribeService g_SubscribeService;
        /// <summary>
        /// The type lives in the MyCard namespace; its five calls at the end of the class retry
        /// against GlobalSetting.RetryCnt and catch with a bare catch.
        /// </summary>
        MyCard.MyCardService g_myCardService;

        /// <summary>
        /// Builds every service client against strURL before any method can be called. No check of
        /// the URL happens in this class, so a bad value surfaces only in the service constructors
        /// or in their later requests.
        /// </summary>
        public WebApi(string strURL)
        {
            g_AuthService = new AuthenticationService(strURL);
            g_AccountService = new AccountService(strURL);
            g_CategoryService = new CategoryService(strURL);
            g_PrivateContactService = new PrivateContactService(strURL);
            g_PublicContactService = new PublicContactService(strURL);
            g_SyncService = new SyncService(strURL);
            g_NormalUserSettingService = new NormalUserSettingsService(strURL);
            g_AdminUserSettingsService = new AdminUserSettingsService(strURL);
            g_SytemService = new SytemService(strURL);
            g_NormalSearch = new NormalSearch(strURL);
            g_MultiLayerCategoryService = new MultiLayerCategoryService(strURL);
            g_AdvancedSearchService = new AdvancedSearchService(strURL);
            g_SubscribeService = new SubscribeService(strURL);
            // ServicePointManager is static, so this assignment replaces any callback set
            // elsewhere in the process. Each new WebApi instance assigns it again, and the last
            // assignment wins for every connection that consults it.
            ServicePointManager.ServerCertificateValidationCallback =
            delegate (Object MySender, X509Certificate MyCertificate, X509Chain MyChain, SslPolicyErrors MyErrors)
            {
                // The callback accepts only when the sender is a WebRequest; the certificate and
                // chain arguments are never inspected directly, only the policy errors the
                // platform already computed.
                if (MySender is System.Net.WebRequest)
                {
                    // True only when the platform found no name mismatch, no chain problem and no
                    // missing certificate, so self-signed or expired server certificates are
                    // refused.
                    return MyErrors == SslPolicyErrors.None;
                }
                // Any other sender, including null, is refused even if its certificate chain is
                // valid.
                return false;
            };
            // These two are built after the callback is set. The callback acts at connection time,
            // so the order of these lines does not change which certificates are accepted.
            g_Registry = new Registry(strURL);
            g_myCardService = new MyCard.MyCardService(strURL);
        }

        /// <summary>
        /// Makes a single login attempt with no retry loop. If the service throws, the fresh
        /// WebApiResult comes back and authData holds whatever was last written to it: the new
        /// LoginData unless the service had already assigned its own.
        /// </summary>
        public WebApiResult Login(String strEmail, String strPassword, LoginData.platform strPlatform, out LoginData authData)
        {
            WebApiResult loginResult = new WebApiResult();
            // Pre-filled so the out parameter is definitely assigned even when the service call
            // throws before writing it.
            authData = new LoginData();
            try
            {
                // The platform enum is passed through unchanged; the facade adds no validation of
                // the email or password.
                loginResult = g_AuthService.Login(strEmail, strPassword, strPlatform, out authData);
            }
            catch (Exception)
            {
            }
            return loginResult;
        }

        /// <summary>
        /// Returns the service's tuple unchanged when the await completes. Only when awaiting
        /// throws does the method fall back to a fresh result and a fresh LoginData. There is no
        /// retry.
        /// </summary>
        public async Task<(WebApiResult, LoginData)>LoginAsync(String strEmail, String strPassword, LoginData.platform strPlatform)
        {
            // These locals are used only on the exception path, as the fallback tuple.
            WebApiResult loginResult = new WebApiResult();
            LoginData authData = new LoginData();
            try
            {
                // The await sits inside the try, so a faulted task is caught here just like a
                // synchronous throw from the call itself.
                return await g_AuthService.LoginAsync(strEmail, strPassword, strPlatform);
            }
            catch (Exception)
            {
            }
            return (loginResult, authData);
        }

        /// <summary>
        /// Single attempt at the directory-based login, shaped like Login: no retry, exceptions
        /// swallowed, and loginData keeps the pre-filled object unless the service wrote a value
        /// before failing.
        /// </summary>
        public WebApiResult Login_with_AD(LoginVO loginVO, out LoginData loginData)
        {
            WebApiResult loginResult = new WebApiResult();
            loginData = new LoginData();
            try
            {
                loginResult = g_AuthService.Login_with_AD(loginVO, out loginData);
            }
            catch (Exception)
            {
            }
            return loginResult;
        }

        /// <summary>
        /// Async counterpart of Login_with_AD. A completed await returns the service tuple as is; a
        /// thrown or faulted call yields a new WebApiResult and a new LoginData.
        /// </summary>
        public async Task<(WebApiResult, LoginData)> Login_with_AD_Async(LoginVO loginVO)
        {
            WebApiResult loginResult = new WebApiResult();
            LoginData authData = new LoginData();
            try
            {
                return await g_AuthService.Login_with_AD_Async(loginVO);
            }
            catch (Exception)
            {
            }
            return (loginResult, authData);
        }

        /// <summary>
        /// Logs out the session for strToken, sending the request at most GlobalSetting.NonRetry +
        /// 1 times. Unlike most methods here, the out value starts as null rather than as a new
        /// object, so a caller gets null if no attempt assigns it.
        /// </summary>
        public WebApiResult Logout(String strToken, out GlobalData globalData)
        {
            WebApiResult logoutResult = new WebApiResult();
            // Null here means callers must null-check globalData after a failed logout; most other
            // GlobalData outs in this class are pre-filled with new objects.
            globalData = null;
            // Counts the attempts made, including those that threw; it is compared against the
            // limit before each call.
            int iRetryCnt = 0;
            // Loop while the result is unsuccessful and its RetCode is 0, 2, 3, 14 or 501; the
            // negated clause is true exactly for 0, 2, 3 and 14. For example, RetCode 3 makes the
            // inner conjunction false, so the negation is true and the call is retried. RetCode 5
            // makes it true, so the negation is false, and 5 is not 501, so the loop ends and that
            // failure is returned. A freshly constructed WebApiResult must itself meet this
            // condition for even the first call to happen.
            while (logoutResult.Success == false &&
          (!(logoutResult.RetCode != 0 &&
                logoutResult.RetCode != 2 &&
                logoutResult.RetCode != 3 &&
                logoutResult.RetCode != 14) ||
                logoutResult.RetCode == 501))
            {
                // The try wraps both the limit check and the call. An exception only skips to the
                // next pass, where the loop condition is tested again on the unchanged result.
                try
                {
                    // Greater-than, not greater-or-equal. With a limit of 2 the call runs at
                    // counts 0, 1 and 2, and the next pass sees 3 > 2 and stops, so three calls
                    // are made in total.
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    // Incremented before the call, so an attempt that throws still uses up a slot.
                    // If the increment came after the call, a service that always throws would
                    // keep the loop running forever.
                    iRetryCnt++;
                    // Each attempt replaces both the result and globalData, so after the loop the
                    // caller sees only what the last attempt left.
                    logoutResult = g_AuthService.Logout(strToken, out globalData);
                }
                catch (Exception)
                {
                }
            }

            // This may be a success, a non-retryable failure, or the last retryable failure once
            // the limit was reached; callers must check Success rather than assume.
            return logoutResult;
        }

        /// <summary>
        /// Refreshes the token with the same retry rules as Logout, but authData starts as a new
        /// RefreshTokenData rather than null. That object is what callers see if the first pass
        /// never runs or every attempt throws before writing it.
        /// </summary>
        public WebApiResult RefreshToken(String strToken, out RefreshTokenData authData)
        {
            WebApiResult refreshTokenResult = new WebApiResult();
            authData = new RefreshTokenData();
            int iRetryCnt = 0;
            while (refreshTokenResult.Success == false &&
          (!(refreshTokenResult.RetCode != 0 &&
                refreshTokenResult.RetCode != 2 &&
                refreshTokenResult.RetCode != 3 &&
                refreshTokenResult.RetCode != 14) ||
                refreshTokenResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    // A refresh answered with a retryable code such as 501 is sent again with the
                    // same strToken; any other failure code ends the loop immediately.
                    refreshTokenResult = g_AuthService.RefreshToken(strToken, out authData);
                }
                catch (Exception)
                {
                }
            }
            return refreshTokenResult;
        }

        /// <summary>
        /// Admin account creation through the account service, retried against NonRetry. A
        /// retryable failure code makes the same accountData payload go out again, so one call here
        /// can produce several create requests to the server.
        /// </summary>
        public WebApiResult Admin_CreateAccount(String strToken, AccountData accountData, out GlobalData globalData)
        {
            WebApiResult createAccountResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (createAccountResult.Success == false &&
          (!(createAccountResult.RetCode != 0 &&
                createAccountResult.RetCode != 2 &&
                createAccountResult.RetCode != 3 &&
                createAccountResult.RetCode != 14) ||
                createAccountResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    createAccountResult = g_AccountService.Admin_CreateAccount(strToken, accountData, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return createAccountResult;
        }

        /// <summary>
        /// Assigns an inheritor account to strUserGuid, passing both identifiers through unchanged,
        /// with the NonRetry budget. The result variable carries the method's own name; only its
        /// value drives the loop.
        /// </summary>
        public WebApiResult Admin_Assign_inheritor_account(String strToken, String strUserGuid,String strinheritorAccountGuid, out GlobalData globalData)
        {
            WebApiResult Admin_Assign_inheritor_accountResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (Admin_Assign_inheritor_accountResult.Success == false &&
          (!(Admin_Assign_inheritor_accountResult.RetCode != 0 &&
                Admin_Assign_inheritor_accountResult.RetCode != 2 &&
                Admin_Assign_inheritor_accountResult.RetCode != 3 &&
                Admin_Assign_inheritor_accountResult.RetCode != 14) ||
                Admin_Assign_inheritor_accountResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    Admin_Assign_inheritor_accountResult = g_AccountService.Admin_Assign_inheritor_account(strToken, strUserGuid, strinheritorAccountGuid,out globalData);
                }
                catch (Exception)
                {
                }
            }
            return Admin_Assign_inheritor_accountResult;
        }

        /// <summary>
        /// Deletes one account by strGuid, retrying only on codes 0, 2, 3, 14 or 501. globalData is
        /// a fresh object until the first completed attempt overwrites it.
        /// </summary>
        public WebApiResult Admin_DeleteAccount(String strToken, String strGuid, out GlobalData globalData)
        {
            WebApiResult deleteAccountResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (deleteAccountResult.Success == false &&
          (!(deleteAccountResult.RetCode != 0 &&
                deleteAccountResult.RetCode != 2 &&
                deleteAccountResult.RetCode != 3 &&
                deleteAccountResult.RetCode != 14) ||
                deleteAccountResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                        deleteAccountResult = g_AccountService.Admin_DeleteAccount(strToken, strGuid, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return deleteAccountResult;
        }

        /// <summary>
        /// Bulk delete. deleteAccountsData goes out whole on every attempt, and the AccountsData
        /// out reflects only the final attempt, not a merge across attempts.
        /// </summary>
        public WebApiResult Admin_DeleteAccounts(String strToken, DeleteAccountsData deleteAccountsData, out AccountsData accountsData)
        {
            WebApiResult deleteAccountsResult = new WebApiResult();
            accountsData = new AccountsData();
            int iRetryCnt = 0;
            while (deleteAccountsResult.Success == false &&
          (!(deleteAccountsResult.RetCode != 0 &&
                deleteAccountsResult.RetCode != 2 &&
                deleteAccountsResult.RetCode != 3 &&
                deleteAccountsResult.RetCode != 14) ||
                deleteAccountsResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                        deleteAccountsResult = g_AccountService.Admin_DeleteAccounts(strToken, deleteAccountsData, out accountsData);
                }
                catch (Exception)
                {
                }
            }
            return deleteAccountsResult;
        }

        /// <summary>
        /// Reads one account by strGuid. If the attempts run out while failing, accountData holds
        /// whatever the last attempt wrote, or the pre-filled object if none did.
        /// </summary>
        public WebApiResult Admin_GetAccount(String strToken, String strGuid, out OneAccountData accountData)
        {
            WebApiResult getAccountResult = new WebApiResult();
            // Pre-filled so callers never receive null here, even when the loop body never reaches
            // the service.
            accountData =new OneAccountData();
            int iRetryCnt = 0;
            while (getAccountResult.Success == false &&
          (!(getAccountResult.RetCode != 0 &&
                getAccountResult.RetCode != 2 &&
                getAccountResult.RetCode != 3 &&
                getAccountResult.RetCode != 14) ||
                getAccountResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                        getAccountResult = g_AccountService.Admin_GetAccount(strToken, strGuid, out accountData);
                }
                catch (Exception)
                {
                }
            }
            return getAccountResult;
        }

        /// <summary>
        /// Same shape as Admin_GetAccount but calls the boss lookup, returning the superior's data
        /// in the same OneAccountData type.
        /// </summary>
        public WebApiResult Admin_GetAccountBoss(String strToken, String strGuid, out OneAccountData accountData)
        {
            WebApiResult getAccountBossResult = new WebApiResult();
            accountData = new OneAccountData();
            int iRetryCnt = 0;
            while (getAccountBossResult.Success == false &&
          (!(getAccountBossResult.RetCode != 0 &&
                getAccountBossResult.RetCode != 2 &&
                getAccountBossResult.RetCode != 3 &&
                getAccountBossResult.RetCode != 14) ||
                getAccountBossResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getAccountBossResult = g_AccountService.Admin_GetAccountBoss(strToken, strGuid, out accountData);
                }
                catch (Exception)
                {
                }
            }
            return getAccountBossResult;
        }

        /// <summary>
        /// Fetches an account logo for strGuid into a GlobalData; how the image is encoded inside
        /// it is left to the service.
        /// </summary>
        public WebApiResult Admin_GetAccountLogo(String strToken, String strGuid, out GlobalData globalData)
        {
            WebApiResult adminGetAccountLogoResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (adminGetAccountLogoResult.Success == false &&
            (!(adminGetAccountLogoResult.RetCode != 0 &&
                adminGetAccountLogoResult.RetCode != 2 &&
                adminGetAccountLogoResult.RetCode != 3 &&
                adminGetAccountLogoResult.RetCode != 14) ||
                adminGetAccountLogoResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                        adminGetAccountLogoResult = g_AccountService.Admin_GetAccountLogo(strToken, strGuid, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return adminGetAccountLogoResult;
        }

        /// <summary>
        /// Base64 variant of the admin logo fetch, otherwise the same as Admin_GetAccountLogo,
        /// including the NonRetry limit and the pre-filled GlobalData.
        /// </summary>
        public WebApiResult Admin_GetAccountLogoBase64(String strToken, String strGuid, out GlobalData globalData)
        {
            WebApiResult adminGetAccountLogoBase64Result = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (adminGetAccountLogoBase64Result.Success == false &&
          (!(adminGetAccountLogoBase64Result.RetCode != 0 &&
                adminGetAccountLogoBase64Result.RetCode != 2 &&
                adminGetAccountLogoBase64Result.RetCode != 3 &&
                adminGetAccountLogoBase64Result.RetCode != 14) ||
                adminGetAccountLogoBase64Result.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                        adminGetAccountLogoBase64Result = g_AccountService.Admin_GetAccountLogoBase64(strToken, strGuid, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return adminGetAccountLogoBase64Result;
        }

        /// <summary>
        /// Lists the subordinates of strGuid. accountsData is reused across attempts, so a failing
        /// last attempt may leave data written by that attempt rather than the empty pre-filled
        /// object.
        /// </summary>
        public WebApiResult Admin_GetAccountSubordinates(String strToken, String strGuid, out AccountsData accountsData)
        {
            WebApiResult adminGetAccountSubordinatesResult = new WebApiResult();
            accountsData = new AccountsData();
            int iRetryCnt = 0;
            while (adminGetAccountSubordinatesResult.Success == false &&
          (!(adminGetAccountSubordinatesResult.RetCode != 0 &&
                adminGetAccountSubordinatesResult.RetCode != 2 &&
                adminGetAccountSubordinatesResult.RetCode != 3 &&
                adminGetAccountSubordinatesResult.RetCode != 14) ||
                adminGetAccountSubordinatesResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                        adminGetAccountSubordinatesResult = g_AccountService.Admin_GetAccountSubordinates(strToken, strGuid, out accountsData);
                }
                catch (Exception)
                {
                }
            }
            return adminGetAccountSubordinatesResult;
        }

        /// <summary>
        /// Lists all accounts visible to the token. This takes no filter argument; narrowing
        /// happens in Admin_GetActiveAccounts and Admin_GetResignedAccounts.
        /// </summary>
        public WebApiResult Admin_GetAccounts(String strToken, out AccountsData accountsData)
        {
            WebApiResult getAccountsResult = new WebApiResult();
            accountsData = new AccountsData();
            int iRetryCnt = 0;
            while (getAccountsResult.Success == false &&
          (!(getAccountsResult.RetCode != 0 &&
                getAccountsResult.RetCode != 2 &&
                getAccountsResult.RetCode != 3 &&
                getAccountsResult.RetCode != 14) ||
                getAccountsResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                        getAccountsResult = g_AccountService.Admin_GetAccounts(strToken, out accountsData);
                }
                catch (Exception)
                {
                }
            }
            return getAccountsResult;
        }

        /// <summary>
        /// Active-accounts list, filled into the same AccountsData type as Admin_GetAccounts; the
        /// retry budget is GlobalSetting.NonRetry.
        /// </summary>
        public WebApiResult Admin_GetActiveAccounts(String strToken, out AccountsData accountsData)
        {
            WebApiResult getActiveAccountsResult = new WebApiResult();
            accountsData = new AccountsData();
            int iRetryCnt = 0;
            while (getActiveAccountsResult.Success == false &&
          (!(getActiveAccountsResult.RetCode != 0 &&
                getActiveAccountsResult.RetCode != 2 &&
                getActiveAccountsResult.RetCode != 3 &&
                getActiveAccountsResult.RetCode != 14) ||
                getActiveAccountsResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                        getActiveAccountsResult = g_AccountService.Admin_GetActiveAccounts(strToken, out accountsData);
                }
                catch (Exception)
                {
                }
            }
            return getActiveAccountsResult;
        }

        /// <summary>
        /// Resigned accounts come back in their own ResignedAccountsData type rather than
        /// AccountsData.
        /// </summary>
        public WebApiResult Admin_GetResignedAccounts(String strToken, out ResignedAccountsData resignedAccountsData)
        {
            WebApiResult adminGetResignedAccountsResult = new WebApiResult();
            resignedAccountsData = new ResignedAccountsData();
            int iRetryCnt = 0;
            while (adminGetResignedAccountsResult.Success == false &&
          (!(adminGetResignedAccountsResult.RetCode != 0 &&
                adminGetResignedAccountsResult.RetCode != 2 &&
                adminGetResignedAccountsResult.RetCode != 3 &&
                adminGetResignedAccountsResult.RetCode != 14) ||
                adminGetResignedAccountsResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                        adminGetResignedAccountsResult = g_AccountService.Admin_GetResignedAccounts(strToken, out resignedAccountsData);
                }
                catch (Exception)
                {
                }
            }
            return adminGetResignedAccountsResult;
        }

        /// <summary>
        /// Fetches the role list into UserRolesData. The trailing whitespace after the call has no
        /// effect.
        /// </summary>
        public WebApiResult Admin_GetUserRoles(String strToken, out UserRolesData userRolesData)
        {
            WebApiResult getUserRolesResult = new WebApiResult();
            userRolesData = new UserRolesData();
            int iRetryCnt = 0;
            while (getUserRolesResult.Success == false &&
          (!(getUserRolesResult.RetCode != 0 &&
                getUserRolesResult.RetCode != 2 &&
                getUserRolesResult.RetCode != 3 &&
                getUserRolesResult.RetCode != 14) ||
                getUserRolesResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                        getUserRolesResult = g_AccountService.Admin_GetUserRoles(strToken, out userRolesData);                    
                }
                catch (Exception)
                {
                }
            }
            return getUserRolesResult;
        }

        /// <summary>
        /// Marks a single account as resigned. Because a retry resends the same strGuid, a repeated
        /// success-less attempt targets the same account again rather than a different one.
        /// </summary>
        public WebApiResult Admin_SetAccountStatusToResigned(String strToken, String strGuid, out GlobalData globalData)
        {
            WebApiResult setAccountStatusToResignedResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (setAccountStatusToResignedResult.Success == false &&
          (!(setAccountStatusToResignedResult.RetCode != 0 &&
                setAccountStatusToResignedResult.RetCode != 2 &&
                setAccountStatusToResignedResult.RetCode != 3 &&
                setAccountStatusToResignedResult.RetCode != 14) ||
                setAccountStatusToResignedResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                        setAccountStatusToResignedResult = g_AccountService.Admin_SetAccountStatusToResigned(strToken, strGuid, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return setAccountStatusToResignedResult;
        }

        /// <summary>
        /// Bulk resign. The out type is UserRolesData, not a list of accounts, as the service
        /// signature dictates.
        /// </summary>
        public WebApiResult Admin_SetAccountsStatusToResigned(String strToken, ResignedAccountListData resignedAccountListData, out UserRolesData userRolesData)
        {
            WebApiResult adminSetAccountsStatusToResignedResult = new WebApiResult();
            userRolesData = new UserRolesData();
            int iRetryCnt = 0;
            while (adminSetAccountsStatusToResignedResult.Success == false &&
          (!(adminSetAccountsStatusToResignedResult.RetCode != 0 &&
                adminSetAccountsStatusToResignedResult.RetCode != 2 &&
                adminSetAccountsStatusToResignedResult.RetCode != 3 &&
                adminSetAccountsStatusToResignedResult.RetCode != 14) ||
                adminSetAccountsStatusToResignedResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                        adminSetAccountsStatusToResignedResult = g_AccountService.Admin_SetAccountsStatusToResigned(strToken, resignedAccountListData, out userRolesData);
                }
                catch (Exception)
                {
                }
            }
            return adminSetAccountsStatusToResignedResult;
        }

        /// <summary>
        /// Pushes updateAccountData unchanged on each attempt; only the final attempt's globalData
        /// reaches the caller.
        /// </summary>
        public WebApiResult Admin_UpdateAccount(String strToken, UpdateAccountData updateAccountData, out GlobalData globalData)
        {
            WebApiResult updateAccountResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (updateAccountResult.Success == false &&
          (!(updateAccountResult.RetCode != 0 &&
                updateAccountResult.RetCode != 2 &&
                updateAccountResult.RetCode != 3 &&
                updateAccountResult.RetCode != 14) ||
                updateAccountResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                        updateAccountResult = g_AccountService.Admin_UpdateAccount(strToken, updateAccountData, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return updateAccountResult;
        }

        /// <summary>
        /// Uploads a logo from strFilePath. The path is handed to the service as a string; this
        /// class neither opens nor checks the file, so a missing file only shows up in the
        /// service's result or in a swallowed exception.
        /// </summary>
        public WebApiResult Admin_UpdateLogo(String strToken, String strFilePath, out GlobalData globalData)
        {
            WebApiResult adminUpdateLogoResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (adminUpdateLogoResult.Success == false &&
          (!(adminUpdateLogoResult.RetCode != 0 &&
                adminUpdateLogoResult.RetCode != 2 &&
                adminUpdateLogoResult.RetCode != 3 &&
                adminUpdateLogoResult.RetCode != 14) ||
                adminUpdateLogoResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                        adminUpdateLogoResult = g_AccountService.Admin_UpdateLogo(strToken, strFilePath, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return adminUpdateLogoResult;
        }

        /// <summary>
        /// Changes a password given the old and new values for strGuid. A retry sends the same old
        /// password again, so an attempt that changed it server-side before failing with a
        /// retryable code can make later attempts fail.
        /// </summary>
        public WebApiResult User_ChangePassword(String strToken, String strGuid, String strOldPassword, String strNewPassword, out GlobalData globalData)
        {
            WebApiResult userChangePasswordResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (userChangePasswordResult.Success == false &&
          (!(userChangePasswordResult.RetCode != 0 &&
                userChangePasswordResult.RetCode != 2 &&
                userChangePasswordResult.RetCode != 3 &&
                userChangePasswordResult.RetCode != 14) ||
                userChangePasswordResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                        userChangePasswordResult = g_AccountService.User_ChangePassword(strToken, strGuid, strOldPassword, strNewPassword, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return userChangePasswordResult;
        }

        /// <summary>
        /// Single-attempt read of the caller's own account with no loop, so a transient failure is
        /// returned as is. The fresh OneAccountData stands in when the service throws before
        /// writing.
        /// </summary>
        public WebApiResult User_GetAccountsDetail(String strToken, out OneAccountData oneAccountData)
        {
            WebApiResult getMyAccountResult = new WebApiResult();
            oneAccountData = new OneAccountData();
            try
            {
                getMyAccountResult = g_AccountService.User_GetAccountsDetail(strToken, out oneAccountData);
            }
            catch (Exception)
            {
            }
            return getMyAccountResult;
        }

        /// <summary>
        /// Sends strNewDisplayName with the NonRetry budget; the string passes through untouched,
        /// and empty or null values are whatever the service makes of them.
        /// </summary>
        public WebApiResult ChangeDisplayName(String strToken, String strNewDisplayName, out GlobalData globalData)
        {
            WebApiResult changeDisplayNameResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (changeDisplayNameResult.Success == false &&
          (!(changeDisplayNameResult.RetCode != 0 &&
                changeDisplayNameResult.RetCode != 2 &&
                changeDisplayNameResult.RetCode != 3 &&
                changeDisplayNameResult.RetCode != 14) ||
                changeDisplayNameResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                        changeDisplayNameResult = g_AccountService.ChangeDisplayName(strToken, strNewDisplayName, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return changeDisplayNameResult;
        }

        /// <summary>
        /// One-shot fetch of the caller's boss into BossData, with no retry loop.
        /// </summary>
        public WebApiResult User_GetBoss(String strToken, out BossData bossData)
        {
            WebApiResult getBossResult = new WebApiResult();
            bossData = new BossData();
            try
            {
                getBossResult = g_AccountService.User_GetBoss(strToken, out bossData);
            }
            catch (Exception)
            {
            }
            return getBossResult;
        }

        /// <summary>
        /// Caller's own logo, retried on codes 0, 2, 3, 14 or 501, with the result held in
        /// GlobalData.
        /// </summary>
        public WebApiResult User_GetLogo(String strToken, out GlobalData globalData)
        {
            WebApiResult userGetLogoResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (userGetLogoResult.Success == false &&
          (!(userGetLogoResult.RetCode != 0 &&
                userGetLogoResult.RetCode != 2 &&
                userGetLogoResult.RetCode != 3 &&
                userGetLogoResult.RetCode != 14) ||
                userGetLogoResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                        userGetLogoResult = g_AccountService.User_GetLogo(strToken, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return userGetLogoResult;
        }

        /// <summary>
        /// Base64 form of User_GetLogo, using the same retry rules and out type.
        /// </summary>
        public WebApiResult User_GetLogoBase64(String strToken, out GlobalData globalData)
        {
            WebApiResult userGetLogoBase64Result = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (userGetLogoBase64Result.Success == false &&
          (!(userGetLogoBase64Result.RetCode != 0 &&
                userGetLogoBase64Result.RetCode != 2 &&
                userGetLogoBase64Result.RetCode != 3 &&
                userGetLogoBase64Result.RetCode != 14) ||
                userGetLogoBase64Result.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                        userGetLogoBase64Result = g_AccountService.User_GetLogoBase64(strToken, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return userGetLogoBase64Result;
        }

        /// <summary>
        /// Lists other accounts for the token; the synchronous form does run the normal
        /// RetCode-driven retry, unlike its async sibling below.
        /// </summary>
        public WebApiResult User_GetOtherAccountList(String strToken, out UserAccountsData userAccountsData)
        {
            WebApiResult getOtherAccountListResult = new WebApiResult();
            userAccountsData = new UserAccountsData();
            int iRetryCnt = 0;
            while (getOtherAccountListResult.Success == false &&
          (!(getOtherAccountListResult.RetCode != 0 &&
                getOtherAccountListResult.RetCode != 2 &&
                getOtherAccountListResult.RetCode != 3 &&
                getOtherAccountListResult.RetCode != 14) ||
                getOtherAccountListResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                        getOtherAccountListResult = g_AccountService.User_GetOtherAccountList(strToken, out userAccountsData);
                }
                catch (Exception)
                {
                }
            }
            return getOtherAccountListResult;
        }

        /// <summary>
        /// Async form of User_GetOtherAccountList. Its loop retries only when the awaited call
        /// throws, because any completed await returns from the method immediately.
        /// </summary>
        public async Task<(WebApiResult, UserAccountsData)> User_GetOtherAccountListAsync(String strToken)
        {
            WebApiResult getOtherAccountListResult = new WebApiResult();
            UserAccountsData userAccountsData = new UserAccountsData();
            int iRetryCnt = 0;
            while (getOtherAccountListResult.Success == false &&
          (!(getOtherAccountListResult.RetCode != 0 &&
                getOtherAccountListResult.RetCode != 2 &&
                getOtherAccountListResult.RetCode != 3 &&
                getOtherAccountListResult.RetCode != 14) ||
                getOtherAccountListResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    // Returning from inside the loop ends the method on the first completed
                    // attempt, successful or not. The RetCode check in the while clause therefore
                    // never sees a service answer.
                    return await g_AccountService.User_GetOtherAccountListAsync(strToken);
                }
                catch (Exception)
                {
                }
            }
            // Reached only when every attempt threw or the loop was skipped; the caller then gets
            // the fresh result and a freshly constructed UserAccountsData.
            return (getOtherAccountListResult, userAccountsData);
        }

        /// <summary>
        /// Single-attempt subordinate list for the caller, with no retry. The pre-filled
        /// UserAccountsData survives only if the service throws before assigning it.
        /// </summary>
        public WebApiResult User_GetSubordinates(String strToken, out UserAccountsData userAccountsData)
        {
            WebApiResult getSubordinatesResult = new WebApiResult();
            userAccountsData =new UserAccountsData();
            try
            {
                getSubordinatesResult = g_AccountService.User_GetSubordinates(strToken, out userAccountsData);
            }
            catch (Exception)
            {
            }
            return getSubordinatesResult;
        }

        /// <summary>
        /// Resets the caller's password to strPassword, retrying on the allowed codes; the new
        /// password is resent unchanged on each attempt.
        /// </summary>
        public WebApiResult User_ResetPassword(String strToken, String strPassword, out GlobalData globalData)
        {
            WebApiResult userResetPasswordResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (userResetPasswordResult.Success == false &&
          (!(userResetPasswordResult.RetCode != 0 &&
                userResetPasswordResult.RetCode != 2 &&
                userResetPasswordResult.RetCode != 3 &&
                userResetPasswordResult.RetCode != 14) ||
                userResetPasswordResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                        userResetPasswordResult = g_AccountService.User_ResetPassword(strToken, strPassword, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return userResetPasswordResult;
        }

        /// <summary>
        /// Recent login devices of strGuid for one platform; the platform value is passed through
        /// and the result type carries the devices.
        /// </summary>
        public WebApiResult GetRecentLoginDevicesByPlatform(String strToken,String strGuid, LoginData.platform platform, out GetRecentLoginDevicesByPlatformResult ResultData)
        {
            WebApiResult getRecentLoginDevicesByPlatformResult = new WebApiResult();
            ResultData = new GetRecentLoginDevicesByPlatformResult();
            int iRetryCnt = 0;
            while (getRecentLoginDevicesByPlatformResult.Success == false &&
          (!(getRecentLoginDevicesByPlatformResult.RetCode != 0 &&
                getRecentLoginDevicesByPlatformResult.RetCode != 2 &&
                getRecentLoginDevicesByPlatformResult.RetCode != 3 &&
                getRecentLoginDevicesByPlatformResult.RetCode != 14) ||
                getRecentLoginDevicesByPlatformResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                        getRecentLoginDevicesByPlatformResult = g_AccountService.GetRecentLoginDevicesByPlatform(strToken, strGuid, platform, out ResultData);
                }
                catch (Exception)
                {
                }
            }
            return getRecentLoginDevicesByPlatformResult;
        }

        /// <summary>
        /// Security information for strGuid, filled into a type whose name is used as it stands;
        /// the NonRetry limit applies.
        /// </summary>
        public WebApiResult GetAccountSecurityInfos(String strToken,String strGuid, out GetAccountSecurityInfosReslut ResultData)
        {
            WebApiResult getAccountSecurityInfosResult = new WebApiResult();
            ResultData = new GetAccountSecurityInfosReslut();
            int iRetryCnt = 0;
            while (getAccountSecurityInfosResult.Success == false &&
          (!(getAccountSecurityInfosResult.RetCode != 0 &&
                getAccountSecurityInfosResult.RetCode != 2 &&
                getAccountSecurityInfosResult.RetCode != 3 &&
                getAccountSecurityInfosResult.RetCode != 14) ||
                getAccountSecurityInfosResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getAccountSecurityInfosResult = g_AccountService.GetAccountSecurityInfos(strToken, strGuid, out ResultData);
                }
                catch (Exception)
                {
                }
            }
            return getAccountSecurityInfosResult;
        }

        /// <summary>
        /// First of the private-contact calls. It adds or sets categories for contacts, reporting
        /// per-call output in ContactSetCategoriesResult.
        /// </summary>
        public WebApiResult AddorSetCategories(String strToken, ContactSetCategories contactSetCategories, out ContactSetCategoriesResult contactSetCategoriesResult)
        {
            WebApiResult addorSetCategoriesResult = new WebApiResult();
            contactSetCategoriesResult = new ContactSetCategoriesResult();
            int iRetryCnt = 0;
            while (addorSetCategoriesResult.Success == false &&
          (!(addorSetCategoriesResult.RetCode != 0 &&
                addorSetCategoriesResult.RetCode != 2 &&
                addorSetCategoriesResult.RetCode != 3 &&
                addorSetCategoriesResult.RetCode != 14) ||
                addorSetCategoriesResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                        addorSetCategoriesResult = g_PrivateContactService.AddorSetCategories(strToken, contactSetCategories,out contactSetCategoriesResult);
                }
                catch (Exception)
                {
                }
            }
            return addorSetCategoriesResult;
        }

        /// <summary>
        /// Overload that creates a contact together with three image arguments given as strings,
        /// forwarded to CreateContactWithImage. Overload resolution picks this one by its extra
        /// string parameters.
        /// </summary>
        public WebApiResult CreateContact(String strToken, ContactWithImageData contactWithImageData, String strFrontImage, String strRearImage, String strLogoImage, out GlobalData globalData)
        {
            WebApiResult newContactResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (newContactResult.Success == false &&
          (!(newContactResult.RetCode != 0 &&
                newContactResult.RetCode != 2 &&
                newContactResult.RetCode != 3 &&
                newContactResult.RetCode != 14) ||
                newContactResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    // All three image strings are forwarded together on each attempt, so a retry
                    // re-sends every image, not just the failed part.
                    newContactResult = g_PrivateContactService.CreateContactWithImage(strToken, contactWithImageData, strFrontImage, strRearImage,strLogoImage, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return newContactResult;
        }

        /// <summary>
        /// Overload for contacts whose images were uploaded earlier, for example through
        /// UploadImage; it forwards to CreateContactWithPreuploadImage under the NonRetry budget.
        /// </summary>
        public WebApiResult CreateContact(String strToken, ContactWithPreuploadImageData contactWithPreuploadImageData, out GlobalData globalData)
        {
            WebApiResult newContactResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (newContactResult.Success == false &&
          (!(newContactResult.RetCode != 0 &&
                newContactResult.RetCode != 2 &&
                newContactResult.RetCode != 3 &&
                newContactResult.RetCode != 14) ||
                newContactResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                newContactResult = g_PrivateContactService.CreateContactWithPreuploadImage(strToken, contactWithPreuploadImageData, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return newContactResult;
        }

        /// <summary>
        /// Deletes the contacts described by deleteContactData through the private-contact service.
        /// The sync-service DeleteContact further down takes guid strings instead and uses the
        /// RetryCnt limit.
        /// </summary>
        public WebApiResult DeleteContact(String strToken, DeleteContactData deleteContactData, out DeleteContactDataResult deleteContactDataResult)
        {
            WebApiResult deleteContactResult = new WebApiResult();
            deleteContactDataResult = new DeleteContactDataResult();
            int iRetryCnt = 0;
            while (deleteContactResult.Success == false &&
          (!(deleteContactResult.RetCode != 0 &&
                deleteContactResult.RetCode != 2 &&
                deleteContactResult.RetCode != 3 &&
                deleteContactResult.RetCode != 14) ||
                deleteContactResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    deleteContactResult = g_PrivateContactService.DeleteContact(strToken, deleteContactData,out deleteContactDataResult);
                }
                catch (Exception)
                {
                }
            }
            return deleteContactResult;
        }

        /// <summary>
        /// Private-contact read by guid into PrivateContactData. The sync overload of GetContact
        /// differs only in its out type, which decides which one the compiler calls.
        /// </summary>
        public WebApiResult GetContact(String strToken, String strContactGuid, out PrivateContactData privateContactData)
        {
            WebApiResult getContactResult = new WebApiResult();
            privateContactData = new PrivateContactData();
            int iRetryCnt = 0;
            while (getContactResult.Success == false &&
          (!(getContactResult.RetCode != 0 &&
                getContactResult.RetCode != 2 &&
                getContactResult.RetCode != 3 &&
                getContactResult.RetCode != 14) ||
                getContactResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getContactResult = g_PrivateContactService.GetContact(strToken, strContactGuid, out privateContactData);
                }
                catch (Exception)
                {
                }
            }
            return getContactResult;
        }

        /// <summary>
        /// Category-filtered contact query; the request object and result object pass through
        /// without inspection.
        /// </summary>
        public WebApiResult GetContactByCategory(String strToken, ContactGetByCategoryData contactGetByCategoryData, out ContactGetByCategoryDataResult contactGetByCategoryDataResult)
        {
            WebApiResult getContactByCategoryResult = new WebApiResult();
            contactGetByCategoryDataResult = new ContactGetByCategoryDataResult();
            int iRetryCnt = 0;
            while (getContactByCategoryResult.Success == false &&
          (!(getContactByCategoryResult.RetCode != 0 &&
                getContactByCategoryResult.RetCode != 2 &&
                getContactByCategoryResult.RetCode != 3 &&
                getContactByCategoryResult.RetCode != 14) ||
                getContactByCategoryResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getContactByCategoryResult = g_PrivateContactService.GetContactByCategory(strToken, contactGetByCategoryData, out contactGetByCategoryDataResult);
                }
                catch (Exception)
                {
                }
            }
            return getContactByCategoryResult;
        }

        /// <summary>
        /// Fetches one image of a contact; strImageType selects which image and is passed through
        /// as free text.
        /// </summary>
        public WebApiResult GetContactImage(String strToken, String strContactGuid, String strImageType, out GlobalData globalData)
        {
            WebApiResult getContactImageResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (getContactImageResult.Success == false &&
          (!(getContactImageResult.RetCode != 0 &&
                getContactImageResult.RetCode != 2 &&
                getContactImageResult.RetCode != 3 &&
                getContactImageResult.RetCode != 14) ||
                getContactImageResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getContactImageResult = g_PrivateContactService.GetContactImage(strToken, strContactGuid, strImageType, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return getContactImageResult;
        }

        /// <summary>
        /// Lists contacts still marked uncorrected for the account described in
        /// contactGetByAccountData, under the NonRetry limit.
        /// </summary>
        public WebApiResult GetUncorrectedContactList(String strToken, ContactGetByAccountData contactGetByAccountData, out ContactGetByAccountDataResult contactGetByAccountDataResult)
        {
            WebApiResult getUncorrectedContactListResult = new WebApiResult();
            contactGetByAccountDataResult = new ContactGetByAccountDataResult();
            int iRetryCnt = 0;
            while (getUncorrectedContactListResult.Success == false &&
          (!(getUncorrectedContactListResult.RetCode != 0 &&
                getUncorrectedContactListResult.RetCode != 2 &&
                getUncorrectedContactListResult.RetCode != 3 &&
                getUncorrectedContactListResult.RetCode != 14) ||
                getUncorrectedContactListResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getUncorrectedContactListResult = g_PrivateContactService.GetUncorrectedContactList(strToken, contactGetByAccountData, out contactGetByAccountDataResult);
                }
                catch (Exception)
                {
                }
            }
            return getUncorrectedContactListResult;
        }

        /// <summary>
        /// Count of uncorrected contacts for strAccountGuid, delivered inside GlobalData rather
        /// than as an integer.
        /// </summary>
        public WebApiResult GetUncorrectedNumber(String strToken, String strAccountGuid, out GlobalData globalData)
        {
            WebApiResult getUncorrectedNumberResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (getUncorrectedNumberResult.Success == false &&
          (!(getUncorrectedNumberResult.RetCode != 0 &&
                getUncorrectedNumberResult.RetCode != 2 &&
                getUncorrectedNumberResult.RetCode != 3 &&
                getUncorrectedNumberResult.RetCode != 14) ||
                getUncorrectedNumberResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getUncorrectedNumberResult = g_PrivateContactService.GetUncorrectedNumber(strToken, strAccountGuid, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return getUncorrectedNumberResult;
        }

        /// <summary>
        /// Removes a list of contacts from a category. A retry resends the full list, which the
        /// service sees as the same removal requested again.
        /// </summary>
        public WebApiResult RemoveListFromCategory(String strToken, ContactsRemoveFromCategoryData contactsRemoveFromCategoryData, out GlobalData globalData)
        {
            WebApiResult removeListFromCategoryResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (removeListFromCategoryResult.Success == false &&
          (!(removeListFromCategoryResult.RetCode != 0 &&
                removeListFromCategoryResult.RetCode != 2 &&
                removeListFromCategoryResult.RetCode != 3 &&
                removeListFromCategoryResult.RetCode != 14) ||
                removeListFromCategoryResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    removeListFromCategoryResult = g_PrivateContactService.RemoveListFromCategory(strToken, contactsRemoveFromCategoryData,out globalData);
                }
                catch (Exception)
                {
                }
            }
            return removeListFromCategoryResult;
        }

        /// <summary>
        /// Marks every guid in list_ContactGuid as corrected. The list reference is handed over as
        /// is; this method neither copies nor checks it for empty or null.
        /// </summary>
        public WebApiResult SetListAsCorrected(String strToken, List<String> list_ContactGuid, out GlobalData globalData)
        {
            WebApiResult setListtAsCorrectedResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (setListtAsCorrectedResult.Success == false &&
          (!(setListtAsCorrectedResult.RetCode != 0 &&
                setListtAsCorrectedResult.RetCode != 2 &&
                setListtAsCorrectedResult.RetCode != 3 &&
                setListtAsCorrectedResult.RetCode != 14) ||
                setListtAsCorrectedResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    setListtAsCorrectedResult = g_PrivateContactService.SetListAsCorrected(strToken, list_ContactGuid, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return setListtAsCorrectedResult;
        }

        /// <summary>
        /// Toggles favourites. Because toggling flips state, a retry after an attempt that the
        /// server applied but answered with a retryable code would flip it back.
        /// </summary>
        public WebApiResult ToggleFavoriteContacts(String strToken, ContactSetFavoriteData contactSetFavoriteData, out GlobalData globalData)
        {
            WebApiResult toggleFavoriteContactsResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (toggleFavoriteContactsResult.Success == false &&
          (!(toggleFavoriteContactsResult.RetCode != 0 &&
                toggleFavoriteContactsResult.RetCode != 2 &&
                toggleFavoriteContactsResult.RetCode != 3 &&
                toggleFavoriteContactsResult.RetCode != 14) ||
                toggleFavoriteContactsResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    toggleFavoriteContactsResult = g_PrivateContactService.ToggleFavoriteContacts(strToken, contactSetFavoriteData, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return toggleFavoriteContactsResult;
        }

        /// <summary>
        /// Private-contact update that returns GlobalData. The sync overload with the same first
        /// two parameter types is told apart only by its out type.
        /// </summary>
        public WebApiResult UpdateContact(String strToken, SyncUpdateContactData syncUpdateContactData, out GlobalData globalData)
        {
            WebApiResult updateContactResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (updateContactResult.Success == false &&
          (!(updateContactResult.RetCode != 0 &&
                updateContactResult.RetCode != 2 &&
                updateContactResult.RetCode != 3 &&
                updateContactResult.RetCode != 14) ||
                updateContactResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    updateContactResult = g_PrivateContactService.UpdateContact(strToken, syncUpdateContactData, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return updateContactResult;
        }

        /// <summary>
        /// Exports contacts to the contact server. This is the only method whose catch does
        /// something: it records the exception text on the result.
        /// </summary>
        public WebApiResult ExportContactsToContactServer(String strToken, ContactListtoSalesforce vCard, out GlobalData globalData)
        {
            WebApiResult exportContactsToContactServerResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (exportContactsToContactServerResult.Success == false &&
          (!(exportContactsToContactServerResult.RetCode != 0 &&
                exportContactsToContactServerResult.RetCode != 2 &&
                exportContactsToContactServerResult.RetCode != 3 &&
                exportContactsToContactServerResult.RetCode != 14) ||
                exportContactsToContactServerResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    exportContactsToContactServerResult = g_PrivateContactService.ExportContactsToContactServer(strToken, vCard, out globalData);
                }
                catch (Exception SoapEx)
                {
                    // The exception text lands on whichever result object is current: the initial
                    // one on a first-attempt failure, or the previous answer later on. The loop
                    // still retries if that result's code qualifies, so the caller sees this
                    // message only if no later attempt replaced the result.
                    exportContactsToContactServerResult.RetMsg=SoapEx.Message.ToString();
                }
            }
            return exportContactsToContactServerResult;
        }

        /// <summary>
        /// CRM export of the same contact list type as ExportContactsToContactServer, with a target
        /// enum and account id passed straight through; exceptions here are swallowed without a
        /// message.
        /// </summary>
        public WebApiResult ExportContactstoSalesforce(String strToken, ContactListtoSalesforce vCard, SALESFORCETARGET salesforceTarget, String salesforceAccountId, out GlobalData globalData)
        {
            WebApiResult exportContactstoSalesforceResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (exportContactstoSalesforceResult.Success == false &&
          (!(exportContactstoSalesforceResult.RetCode != 0 &&
                exportContactstoSalesforceResult.RetCode != 2 &&
                exportContactstoSalesforceResult.RetCode != 3 &&
                exportContactstoSalesforceResult.RetCode != 14) ||
                exportContactstoSalesforceResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    exportContactstoSalesforceResult = g_PrivateContactService.ExportContactstoSalesforce(strToken, vCard, salesforceTarget, salesforceAccountId, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return exportContactstoSalesforceResult;
        }

        /// <summary>
        /// Uploads an image file by path through the private-contact service; the returned
        /// GlobalData is where any upload reference comes back for later use by the preupload
        /// CreateContact.
        /// </summary>
        public WebApiResult UploadImage(String strToken, string strFilePath, out GlobalData globalData)
        {
            WebApiResult uploadImageResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (uploadImageResult.Success == false &&
          (!(uploadImageResult.RetCode != 0 &&
                uploadImageResult.RetCode != 2 &&
                uploadImageResult.RetCode != 3 &&
                uploadImageResult.RetCode != 14) ||
                uploadImageResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    uploadImageResult = g_PrivateContactService.UploadImage(strToken, strFilePath, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return uploadImageResult;
        }

        /// <summary>
        /// Reads one notice by guid into GlobalData, with the NonRetry budget.
        /// </summary>
        public WebApiResult GetNoticeContent(String strToken, string StrNoticeGuid, out GlobalData globalData)
        {
            WebApiResult getNoticeContentResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (getNoticeContentResult.Success == false &&
          (!(getNoticeContentResult.RetCode != 0 &&
                getNoticeContentResult.RetCode != 2 &&
                getNoticeContentResult.RetCode != 3 &&
                getNoticeContentResult.RetCode != 14) ||
                getNoticeContentResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getNoticeContentResult = g_PrivateContactService.GetNoticeContent(strToken, StrNoticeGuid, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return getNoticeContentResult;
        }

        /// <summary>
        /// Notice list filtered by category and read status; both enums pass through unchanged.
        /// </summary>
        public WebApiResult GetNoticeList(String strToken, NotifyCategory notifytype, NoticeReadStatus status, out GetNoticeList getNoticeList)
        {
            WebApiResult getNoticeListResult = new WebApiResult();
            getNoticeList = new GetNoticeList();
            int iRetryCnt = 0;
            while (getNoticeListResult.Success == false &&
          (!(getNoticeListResult.RetCode != 0 &&
                getNoticeListResult.RetCode != 2 &&
                getNoticeListResult.RetCode != 3 &&
                getNoticeListResult.RetCode != 14) ||
                getNoticeListResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getNoticeListResult = g_PrivateContactService.GetNoticeList(strToken, notifytype, status, out getNoticeList);
                }
                catch (Exception)
                {
                }
            }
            return getNoticeListResult;
        }

        /// <summary>
        /// Paged notice list. Page number, page size, sort field and direction pass through
        /// unchecked, so zero or negative paging values reach the service as given.
        /// </summary>
        public WebApiResult GetNoticeListPageable(String strToken, NotifyCategory notifyCategory, NoticeReadStatus noticeReadStatus, int iPage, int iPageSize, NoticeSortField noticeSortField, SortDirection sortDirection, out GetListPageable getListPageable)
        {
            WebApiResult getNoticeListPageableResult = new WebApiResult();
            getListPageable = new GetListPageable();
            int iRetryCnt = 0;
            while (getNoticeListPageableResult.Success == false &&
          (!(getNoticeListPageableResult.RetCode != 0 &&
                getNoticeListPageableResult.RetCode != 2 &&
                getNoticeListPageableResult.RetCode != 3 &&
                getNoticeListPageableResult.RetCode != 14) ||
                getNoticeListPageableResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getNoticeListPageableResult = g_PrivateContactService.GetNoticeListPageable(strToken, notifyCategory, noticeReadStatus, iPage, iPageSize , noticeSortField, sortDirection ,out getListPageable);
                }
                catch (Exception)
                {
                }
            }
            return getNoticeListPageableResult;

        }

        /// <summary>
        /// Unviewed notice count for a category, returned inside GlobalData.
        /// </summary>
        public WebApiResult GetUnviewedNoticeCount(String strToken, NotifyCategory notifyCategory, out GlobalData globalData)
        {
            WebApiResult getUnviewedNoticeCountResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (getUnviewedNoticeCountResult.Success == false &&
                (!(getUnviewedNoticeCountResult.RetCode != 0 &&
                getUnviewedNoticeCountResult.RetCode != 2 &&
                getUnviewedNoticeCountResult.RetCode != 3 &&
                getUnviewedNoticeCountResult.RetCode != 14) ||
                getUnviewedNoticeCountResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getUnviewedNoticeCountResult = g_PrivateContactService.GetUnviewedNoticeCount(strToken, notifyCategory ,out globalData);
                }
                catch (Exception)
                {
                }
            }
            return getUnviewedNoticeCountResult;
        }

        /// <summary>
        /// Marks the latest notice as viewed for the token's user; it takes no notice id.
        /// </summary>
        public WebApiResult SetLastNoticeViewed(String strToken, out GlobalData globalData)
        {
            WebApiResult setLastNoticeViewedResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (setLastNoticeViewedResult.Success == false &&
          (!(setLastNoticeViewedResult.RetCode != 0 &&
                setLastNoticeViewedResult.RetCode != 2 &&
                setLastNoticeViewedResult.RetCode != 3 &&
                setLastNoticeViewedResult.RetCode != 14) ||
                setLastNoticeViewedResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    setLastNoticeViewedResult = g_PrivateContactService.SetLastNoticeViewed(strToken, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return setLastNoticeViewedResult;
        }

        /// <summary>
        /// Fetches contacts by a guid list wrapped in PageSendResult; the page response holds what
        /// the final attempt returned.
        /// </summary>
        public WebApiResult GetByGuidList(String strToken, PageSendResult pageSendResult, out PageResponseResult pageResponseResult)
        {
            WebApiResult getByGuidListResult = new WebApiResult();
            pageResponseResult = new PageResponseResult();
            int iRetryCnt = 0;
            while (getByGuidListResult.Success == false &&
          (!(getByGuidListResult.RetCode != 0 &&
                getByGuidListResult.RetCode != 2 &&
                getByGuidListResult.RetCode != 3 &&
                getByGuidListResult.RetCode != 14) ||
                getByGuidListResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getByGuidListResult = g_PrivateContactService.GetByGuidList(strToken, pageSendResult, out pageResponseResult);
                }
                catch (Exception)
                {
                }
            }
            return getByGuidListResult;
        }

        /// <summary>
        /// Sends a shared-contacts notice; the parameter shares its type's name, and a retry
        /// resends the same notice.
        /// </summary>
        public WebApiResult Send_contacts_shared_notice(String strToken, Send_contacts_shared_notice send_contacts_shared_notice, out GlobalData globalData)
        {
            WebApiResult send_contacts_shared_noticeResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (send_contacts_shared_noticeResult.Success == false &&
          (!(send_contacts_shared_noticeResult.RetCode != 0 &&
                send_contacts_shared_noticeResult.RetCode != 2 &&
                send_contacts_shared_noticeResult.RetCode != 3 &&
                send_contacts_shared_noticeResult.RetCode != 14) ||
                send_contacts_shared_noticeResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    send_contacts_shared_noticeResult = g_PrivateContactService.Send_contacts_shared_notice(strToken, send_contacts_shared_notice, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return send_contacts_shared_noticeResult;
        }

        /// <summary>
        /// First of the public-contact calls: it downloads shared contacts with their categories
        /// for the given guids.
        /// </summary>
        public WebApiResult DownloadSharedContactsWithTheirCategories(String strToken, List<String> list_ContactGuid, out GlobalData globalData)
        {
            WebApiResult downloadSharedContactsWithTheirCategoriesResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (downloadSharedContactsWithTheirCategoriesResult.Success == false &&
          (!(downloadSharedContactsWithTheirCategoriesResult.RetCode != 0 &&
                downloadSharedContactsWithTheirCategoriesResult.RetCode != 2 &&
                downloadSharedContactsWithTheirCategoriesResult.RetCode != 3 &&
                downloadSharedContactsWithTheirCategoriesResult.RetCode != 14) ||
                downloadSharedContactsWithTheirCategoriesResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    downloadSharedContactsWithTheirCategoriesResult = g_PublicContactService.DownloadSharedContactsWithTheirCategories(strToken, list_ContactGuid, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return downloadSharedContactsWithTheirCategoriesResult;
        }

        /// <summary>
        /// Lists the accounts that share contacts with the caller, filled into
        /// ContactSharedAccountsInfo.
        /// </summary>
        public WebApiResult GetAccountsShareToMe(String strToken, out ContactSharedAccountsInfo contactSharedAccountsInfo)
        {
            WebApiResult getAccountsShareToMeResult = new WebApiResult();
            contactSharedAccountsInfo = new ContactSharedAccountsInfo();
            int iRetryCnt = 0;
            while (getAccountsShareToMeResult.Success == false &&
          (!(getAccountsShareToMeResult.RetCode != 0 &&
                getAccountsShareToMeResult.RetCode != 2 &&
                getAccountsShareToMeResult.RetCode != 3 &&
                getAccountsShareToMeResult.RetCode != 14) ||
                getAccountsShareToMeResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getAccountsShareToMeResult = g_PublicContactService.GetAccountsShareToMe(strToken, out contactSharedAccountsInfo);
                }
                catch (Exception)
                {
                }
            }
            return getAccountsShareToMeResult;
        }

        /// <summary>
        /// Shared-contact counts for the given account guids, filled into SharedContactData.
        /// </summary>
        public WebApiResult GetContactNumberSharedByAccounts(String strToken, List<String> list_AccountGuids, out SharedContactData sharedContactData)
        {
            WebApiResult getContactNumberSharedByAccountsResult = new WebApiResult();
            sharedContactData = new SharedContactData();
            int iRetryCnt = 0;
            while (getContactNumberSharedByAccountsResult.Success == false &&
          (!(getContactNumberSharedByAccountsResult.RetCode != 0 &&
                getContactNumberSharedByAccountsResult.RetCode != 2 &&
                getContactNumberSharedByAccountsResult.RetCode != 3 &&
                getContactNumberSharedByAccountsResult.RetCode != 14) ||
                getContactNumberSharedByAccountsResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getContactNumberSharedByAccountsResult = g_PublicContactService.GetContactNumberSharedByAccounts(strToken, list_AccountGuids, out sharedContactData);
                }
                catch (Exception)
                {
                }
            }
            return getContactNumberSharedByAccountsResult;
        }

        /// <summary>
        /// Total count of contacts shared by all accounts, returned in GlobalData.
        /// </summary>
        public WebApiResult GetContactNumberSharedByAll(String strToken, out GlobalData globalData)
        {
            WebApiResult getContactNumberSharedByAllResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (getContactNumberSharedByAllResult.Success == false &&
          (!(getContactNumberSharedByAllResult.RetCode != 0 &&
                getContactNumberSharedByAllResult.RetCode != 2 &&
                getContactNumberSharedByAllResult.RetCode != 3 &&
                getContactNumberSharedByAllResult.RetCode != 14) ||
                getContactNumberSharedByAllResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getContactNumberSharedByAllResult = g_PublicContactService.GetContactNumberSharedByAll(strToken, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return getContactNumberSharedByAllResult;
        }

        /// <summary>
        /// Forwards to setContactsOwner, spelled with a lowercase s on the service. The out reuses
        /// ContactSetCategoriesResult, the same type as AddorSetCategories.
        /// </summary>
        public WebApiResult SetContactsOwner(String strToken, SetOwnerofContacts SetOwnerofContacts, out ContactSetCategoriesResult contactSetCategoriesResult)
        {
            WebApiResult setContactsOwnerResult = new WebApiResult();
            contactSetCategoriesResult = new ContactSetCategoriesResult();
            int iRetryCnt = 0;
            while (setContactsOwnerResult.Success == false &&
          (!(setContactsOwnerResult.RetCode != 0 &&
                setContactsOwnerResult.RetCode != 2 &&
                setContactsOwnerResult.RetCode != 3 &&
                setContactsOwnerResult.RetCode != 14) ||
                setContactsOwnerResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    setContactsOwnerResult = g_PublicContactService.setContactsOwner(strToken, SetOwnerofContacts, out contactSetCategoriesResult);
                }
                catch (Exception)
                {
                }
            }
            return setContactsOwnerResult;
        }

        /// <summary>
        /// Count of contacts shared by all subordinates, with the NonRetry budget.
        /// </summary>
        public WebApiResult GetContactNumberSharedByAllSubordinates(String strToken, out GlobalData globalData)
        {
            WebApiResult getContactNumberSharedByAllSubordinatesResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (getContactNumberSharedByAllSubordinatesResult.Success == false &&
          (!(getContactNumberSharedByAllSubordinatesResult.RetCode != 0 &&
                getContactNumberSharedByAllSubordinatesResult.RetCode != 2 &&
                getContactNumberSharedByAllSubordinatesResult.RetCode != 3 &&
                getContactNumberSharedByAllSubordinatesResult.RetCode != 14) ||
                getContactNumberSharedByAllSubordinatesResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getContactNumberSharedByAllSubordinatesResult = g_PublicContactService.GetContactNumberSharedByAllSubordinates(strToken, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return getContactNumberSharedByAllSubordinatesResult;
        }

        /// <summary>
        /// Download status for the listed shared contacts; it shares the SharedContactData out type
        /// with GetContactNumberSharedByAccounts.
        /// </summary>
        public WebApiResult GetDownloadStatusOfSharedContacts(String strToken, List<String> list_ContactGuids, out SharedContactData sharedContactData)
        {
            WebApiResult getDownloadStatusOfSharedContactsResult = new WebApiResult();
            sharedContactData = new SharedContactData();
            int iRetryCnt = 0;
            while (getDownloadStatusOfSharedContactsResult.Success == false &&
          (!(getDownloadStatusOfSharedContactsResult.RetCode != 0 &&
                getDownloadStatusOfSharedContactsResult.RetCode != 2 &&
                getDownloadStatusOfSharedContactsResult.RetCode != 3 &&
                getDownloadStatusOfSharedContactsResult.RetCode != 14) ||
                getDownloadStatusOfSharedContactsResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getDownloadStatusOfSharedContactsResult = g_PublicContactService.GetDownloadStatusOfSharedContacts(strToken, list_ContactGuids, out sharedContactData);
                }
                catch (Exception)
                {
                }
            }
            return getDownloadStatusOfSharedContactsResult;
        }

        /// <summary>
        /// Shared contacts of one account, configured by SharedContactsByAccountConfig, returned as
        /// ContactSimpleInfo.
        /// </summary>
        public WebApiResult GetSharedContactsOfAccount(String strToken, SharedContactsByAccountConfig sharedContactsByAccountConfig, out ContactSimpleInfo contactSimpleInfo)
        {
            WebApiResult getSharedContactsOfAccountResult = new WebApiResult();
            contactSimpleInfo = new ContactSimpleInfo();
            int iRetryCnt = 0;
            while (getSharedContactsOfAccountResult.Success == false &&
          (!(getSharedContactsOfAccountResult.RetCode != 0 &&
                getSharedContactsOfAccountResult.RetCode != 2 &&
                getSharedContactsOfAccountResult.RetCode != 3 &&
                getSharedContactsOfAccountResult.RetCode != 14) ||
                getSharedContactsOfAccountResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getSharedContactsOfAccountResult = g_PublicContactService.GetSharedContactsOfAccount(strToken, sharedContactsByAccountConfig, out contactSimpleInfo);
                }
                catch (Exception)
                {
                }
            }
            return getSharedContactsOfAccountResult;
        }

        /// <summary>
        /// For one private contact, reports its shared status toward every account.
        /// </summary>
        public WebApiResult GetSharedStatusOfAllAccountsForPrivateContact(String strToken, String strContactGuid, out ContactSharedAccountsResult contactSharedAccountsResult)
        {
            WebApiResult getSharedStatusOfAllAccountsForPrivateContactResult = new WebApiResult();
            contactSharedAccountsResult = new ContactSharedAccountsResult();
            int iRetryCnt = 0;
            while (getSharedStatusOfAllAccountsForPrivateContactResult.Success == false &&
          (!(getSharedStatusOfAllAccountsForPrivateContactResult.RetCode != 0 &&
                getSharedStatusOfAllAccountsForPrivateContactResult.RetCode != 2 &&
                getSharedStatusOfAllAccountsForPrivateContactResult.RetCode != 3 &&
                getSharedStatusOfAllAccountsForPrivateContactResult.RetCode != 14) ||
                getSharedStatusOfAllAccountsForPrivateContactResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getSharedStatusOfAllAccountsForPrivateContactResult = g_PublicContactService.GetSharedStatusOfAllAccountsForPrivateContact(strToken, strContactGuid, out contactSharedAccountsResult);
                }
                catch (Exception)
                {
                }
            }
            return getSharedStatusOfAllAccountsForPrivateContactResult;
        }

        /// <summary>
        /// Forwards to SharedContactsToAccounts on the service, a different name from this
        /// method's.
        /// </summary>
        public WebApiResult ShareContactsToAccounts(String strToken, ContactShareAccounts contactShareAccount, out GlobalData globalData)
        {
            WebApiResult shareContactsToAccountsResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (shareContactsToAccountsResult.Success == false &&
          (!(shareContactsToAccountsResult.RetCode != 0 &&
                shareContactsToAccountsResult.RetCode != 2 &&
                shareContactsToAccountsResult.RetCode != 3 &&
                shareContactsToAccountsResult.RetCode != 14) ||
                shareContactsToAccountsResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    shareContactsToAccountsResult = g_PublicContactService.SharedContactsToAccounts(strToken, contactShareAccount, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return shareContactsToAccountsResult;
        }

        /// <summary>
        /// First of the sync calls. From here the limit is GlobalSetting.RetryCnt, so sync attempts
        /// are counted against a different setting than the account and contact calls above.
        /// </summary>
        public WebApiResult StartSync(String strToken, StartSyncData startSyncData, out StartSyncDataResult startSyncDataResult)
        {
            WebApiResult startSyncResult = new WebApiResult();
            startSyncDataResult = new StartSyncDataResult();
            int iRetryCnt = 0;
            while (startSyncResult.Success == false &&
          (!(startSyncResult.RetCode != 0 &&
                startSyncResult.RetCode != 2 &&
                startSyncResult.RetCode != 3 &&
                startSyncResult.RetCode != 14) ||
                startSyncResult.RetCode == 501))
            {
                try
                {
                    // RetryCnt is compared with the same greater-than rule: a value of N allows N
                    // + 1 calls.
                    if (iRetryCnt > GlobalSetting.RetryCnt)
                    {
                        break;
                    }

                    iRetryCnt++;
                    startSyncResult = g_SyncService.StartSync(strToken, startSyncData,out startSyncDataResult);
                }
                catch (Exception)
                {
                }
            }
            return startSyncResult;
        }

        /// <summary>
        /// Sync-side category creation. The multi-layer CreateCategory overload later in the class
        /// takes a CreateCategoryVo and uses NonRetry.
        /// </summary>
        public WebApiResult CreateCategory(String strToken, SyncCategoryData syncCategoryData, out SyncCategoryDataResult syncCategoryDataResult)
        {
            WebApiResult createCategoryResult = new WebApiResult();
            syncCategoryDataResult = new SyncCategoryDataResult();
            int iRetryCnt = 0;
            while (createCategoryResult.Success == false &&
          (!(createCategoryResult.RetCode != 0 &&
                createCategoryResult.RetCode != 2 &&
                createCategoryResult.RetCode != 3 &&
                createCategoryResult.RetCode != 14) ||
                createCategoryResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.RetryCnt)
                    {
                        break;
                    }

                    iRetryCnt++;
                    createCategoryResult = g_SyncService.CreateCategory(strToken, syncCategoryData, out syncCategoryDataResult);
                }
                catch (Exception)
                {
                }
            }
            return createCategoryResult;
        }

        /// <summary>
        /// Sync-side contact creation with a single attempt and no loop. A transient failure is
        /// therefore returned to the caller instead of being retried, unlike
        /// CreateContactForAccount.
        /// </summary>
        public WebApiResult CreateContact(String strToken, SyncContactData syncContactData, out SyncContactDataResult syncContactDataResult)
        {
            WebApiResult createContactResult = new WebApiResult();
            syncContactDataResult = new SyncContactDataResult();
            try
            {
                createContactResult = g_SyncService.CreateContact(strToken, syncContactData, out syncContactDataResult);
            }
            catch (Exception)
            {
            }
            return createContactResult;
        }

        /// <summary>
        /// Creates a contact on behalf of strAccountID, retried against RetryCnt; globalData
        /// replaces the richer SyncContactDataResult of the plain sync CreateContact.
        /// </summary>
        public WebApiResult CreateContactForAccount(String strToken,String strAccountID, SyncContactData syncContactData, out GlobalData globalData)
        {
            WebApiResult createContactResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (createContactResult.Success == false &&
          (!(createContactResult.RetCode != 0 &&
                createContactResult.RetCode != 2 &&
                createContactResult.RetCode != 3 &&
                createContactResult.RetCode != 14) ||
                createContactResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.RetryCnt)
                    {
                        break;
                    }

                    iRetryCnt++;
                    createContactResult = g_SyncService.CreateContactForAccount(strToken, strAccountID,syncContactData, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return createContactResult;
        }

        /// <summary>
        /// Sync read of a contact by guid into SyncContactGetDataResult, with the RetryCnt limit.
        /// </summary>
        public WebApiResult GetContact(String strToken, String strContactGuid, out SyncContactGetDataResult syncContactGetDataResult)
        {
            WebApiResult getContactResult = new WebApiResult();
            syncContactGetDataResult = new SyncContactGetDataResult();
            int iRetryCnt = 0;
            while (getContactResult.Success == false &&
          (!(getContactResult.RetCode != 0 &&
                getContactResult.RetCode != 2 &&
                getContactResult.RetCode != 3 &&
                getContactResult.RetCode != 14) ||
                getContactResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.RetryCnt)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getContactResult = g_SyncService.GetContact(strToken, strContactGuid, out syncContactGetDataResult);
                }
                catch (Exception)
                {
                }
            }
            return getContactResult;
        }

        /// <summary>
        /// Sync update with a single attempt, no loop, and exceptions swallowed.
        /// </summary>
        public WebApiResult UpdateContact(String strToken, SyncUpdateContactData syncUpdateContactData, out SyncUpdateContactDataResult syncUpdateContactDataResult)
        {
            WebApiResult updateContactResult = new WebApiResult();
            syncUpdateContactDataResult = new SyncUpdateContactDataResult();
            try
            {
                updateContactResult = g_SyncService.UpdateContact(strToken, syncUpdateContactData, out syncUpdateContactDataResult);
            }
            catch (Exception)
            {
            }
            
             return updateContactResult;
        }

        /// <summary>
        /// Sync delete keyed by contact and account guid strings, with the RetryCnt limit.
        /// </summary>
        public WebApiResult DeleteContact(String strToken, String strContactGuid, String strAccountGuid, out GlobalData globalData)
        {
            WebApiResult deleteContactResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (deleteContactResult.Success == false &&
          (!(deleteContactResult.RetCode != 0 &&
                deleteContactResult.RetCode != 2 &&
                deleteContactResult.RetCode != 3 &&
                deleteContactResult.RetCode != 14) ||
                deleteContactResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.RetryCnt)
                    {
                        break;
                    }

                    iRetryCnt++;
                    deleteContactResult = g_SyncService.DeleteContact(strToken, strContactGuid, strAccountGuid, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return deleteContactResult;
        }

        /// <summary>
        /// Signals the end of a sync session for the token; a retryable failure makes the
        /// completion request go out again.
        /// </summary>
        public WebApiResult SyncDone(String strToken, out GlobalData globalData)
        {
            WebApiResult syncDoneResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (syncDoneResult.Success == false &&
          (!(syncDoneResult.RetCode != 0 &&
                syncDoneResult.RetCode != 2 &&
                syncDoneResult.RetCode != 3 &&
                syncDoneResult.RetCode != 14) ||
                syncDoneResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.RetryCnt)
                    {
                        break;
                    }

                    iRetryCnt++;
                    syncDoneResult = g_SyncService.SyncDone(strToken, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return syncDoneResult;
        }

        /// <summary>
        /// Forwards to SyncContactIsExist; the method name is used as it stands. The existence
        /// answer comes back inside GlobalData.
        /// </summary>
        public WebApiResult SyncCintactIsExit(String strToken, String strContactGuid, String strAccountGuid, out GlobalData globalData)
        {
            WebApiResult syncContactIsExitResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (syncContactIsExitResult.Success == false &&
          (!(syncContactIsExitResult.RetCode != 0 &&
                syncContactIsExitResult.RetCode != 2 &&
                syncContactIsExitResult.RetCode != 3 &&
                syncContactIsExitResult.RetCode != 14) ||
                syncContactIsExitResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.RetryCnt)
                    {
                        break;
                    }

                    iRetryCnt++;
                    syncContactIsExitResult = g_SyncService.SyncContactIsExist(strToken, strContactGuid, strAccountGuid, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return syncContactIsExitResult;
        }

        /// <summary>
        /// Sends a ContactCheckVo and receives update actions in UpdateActionResponseResult, with
        /// the RetryCnt budget.
        /// </summary>
        public WebApiResult CheckStatus(String strToken, ContactCheckVo aContactCheckVo, out UpdateActionResponseResult aUpdateActionResponseResult)
        {
            WebApiResult checkStatusResult = new WebApiResult();
            aUpdateActionResponseResult = new UpdateActionResponseResult();
            int iRetryCnt = 0;
            while (checkStatusResult.Success == false &&
          (!(checkStatusResult.RetCode != 0 &&
                checkStatusResult.RetCode != 2 &&
                checkStatusResult.RetCode != 3 &&
                checkStatusResult.RetCode != 14) ||
                checkStatusResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.RetryCnt)
                    {
                        break;
                    }

                    iRetryCnt++;
                    checkStatusResult = g_SyncService.CheckStatus(strToken, aContactCheckVo,out aUpdateActionResponseResult);
                }
                catch (Exception)
                {
                }
            }
            return checkStatusResult;
        }

        /// <summary>
        /// Asks whether a full sync is needed given the last receive time string; the time text
        /// passes through without parsing.
        /// </summary>
        public WebApiResult IsNeedFullSync(String strToken, String ContactLastRecTime, out GlobalData globalData)
        {
            WebApiResult isNeedFullSyncResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (isNeedFullSyncResult.Success == false &&
          (!(isNeedFullSyncResult.RetCode != 0 &&
                isNeedFullSyncResult.RetCode != 2 &&
                isNeedFullSyncResult.RetCode != 3 &&
                isNeedFullSyncResult.RetCode != 14) ||
                isNeedFullSyncResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.RetryCnt)
                    {
                        break;
                    }

                    iRetryCnt++;
                    // The timestamp string is not parsed or normalised here, so its format must
                    // already match what the sync service expects.
                    isNeedFullSyncResult = g_SyncService.IsNeedFullSync(strToken, ContactLastRecTime,out globalData);
                }
                catch (Exception)
                {
                }
            }
            return isNeedFullSyncResult;
        }

        /// <summary>
        /// Asks whether a restore is needed given the database build time string, with the RetryCnt
        /// limit.
        /// </summary>
        public WebApiResult IsNeedRestore(String strToken, String DBBuildTime, out GlobalData globalData)
        {
            WebApiResult isNeedRestoreResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (isNeedRestoreResult.Success == false &&
          (!(isNeedRestoreResult.RetCode != 0 &&
                isNeedRestoreResult.RetCode != 2 &&
                isNeedRestoreResult.RetCode != 3 &&
                isNeedRestoreResult.RetCode != 14) ||
                isNeedRestoreResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.RetryCnt)
                    {
                        break;
                    }

                    iRetryCnt++;
                    isNeedRestoreResult = g_SyncService.IsNeedRestore(strToken, DBBuildTime, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return isNeedRestoreResult;
        }

        /// <summary>
        /// Back to the NonRetry budget for the normal user settings: this adds one share target.
        /// </summary>
        public WebApiResult AddAccountShareTarget(String strToken, ShareSettingData shareSettingData, out GlobalData globalData)
        {
            WebApiResult addAccountShareTargetResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (addAccountShareTargetResult.Success == false &&
          (!(addAccountShareTargetResult.RetCode != 0 &&
                addAccountShareTargetResult.RetCode != 2 &&
                addAccountShareTargetResult.RetCode != 3 &&
                addAccountShareTargetResult.RetCode != 14) ||
                addAccountShareTargetResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    addAccountShareTargetResult = g_NormalUserSettingService.AddAccountShareTarget(strToken, shareSettingData,out globalData);
                }
                catch (Exception)
                {
                }
            }
            return addAccountShareTargetResult;
        }

        /// <summary>
        /// Plural form of AddAccountShareTarget taking a ShareAccountList; it is the same payload
        /// type that UpdateAccountShareList takes.
        /// </summary>
        public WebApiResult AddAccountShareTargets(String strToken, ShareAccountList shareSettingDatas, out GlobalData globalData)
        {
            WebApiResult addAccountShareTargetsResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (addAccountShareTargetsResult.Success == false &&
          (!(addAccountShareTargetsResult.RetCode != 0 &&
                addAccountShareTargetsResult.RetCode != 2 &&
                addAccountShareTargetsResult.RetCode != 3 &&
                addAccountShareTargetsResult.RetCode != 14) ||
                addAccountShareTargetsResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    addAccountShareTargetsResult = g_NormalUserSettingService.AddAccountShareTargets(strToken, shareSettingDatas, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return addAccountShareTargetsResult;
        }

        /// <summary>
        /// Reads one system property with a single attempt and no loop, so it fails fast.
        /// </summary>
        public WebApiResult GetProperty(String strToken, SystemProperty systemProperty, out GlobalData globalData)
        {
            WebApiResult getPropertyResult = new WebApiResult();
            globalData = new GlobalData();
            try
            {
                getPropertyResult = g_NormalUserSettingService.GetProperty(strToken, systemProperty, out globalData);
            }
            catch (Exception)
            {
            }
            return getPropertyResult;
        }

        /// <summary>
        /// Lists share targets for a share item named by strShareitem, filled into
        /// GetShareSettingData.
        /// </summary>
        public WebApiResult GetAccountShareTargets(String strToken, String strShareitem, out GetShareSettingData getShareSettingData)
        {
            WebApiResult getAccountShareTargetsResult = new WebApiResult();
            getShareSettingData = new GetShareSettingData();
            int iRetryCnt = 0;
            while (getAccountShareTargetsResult.Success == false &&
          (!(getAccountShareTargetsResult.RetCode != 0 &&
                getAccountShareTargetsResult.RetCode != 2 &&
                getAccountShareTargetsResult.RetCode != 3 &&
                getAccountShareTargetsResult.RetCode != 14) ||
                getAccountShareTargetsResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getAccountShareTargetsResult = g_NormalUserSettingService.GetAccountShareTargets(strToken, strShareitem, out getShareSettingData);
                }
                catch (Exception)
                {
                }
            }
            return getAccountShareTargetsResult;
        }

        /// <summary>
        /// Reads the name-order setting whose method name is used as spelled; the value is inside
        /// GlobalData.
        /// </summary>
        public WebApiResult GetAsignSurnameOrderSetting(String strToken, out GlobalData globalData)
        {
            WebApiResult getAsignSurnameOrderSettingResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (getAsignSurnameOrderSettingResult.Success == false &&
          (!(getAsignSurnameOrderSettingResult.RetCode != 0 &&
                getAsignSurnameOrderSettingResult.RetCode != 2 &&
                getAsignSurnameOrderSettingResult.RetCode != 3 &&
                getAsignSurnameOrderSettingResult.RetCode != 14) ||
                getAsignSurnameOrderSettingResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getAsignSurnameOrderSettingResult = g_NormalUserSettingService.GetAsignSurnameOrderSetting(strToken, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return getAsignSurnameOrderSettingResult;
        }

        /// <summary>
        /// Reads the auto-share setting, with the NonRetry limit.
        /// </summary>
        public WebApiResult GetAutoShareSetting(String strToken, out GlobalData globalData)
        {
            WebApiResult getAutoShareSettingResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (getAutoShareSettingResult.Success == false &&
          (!(getAutoShareSettingResult.RetCode != 0 &&
                getAutoShareSettingResult.RetCode != 2 &&
                getAutoShareSettingResult.RetCode != 3 &&
                getAutoShareSettingResult.RetCode != 14) ||
                getAutoShareSettingResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getAutoShareSettingResult = g_NormalUserSettingService.GetAutoShareSetting(strToken, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return getAutoShareSettingResult;
        }
        /// <summary>
        /// Sync update check, retried against RetryCnt, although it sits among the settings
        /// methods.
        /// </summary>
        public WebApiResult UpdateCheck(String strToken, ContactUpdateCheck ContactUpdateCheckData, out ContactUpdateCheckResult aContactUpdateCheckResult)
        {
            WebApiResult updateCheckResult = new WebApiResult();
            aContactUpdateCheckResult = new ContactUpdateCheckResult();
            int iRetryCnt = 0;
            while (updateCheckResult.Success == false &&
          (!(updateCheckResult.RetCode != 0 &&
                updateCheckResult.RetCode != 2 &&
                updateCheckResult.RetCode != 3 &&
                updateCheckResult.RetCode != 14) ||
                updateCheckResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.RetryCnt)
                    {
                        break;
                    }

                    iRetryCnt++;
                    updateCheckResult = g_SyncService.UpdateCheck(strToken, ContactUpdateCheckData,out aContactUpdateCheckResult);
                }
                catch (Exception)
                {
                }
            }
            return updateCheckResult;
        }

        /// <summary>
        /// First of the system calls, which take no token and make one attempt: a failure or
        /// exception is returned with no retry.
        /// </summary>
        public WebApiResult GetVersionInfo(out GetVersionInfo getVersionInfo)
        {
            WebApiResult getVersionInfoResult = new WebApiResult();
            getVersionInfo = new GetVersionInfo();
            try
            {
                getVersionInfoResult = g_SytemService.GetVersionInfo(out getVersionInfo);
            }
            catch (Exception)
            {
            }
            return getVersionInfoResult;
        }

        /// <summary>
        /// Sends initialisation data once. The local result variable shares a name with the
        /// InitialResult type, so inside this method that name refers to the variable.
        /// </summary>
        public WebApiResult Initial(SystemInitialVo systemInitialVo, out InitialResult initialResult)
        {
            WebApiResult InitialResult = new WebApiResult();
            initialResult = new InitialResult();
            try
            {
                InitialResult = g_SytemService.Initial(systemInitialVo, out initialResult);
            }
            catch (Exception)
            {
            }
            return InitialResult;
        }

        /// <summary>
        /// One-shot re-initialisation, shaped like Initial but with its own Vo and result types.
        /// </summary>
        public WebApiResult ReInitial(SystemReInitialVo systemReInitialVo, out ReInitialResult ReinitialResult)
        {
            WebApiResult reInitialResult = new WebApiResult();
            ReinitialResult = new ReInitialResult();
            try
            {
                reInitialResult = g_SytemService.ReInitial(systemReInitialVo, out ReinitialResult);
            }
            catch (Exception)
            {
            }
            return reInitialResult;
        }

        /// <summary>
        /// Liveness probe with a single attempt, so a slow or failed answer is reported immediately
        /// rather than retried.
        /// </summary>
        public WebApiResult IsAlive(out CheckResult isAliveResult)
        {
            WebApiResult isAliveResults = new WebApiResult();
            isAliveResult = new CheckResult();
            try
            {
                isAliveResults = g_SytemService.IsAlive(out isAliveResult);
            }
            catch (Exception)
            {
            }
            return isAliveResults;
        }

        /// <summary>
        /// Reports whether the server is activated via CheckResult, with a single attempt.
        /// </summary>
        public WebApiResult IsServerActived(out CheckResult checkResult)
        {
            WebApiResult isServerActivedResult = new WebApiResult();
            checkResult = new CheckResult();
            try
            {
                isServerActivedResult = g_SytemService.IsServerActived(out checkResult);
            }
            catch (Exception)
            {
            }
            return isServerActivedResult;
        }

        /// <summary>
        /// Asks whether re-activation is needed; it reuses a local variable named for the
        /// activation check.
        /// </summary>
        public WebApiResult IsServerNeedReActived(out CheckResult checkResult)
        {
            WebApiResult isServerActivedResult = new WebApiResult();
            checkResult = new CheckResult();
            try
            {
                isServerActivedResult = g_SytemService.IsServerNeedReActived(out checkResult);
            }
            catch (Exception)
            {
            }
            return isServerActivedResult;
        }

        /// <summary>
        /// Service status, with one attempt and exceptions swallowed.
        /// </summary>
        public WebApiResult CheckServiceStatus(out CheckServiceStatusResult checkServiceStatusResult)
        {
            WebApiResult checkServiceStatusResults = new WebApiResult();
            checkServiceStatusResult = new CheckServiceStatusResult();
            try
            {
                checkServiceStatusResults = g_SytemService.CheckServiceStatus(out checkServiceStatusResult);
            }
            catch (Exception)
            {
            }
            return checkServiceStatusResults;
        }

        /// <summary>
        /// One-shot lookup of a DNS name string held in GlobalData; the local result variable
        /// reuses another method's name.
        /// </summary>
        public WebApiResult GetASUSDDNSName(out GlobalData globalData)
        {
            WebApiResult checkServiceStatusResults = new WebApiResult();
            globalData = new GlobalData();
            try
            {
                checkServiceStatusResults = g_SytemService.GetASUSDDNSName(out globalData);
            }
            catch (Exception)
            {
            }
            return checkServiceStatusResults;
        }

        /// <summary>
        /// Database build time, with a single attempt; its value is the kind of input IsNeedRestore
        /// takes.
        /// </summary>
        public WebApiResult GetDBBuildTime(out GlobalData globalData)
        {
            WebApiResult getDBBuildTimeResult = new WebApiResult();
            globalData = new GlobalData();
            try
            {
                getDBBuildTimeResult = g_SytemService.GetDBBuildTime(out globalData);
            }
            catch (Exception)
            {
            }
            return getDBBuildTimeResult;
        }

        /// <summary>
        /// Registration status in GlobalData, with one attempt.
        /// </summary>
        public WebApiResult GetRegisterStatus(out GlobalData globalData)
        {
            WebApiResult getRegisterStatusResult = new WebApiResult();
            globalData = new GlobalData();
            try
            {
                getRegisterStatusResult = g_SytemService.GetRegisterStatus(out globalData);
            }
            catch (Exception)
            {
            }
            return getRegisterStatusResult;
        }

        /// <summary>
        /// Licence via the system service, with no token. SubscribeGetLicense below fetches the
        /// same result type through the subscribe service with a token.
        /// </summary>
        public WebApiResult GetLicense(out GetLicenseResult globalData)
        {
            WebApiResult GetLicenseResult = new WebApiResult();
            globalData = new GetLicenseResult();
            try
            {
                GetLicenseResult = g_SytemService.GetLicense(out globalData);
            }
            catch (Exception)
            {
            }
            return GetLicenseResult;
        }

        /// <summary>
        /// Multi-company frame flag, with a single attempt.
        /// </summary>
        public WebApiResult GetIsMultiCompanyFrame(out GlobalData globalData)
        {
            WebApiResult getIsMultiCompanyFrameResult = new WebApiResult();
            globalData = new GlobalData();
            try
            {
                getIsMultiCompanyFrameResult = g_SytemService.GetIsMultiCompanyFrame(out globalData);
            }
            catch (Exception)
            {
            }
            return getIsMultiCompanyFrameResult;
        }

        /// <summary>
        /// One-shot health check returning GlobalData.
        /// </summary>
        public WebApiResult IsFine(out GlobalData globalData)
        {
            WebApiResult IsFineResult = new WebApiResult();
            globalData = new GlobalData();
            try
            {
                IsFineResult = g_SytemService.IsFine(out globalData);
            }
            catch (Exception)
            {
            }
            return IsFineResult;
        }

        /// <summary>
        /// First of the admin settings calls, back on the NonRetry budget. It reads the share rule.
        /// </summary>
        public WebApiResult GetShareRule(String strToken, out GlobalData globalData)
        {
            WebApiResult getShareRuleResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (getShareRuleResult.Success == false &&
          (!(getShareRuleResult.RetCode != 0 &&
                getShareRuleResult.RetCode != 2 &&
                getShareRuleResult.RetCode != 3 &&
                getShareRuleResult.RetCode != 14) ||
                getShareRuleResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getShareRuleResult = g_AdminUserSettingsService.GetShareRule(strToken, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return getShareRuleResult;
        }

        /// <summary>
        /// Allowed-IP entry for strGuid, retried on codes 0, 2, 3, 14 or 501.
        /// </summary>
        public WebApiResult GetIpAllowedInfo(String strToken, String strGuid, out GlobalData globalData)
        {
            WebApiResult getIpAllowedInfoResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (getIpAllowedInfoResult.Success == false &&
          (!(getIpAllowedInfoResult.RetCode != 0 &&
                getIpAllowedInfoResult.RetCode != 2 &&
                getIpAllowedInfoResult.RetCode != 3 &&
                getIpAllowedInfoResult.RetCode != 14) ||
                getIpAllowedInfoResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getIpAllowedInfoResult = g_AdminUserSettingsService.GetIpAllowedInfo(strToken, strGuid, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return getIpAllowedInfoResult;
        }

        /// <summary>
        /// All allowed-IP entries, returned in GlobalData.
        /// </summary>
        public WebApiResult GetIpAllowedInfos(String strToken, out GlobalData globalData)
        {
            WebApiResult getIpAllowedInfosResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (getIpAllowedInfosResult.Success == false &&
          (!(getIpAllowedInfosResult.RetCode != 0 &&
                getIpAllowedInfosResult.RetCode != 2 &&
                getIpAllowedInfosResult.RetCode != 3 &&
                getIpAllowedInfosResult.RetCode != 14) ||
                getIpAllowedInfosResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getIpAllowedInfosResult = g_AdminUserSettingsService.GetIpAllowedInfos(strToken, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return getIpAllowedInfosResult;
        }

        /// <summary>
        /// Creates an allowed-IP entry from CreateIpAllowedInfoVo; a retry resends the same entry.
        /// </summary>
        public WebApiResult CreateIpAllowedInfo(String strToken, CreateIpAllowedInfoVo aCreateIpAllowedInfoVo, out GlobalData globalData)
        {
            WebApiResult createIpAllowedInfoResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (createIpAllowedInfoResult.Success == false &&
          (!(createIpAllowedInfoResult.RetCode != 0 &&
                createIpAllowedInfoResult.RetCode != 2 &&
                createIpAllowedInfoResult.RetCode != 3 &&
                createIpAllowedInfoResult.RetCode != 14) ||
                createIpAllowedInfoResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    createIpAllowedInfoResult = g_AdminUserSettingsService.CreateIpAllowedInfo(strToken, aCreateIpAllowedInfoVo,out globalData);
                }
                catch (Exception)
                {
                }
            }
            return createIpAllowedInfoResult;
        }

        /// <summary>
        /// Updates an entry using the same CreateIpAllowedInfoVo type as creation, so the Vo itself
        /// must identify the entry to change.
        /// </summary>
        public WebApiResult UpdateIpAllowedInfo(String strToken, CreateIpAllowedInfoVo aCreateIpAllowedInfoVo, out GlobalData globalData)
        {
            WebApiResult updateIpAllowedInfoResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (updateIpAllowedInfoResult.Success == false &&
          (!(updateIpAllowedInfoResult.RetCode != 0 &&
                updateIpAllowedInfoResult.RetCode != 2 &&
                updateIpAllowedInfoResult.RetCode != 3 &&
                updateIpAllowedInfoResult.RetCode != 14) ||
                updateIpAllowedInfoResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    updateIpAllowedInfoResult = g_AdminUserSettingsService.UpdateIpAllowedInfo(strToken, aCreateIpAllowedInfoVo, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return updateIpAllowedInfoResult;
        }

        /// <summary>
        /// Deletes an allowed-IP entry by strGuid.
        /// </summary>
        public WebApiResult DeleteIpAllowedInfo(String strToken, String strGuid, out GlobalData globalData)
        {
            WebApiResult deleteIpAllowedInfoResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (deleteIpAllowedInfoResult.Success == false &&
          (!(deleteIpAllowedInfoResult.RetCode != 0 && 
                deleteIpAllowedInfoResult.RetCode != 2 && 
                deleteIpAllowedInfoResult.RetCode != 3 && 
                deleteIpAllowedInfoResult.RetCode != 14) ||
                deleteIpAllowedInfoResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    deleteIpAllowedInfoResult = g_AdminUserSettingsService.DeleteIpAllowedInfo(strToken, strGuid,out globalData);
                }
                catch (Exception)
                {
                }
            }
            return deleteIpAllowedInfoResult;
        }

        /// <summary>
        /// Reads whether IP constraint is on.
        /// </summary>
        public WebApiResult GetIpNeedToConstraint(String strToken, out GlobalData globalData)
        {
            WebApiResult getIpNeedToConstraintResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (getIpNeedToConstraintResult.Success == false &&
          (!(getIpNeedToConstraintResult.RetCode != 0 &&
                getIpNeedToConstraintResult.RetCode != 2 &&
                getIpNeedToConstraintResult.RetCode != 3 &&
                getIpNeedToConstraintResult.RetCode != 14) ||
                getIpNeedToConstraintResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getIpNeedToConstraintResult = g_AdminUserSettingsService.GetIpNeedToConstraint(strToken, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return getIpNeedToConstraintResult;
        }

        /// <summary>
        /// Sets the IP constraint flag. The bool is resent unchanged on retry, so repeating it
        /// leaves the same value.
        /// </summary>
        public WebApiResult UpdateIpNeedToConstraint(String strToken, bool ipNeedToConstraint, out GlobalData globalData)
        {
            WebApiResult updateIpNeedToConstraintResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (updateIpNeedToConstraintResult.Success == false &&
          (!(updateIpNeedToConstraintResult.RetCode != 0 &&
                updateIpNeedToConstraintResult.RetCode != 2 &&
                updateIpNeedToConstraintResult.RetCode != 3 &&
                updateIpNeedToConstraintResult.RetCode != 14) ||
                updateIpNeedToConstraintResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    updateIpNeedToConstraintResult = g_AdminUserSettingsService.UpdateIpNeedToConstraint(strToken, ipNeedToConstraint, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return updateIpNeedToConstraintResult;
        }

        /// <summary>
        /// Normal-user settings again: all settings at once into GetAllUserSettingsData.
        /// </summary>
        public WebApiResult GetAllUserSettings(String strToken, out GetAllUserSettingsData getAllUserSettingsData)
        {
            WebApiResult getAllUserSettingsResult = new WebApiResult();
            getAllUserSettingsData = new GetAllUserSettingsData();
            int iRetryCnt = 0;
            while (getAllUserSettingsResult.Success == false &&
          (!(getAllUserSettingsResult.RetCode != 0 &&
                getAllUserSettingsResult.RetCode != 2 &&
                getAllUserSettingsResult.RetCode != 3 &&
                getAllUserSettingsResult.RetCode != 14) ||
                getAllUserSettingsResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getAllUserSettingsResult = g_NormalUserSettingService.GetAllUserSettings(strToken, out getAllUserSettingsData);
                }
                catch (Exception)
                {
                }
            }
            return getAllUserSettingsResult;
        }

        /// <summary>
        /// Reads the current map engine setting into GlobalData.
        /// </summary>
        public WebApiResult GetMapEngineSetting(String strToken, out GlobalData globalData)
        {
            WebApiResult getMapEngineSettingResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (getMapEngineSettingResult.Success == false &&
          (!(getMapEngineSettingResult.RetCode != 0 &&
                getMapEngineSettingResult.RetCode != 2 &&
                getMapEngineSettingResult.RetCode != 3 &&
                getMapEngineSettingResult.RetCode != 14) ||
                getMapEngineSettingResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getMapEngineSettingResult = g_NormalUserSettingService.GetMapEngineSetting(strToken,out globalData);
                }
                catch (Exception)
                {
                }
            }
            return getMapEngineSettingResult;
        }

        /// <summary>
        /// Lists supported map engines into MapEnginesData.
        /// </summary>
        public WebApiResult GetSupportMapEngines(String strToken, out MapEnginesData mapEnginesData)
        {
            WebApiResult getSupportMapEnginesResult = new WebApiResult();
            mapEnginesData = new MapEnginesData();
            int iRetryCnt = 0;
            while (getSupportMapEnginesResult.Success == false &&
          (!(getSupportMapEnginesResult.RetCode != 0 &&
                getSupportMapEnginesResult.RetCode != 2 &&
                getSupportMapEnginesResult.RetCode != 3 &&
                getSupportMapEnginesResult.RetCode != 14) ||
                getSupportMapEnginesResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getSupportMapEnginesResult = g_NormalUserSettingService.GetSupportMapEngines(strToken, out mapEnginesData);
                }
                catch (Exception)
                {
                }
            }
            return getSupportMapEnginesResult;
        }

        /// <summary>
        /// Reads the western name order setting.
        /// </summary>
        public WebApiResult GetWesternSurnameOrderSetting(String strToken, out GlobalData globalData)
        {
            WebApiResult getWesternSurnameOrderSettingResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (getWesternSurnameOrderSettingResult.Success == false &&
          (!(getWesternSurnameOrderSettingResult.RetCode != 0 &&
                getWesternSurnameOrderSettingResult.RetCode != 2 &&
                getWesternSurnameOrderSettingResult.RetCode != 3 &&
                getWesternSurnameOrderSettingResult.RetCode != 14) ||
                getWesternSurnameOrderSettingResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getWesternSurnameOrderSettingResult = g_NormalUserSettingService.GetWesternSurnameOrderSetting(strToken, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return getWesternSurnameOrderSettingResult;
        }

        /// <summary>
        /// Removes one share target; the counterpart of AddAccountShareTarget, taking the same
        /// ShareSettingData type.
        /// </summary>
        public WebApiResult RemoveAccountShareTarget(String strToken, ShareSettingData shareSettingData, out GlobalData globalData)
        {
            WebApiResult removeAccountShareTargetResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (removeAccountShareTargetResult.Success == false &&
          (!(removeAccountShareTargetResult.RetCode != 0 &&
                removeAccountShareTargetResult.RetCode != 2 &&
                removeAccountShareTargetResult.RetCode != 3 &&
                removeAccountShareTargetResult.RetCode != 14) ||
                removeAccountShareTargetResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    removeAccountShareTargetResult = g_NormalUserSettingService.RemoveAccountShareTarget(strToken, shareSettingData, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return removeAccountShareTargetResult;
        }

        /// <summary>
        /// Sets the Asian name order from a free-text string, passed through without checking.
        /// </summary>
        public WebApiResult SetAsianSurnameOrderSetting(String strToken, String strNameOrder, out GlobalData globalData)
        {
            WebApiResult setAsianSurnameOrderSettingResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (setAsianSurnameOrderSettingResult.Success == false &&
          (!(setAsianSurnameOrderSettingResult.RetCode != 0 &&
                setAsianSurnameOrderSettingResult.RetCode != 2 &&
                setAsianSurnameOrderSettingResult.RetCode != 3 &&
                setAsianSurnameOrderSettingResult.RetCode != 14) ||
                setAsianSurnameOrderSettingResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    setAsianSurnameOrderSettingResult = g_NormalUserSettingService.SetAsianSurnameOrderSetting(strToken, strNameOrder, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return setAsianSurnameOrderSettingResult;
        }
        /// <summary>
        /// Sets auto-share from a string flag rather than a bool; the text reaches the service as
        /// given.
        /// </summary>
        public WebApiResult SetAutoShareSetting(String strToken, String strEnable, out GlobalData globalData)
        {
            WebApiResult setAutoShareSettingResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (setAutoShareSettingResult.Success == false &&
          (!(setAutoShareSettingResult.RetCode != 0 &&
                setAutoShareSettingResult.RetCode != 2 &&
                setAutoShareSettingResult.RetCode != 3 &&
                setAutoShareSettingResult.RetCode != 14) ||
                setAutoShareSettingResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    setAutoShareSettingResult = g_NormalUserSettingService.SetAutoShareSetting(strToken, strEnable, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return setAutoShareSettingResult;
        }
        /// <summary>
        /// Sets the map engine by name string; compare with the GetSupportMapEngines output for
        /// valid values.
        /// </summary>
        public WebApiResult SetMapEngineSetting(String strToken, String strMapEngine, out GlobalData globalData)
        {
            WebApiResult setMapEngineSettingResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (setMapEngineSettingResult.Success == false &&
          (!(setMapEngineSettingResult.RetCode != 0 &&
                setMapEngineSettingResult.RetCode != 2 &&
                setMapEngineSettingResult.RetCode != 3 &&
                setMapEngineSettingResult.RetCode != 14) ||
                setMapEngineSettingResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    setMapEngineSettingResult = g_NormalUserSettingService.SetMapEngineSetting(strToken, strMapEngine,out globalData);
                }
                catch (Exception)
                {
                }
            }
            return setMapEngineSettingResult;
        }

        /// <summary>
        /// Sets a CRM export mode and company-assign option for the chosen CRM; all three enums
        /// pass through unchanged.
        /// </summary>
        public WebApiResult SetCRMExportMode(String strToken, SURPORTCRM supportCRM, GetCRMsettingsVo.CRMExportMode crmExportMode, GetCRMsettingsVo.CompanyAssignOption companyAssignOption, out GlobalData globalData)
        {
            WebApiResult setCRMExportModeResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (setCRMExportModeResult.Success == false &&
          (!(setCRMExportModeResult.RetCode != 0 &&
                setCRMExportModeResult.RetCode != 2 &&
                setCRMExportModeResult.RetCode != 3 &&
                setCRMExportModeResult.RetCode != 14) ||
                setCRMExportModeResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    setCRMExportModeResult = g_NormalUserSettingService.SetCRMExportMode(strToken, supportCRM, crmExportMode, companyAssignOption, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return setCRMExportModeResult;
        }

        /// <summary>
        /// Saves a CRMSettingsDto for the token's user, with the NonRetry budget.
        /// </summary>
        public WebApiResult SetCRMSettings(String strToken, CRMSettingsDto aCRMSettingsDto, out GlobalData globalData)
        {
            WebApiResult setCRMSettingsResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (setCRMSettingsResult.Success == false &&
          (!(setCRMSettingsResult.RetCode != 0 &&
                setCRMSettingsResult.RetCode != 2 &&
                setCRMSettingsResult.RetCode != 3 &&
                setCRMSettingsResult.RetCode != 14) ||
                setCRMSettingsResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    setCRMSettingsResult = g_NormalUserSettingService.SetCRMSettings(strToken, aCRMSettingsDto, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return setCRMSettingsResult;
        }

        /// <summary>
        /// Logs out of the chosen CRM; a retryable failure sends the same logout again.
        /// </summary>
        public WebApiResult LogoutCRM(String strToken, SURPORTCRM supportCRM, out GlobalData globalData)
        {
            WebApiResult logoutCRMResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (logoutCRMResult.Success == false &&
          (!(logoutCRMResult.RetCode != 0 &&
                logoutCRMResult.RetCode != 2 &&
                logoutCRMResult.RetCode != 3 &&
                logoutCRMResult.RetCode != 14) ||
                logoutCRMResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    logoutCRMResult = g_NormalUserSettingService.LogoutCRM(strToken, supportCRM, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return logoutCRMResult;
        }

        /// <summary>
        /// Replaces the share list with shareAccountList, which is the same type
        /// AddAccountShareTargets takes.
        /// </summary>
        public WebApiResult UpdateAccountShareList(String strToken, ShareAccountList shareAccountList, out GlobalData globalData)
        {
            WebApiResult updateAccountShareListResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (updateAccountShareListResult.Success == false &&
          (!(updateAccountShareListResult.RetCode != 0 &&
                updateAccountShareListResult.RetCode != 2 &&
                updateAccountShareListResult.RetCode != 3 &&
                updateAccountShareListResult.RetCode != 14) ||
                updateAccountShareListResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    updateAccountShareListResult = g_NormalUserSettingService.UpdateAccountShareList(strToken, shareAccountList, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return updateAccountShareListResult;
        }

        /// <summary>
        /// Stores a CRM token from UpdateCRMTokenVo.
        /// </summary>
        public WebApiResult UpdateCRMToken(String strToken, UpdateCRMTokenVo updateCRMTokenVo, out GlobalData globalData)
        {
            WebApiResult updateCRMTokenResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (updateCRMTokenResult.Success == false &&
          (!(updateCRMTokenResult.RetCode != 0 &&
                updateCRMTokenResult.RetCode != 2 &&
                updateCRMTokenResult.RetCode != 3 &&
                updateCRMTokenResult.RetCode != 14) ||
                updateCRMTokenResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    updateCRMTokenResult = g_NormalUserSettingService.UpdateCRMToken(strToken, updateCRMTokenVo, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return updateCRMTokenResult;
        }

        /// <summary>
        /// Reads the sorting order setting.
        /// </summary>
        public WebApiResult GetSortingOrderSetting(String strToken, out GlobalData globalData)
        {
            WebApiResult getSortingOrderSettingResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (getSortingOrderSettingResult.Success == false &&
          (!(getSortingOrderSettingResult.RetCode != 0 &&
                getSortingOrderSettingResult.RetCode != 2 &&
                getSortingOrderSettingResult.RetCode != 3 &&
                getSortingOrderSettingResult.RetCode != 14) ||
                getSortingOrderSettingResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getSortingOrderSettingResult = g_NormalUserSettingService.GetSortingOrderSetting(strToken, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return getSortingOrderSettingResult;
        }

        /// <summary>
        /// Reads CRM settings into GetCRMsettingsVo, the type whose nested enums SetCRMExportMode
        /// takes.
        /// </summary>
        public WebApiResult GetCRMSettings(String strToken, out GetCRMsettingsVo getCRMsettingsVo)
        {
            WebApiResult getCRMSettingsResult = new WebApiResult();
            getCRMsettingsVo = new GetCRMsettingsVo();
            int iRetryCnt = 0;
            while (getCRMSettingsResult.Success == false &&
          (!(getCRMSettingsResult.RetCode != 0 &&
                getCRMSettingsResult.RetCode != 2 &&
                getCRMSettingsResult.RetCode != 3 &&
                getCRMSettingsResult.RetCode != 14) ||
                getCRMSettingsResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getCRMSettingsResult = g_NormalUserSettingService.GetCRMSettings(strToken, out getCRMsettingsVo);
                }
                catch (Exception)
                {
                }
            }
            return getCRMSettingsResult;
        }

        /// <summary>
        /// Reads the global share rule, distinct from the admin GetShareRule above.
        /// </summary>
        public WebApiResult GetGlobalShareRule(String strToken, out GlobalData globalData)
        {
            WebApiResult getGlobalShareRuleResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (getGlobalShareRuleResult.Success == false &&
          (!(getGlobalShareRuleResult.RetCode != 0 &&
                getGlobalShareRuleResult.RetCode != 2 &&
                getGlobalShareRuleResult.RetCode != 3 &&
                getGlobalShareRuleResult.RetCode != 14) ||
                getGlobalShareRuleResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getGlobalShareRuleResult = g_NormalUserSettingService.GetGlobalShareRule(strToken, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return getGlobalShareRuleResult;
        }

        /// <summary>
        /// Reads the CRM system into the CRMSystem type.
        /// </summary>
        public WebApiResult GetCRMSystem(String strToken, out CRMSystem crmSystem)
        {
            WebApiResult getCRMSystemResult = new WebApiResult();
            crmSystem = new CRMSystem();
            int iRetryCnt = 0;
            while (getCRMSystemResult.Success == false &&
          (!(getCRMSystemResult.RetCode != 0 &&
                getCRMSystemResult.RetCode != 2 &&
                getCRMSystemResult.RetCode != 3 &&
                getCRMSystemResult.RetCode != 14) ||
                getCRMSystemResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getCRMSystemResult = g_NormalUserSettingService.GetCRMSystem(strToken, out crmSystem);
                }
                catch (Exception)
                {
                }
            }
            return getCRMSystemResult;
        }
        /// <summary>
        /// Reads the password change period into GlobalData.
        /// </summary>
        public WebApiResult GetChangePasswordPeriod(String strToken, out GlobalData globalData)
        {
            WebApiResult getChangePasswordPeriodResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (getChangePasswordPeriodResult.Success == false &&
          (!(getChangePasswordPeriodResult.RetCode != 0 &&
                getChangePasswordPeriodResult.RetCode != 2 &&
                getChangePasswordPeriodResult.RetCode != 3 &&
                getChangePasswordPeriodResult.RetCode != 14) ||
                getChangePasswordPeriodResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getChangePasswordPeriodResult = g_NormalUserSettingService.GetChangePasswordPeriod(strToken, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return getChangePasswordPeriodResult;
        }

        /// <summary>
        /// Reads contact-server settings.
        /// </summary>
        public WebApiResult GetContactServerSettings(String strToken, out GlobalData globalData)
        {
            WebApiResult getContactServerSettingsResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (getContactServerSettingsResult.Success == false &&
          (!(getContactServerSettingsResult.RetCode != 0 &&
                getContactServerSettingsResult.RetCode != 2 &&
                getContactServerSettingsResult.RetCode != 3 &&
                getContactServerSettingsResult.RetCode != 14) ||
                getContactServerSettingsResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getContactServerSettingsResult = g_NormalUserSettingService.GetContactServerSettings(strToken, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return getContactServerSettingsResult;
        }
        /// <summary>
        /// Logs out of the contact server, with the NonRetry budget.
        /// </summary>
        public WebApiResult LogoutContactServer(String strToken, out GlobalData globalData)
        {
            WebApiResult LogoutContactServerResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (LogoutContactServerResult.Success == false &&
          (!(LogoutContactServerResult.RetCode != 0 &&
                LogoutContactServerResult.RetCode != 2 &&
                LogoutContactServerResult.RetCode != 3 &&
                LogoutContactServerResult.RetCode != 14) ||
                LogoutContactServerResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    LogoutContactServerResult = g_NormalUserSettingService.LogoutContactServer(strToken, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return LogoutContactServerResult;
        }
        /// <summary>
        /// Reads the last contact-server export info for the user.
        /// </summary>
        public WebApiResult GetUserContactServerLastExportInfo(String strToken, out GlobalData globalData)
        {
            WebApiResult GetUserContactServerLastExportInfoResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (GetUserContactServerLastExportInfoResult.Success == false &&
          (!(GetUserContactServerLastExportInfoResult.RetCode != 0 &&
                GetUserContactServerLastExportInfoResult.RetCode != 2 &&
                GetUserContactServerLastExportInfoResult.RetCode != 3 &&
                GetUserContactServerLastExportInfoResult.RetCode != 14) ||
                GetUserContactServerLastExportInfoResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    GetUserContactServerLastExportInfoResult = g_NormalUserSettingService.GetUserContactServerLastExportInfo(strToken, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return GetUserContactServerLastExportInfoResult;
        }

        /// <summary>
        /// Sets the contact-server export mode; the same enum type is used by
        /// SetQContactzExportMode.
        /// </summary>
        public WebApiResult SetContactServerExportMode(String strToken, CONTACTSERVEREXPORTMODE contactServerExportMode, out GlobalData globalData)
        {
            WebApiResult SetContactServerExportModetResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (SetContactServerExportModetResult.Success == false &&
          (!(SetContactServerExportModetResult.RetCode != 0 &&
                SetContactServerExportModetResult.RetCode != 2 &&
                SetContactServerExportModetResult.RetCode != 3 &&
                SetContactServerExportModetResult.RetCode != 14) ||
                SetContactServerExportModetResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    SetContactServerExportModetResult = g_NormalUserSettingService.SetContactServerExportMode(strToken, contactServerExportMode, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return SetContactServerExportModetResult;
        }
        /// <summary>
        /// Saves contact-server settings from SetContactServerSettingsObj.
        /// </summary>
        public WebApiResult SetContactServerSettings(String strToken, SetContactServerSettingsObj aSetContactServerSettingsObj, out GlobalData globalData)
        {
            WebApiResult SetContactServerSettingsResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (SetContactServerSettingsResult.Success == false &&
          (!(SetContactServerSettingsResult.RetCode != 0 &&
                SetContactServerSettingsResult.RetCode != 2 &&
                SetContactServerSettingsResult.RetCode != 3 &&
                SetContactServerSettingsResult.RetCode != 14) ||
                SetContactServerSettingsResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    SetContactServerSettingsResult = g_NormalUserSettingService.SetContactServerSettings(strToken, aSetContactServerSettingsObj,out globalData);
                }
                catch (Exception)
                {
                }
            }
            return SetContactServerSettingsResult;
        }
        /// <summary>
        /// Stores a contact-server access token, with the object type's name used as it stands.
        /// </summary>
        public WebApiResult UpdateContactServerAccessToken(String strToken, updateContactServerAccessTokenObj aupdateContactServerAccessTokenObj, out GlobalData globalData)
        {
            WebApiResult updateContactServerAccessTokenResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (updateContactServerAccessTokenResult.Success == false &&
          (!(updateContactServerAccessTokenResult.RetCode != 0 &&
                updateContactServerAccessTokenResult.RetCode != 2 &&
                updateContactServerAccessTokenResult.RetCode != 3 &&
                updateContactServerAccessTokenResult.RetCode != 14) ||
                updateContactServerAccessTokenResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    updateContactServerAccessTokenResult = g_NormalUserSettingService.UpdateContactServerAccessToken(strToken, aupdateContactServerAccessTokenObj, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return updateContactServerAccessTokenResult;
        }

        /// <summary>
        /// Reads the contact-server system into GlobalData.
        /// </summary>
        public WebApiResult GetContactServerSystem(String strToken, out GlobalData globalData)
        {
            WebApiResult getContactServerSystemResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (getContactServerSystemResult.Success == false &&
          (!(getContactServerSystemResult.RetCode != 0 &&
                getContactServerSystemResult.RetCode != 2 &&
                getContactServerSystemResult.RetCode != 3 &&
                getContactServerSystemResult.RetCode != 14) ||
                getContactServerSystemResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getContactServerSystemResult = g_NormalUserSettingService.GetContactServerSystem(strToken, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return getContactServerSystemResult;
        }

        /// <summary>
        /// Sets the western name order from a string, mirroring SetAsianSurnameOrderSetting.
        /// </summary>
        public WebApiResult SetWesternSurnameOrderSetting(String strToken, String strNameOrder, out GlobalData globalData)
        {
            WebApiResult setWesternSurnameOrderSettingResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (setWesternSurnameOrderSettingResult.Success == false &&
          (!(setWesternSurnameOrderSettingResult.RetCode != 0 &&
                setWesternSurnameOrderSettingResult.RetCode != 2 &&
                setWesternSurnameOrderSettingResult.RetCode != 3 &&
                setWesternSurnameOrderSettingResult.RetCode != 14) ||
                setWesternSurnameOrderSettingResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    setWesternSurnameOrderSettingResult = g_NormalUserSettingService.SetWesternSurnameOrderSetting(strToken, strNameOrder, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return setWesternSurnameOrderSettingResult;
        }

        /// <summary>
        /// Stores an identification result setting given as text; the method's name is used as it
        /// stands.
        /// </summary>
        public WebApiResult Setidentificationresultsetting(String strToken, String stridentificationResult, out GlobalData globalData)
        {
            WebApiResult SetidentificationresultsettingResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (SetidentificationresultsettingResult.Success == false &&
          (!(SetidentificationresultsettingResult.RetCode != 0 &&
                SetidentificationresultsettingResult.RetCode != 2 &&
                SetidentificationresultsettingResult.RetCode != 3 &&
                SetidentificationresultsettingResult.RetCode != 14) ||
                SetidentificationresultsettingResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    SetidentificationresultsettingResult = g_NormalUserSettingService.Setidentificationresultsetting(strToken, stridentificationResult, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return SetidentificationresultsettingResult;
        }
        /// <summary>
        /// Reads back the identification result setting written by the method above.
        /// </summary>
        public WebApiResult Getidentificationresultsetting(String strToken, out GlobalData globalData)
        {
            WebApiResult GetidentificationresultsettingResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (GetidentificationresultsettingResult.Success == false &&
          (!(GetidentificationresultsettingResult.RetCode != 0 &&
                GetidentificationresultsettingResult.RetCode != 2 &&
                GetidentificationresultsettingResult.RetCode != 3 &&
                GetidentificationresultsettingResult.RetCode != 14) ||
                GetidentificationresultsettingResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    GetidentificationresultsettingResult = g_NormalUserSettingService.Getidentificationresultsetting(strToken, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return GetidentificationresultsettingResult;
        }
        /// <summary>
        /// Custom fields for one category enum, filled into CustomFields.
        /// </summary>
        public WebApiResult GetAllCustomFieldsbyCategory(String strToken, CUSTOMFIELDCATEGORY customFieldCategory, out CustomFields customFields)
        {
            WebApiResult getAllCustomFieldsbyCategoryResult = new WebApiResult();
            customFields = new CustomFields();
            int iRetryCnt = 0;
            while (getAllCustomFieldsbyCategoryResult.Success == false &&
          (!(getAllCustomFieldsbyCategoryResult.RetCode != 0 &&
                getAllCustomFieldsbyCategoryResult.RetCode != 2 &&
                getAllCustomFieldsbyCategoryResult.RetCode != 3 &&
                getAllCustomFieldsbyCategoryResult.RetCode != 14) ||
                getAllCustomFieldsbyCategoryResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getAllCustomFieldsbyCategoryResult = g_NormalUserSettingService.GetAllCustomFieldsbyCategory(strToken, customFieldCategory, out customFields);
                }
                catch (Exception)
                {
                }
            }
            return getAllCustomFieldsbyCategoryResult;
        }

        /// <summary>
        /// Sets the sorting order from the SORTINGORDER enum; GetSortingOrderSetting reads it back.
        /// </summary>
        public WebApiResult SetSortingOrderSetting(String strToken, SORTINGORDER sortingOrder, out GlobalData globalData)
        {
            WebApiResult SetSortingOrderSettingResult = new WebApiResult();
            globalData = new GlobalData();
            int iRetryCnt = 0;
            while (SetSortingOrderSettingResult.Success == false &&
          (!(SetSortingOrderSettingResult.RetCode != 0 &&
                SetSortingOrderSettingResult.RetCode != 2 &&
                SetSortingOrderSettingResult.RetCode != 3 &&
                SetSortingOrderSettingResult.RetCode != 14) ||
                SetSortingOrderSettingResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    SetSortingOrderSettingResult = g_NormalUserSettingService.SetSortingOrderSetting(strToken, sortingOrder, out globalData);
                }
                catch (Exception)
                {
                }
            }
            return SetSortingOrderSettingResult;
        }
        /// <summary>
        /// Recent CRM accounts. The out list starts as null, so callers must null-check it when no
        /// attempt assigned a list.
        /// </summary>
        public WebApiResult GetSalesforceRecentAccounts(String strToken, out List<SalesforceAccountData> data)
        {
            WebApiResult GetSalesforceRecentAccountsResult = new WebApiResult();
            // Null rather than an empty list: a caller cannot tell "no attempt wrote it" from "the
            // service wrote null".
            data = null;
            int iRetryCnt = 0;
            while (GetSalesforceRecentAccountsResult.Success == false &&
          (!(GetSalesforceRecentAccountsResult.RetCode != 0 &&
                GetSalesforceRecentAccountsResult.RetCode != 2 &&
                GetSalesforceRecentAccountsResult.RetCode != 3 &&
                GetSalesforceRecentAccountsResult.RetCode != 14) ||
                GetSalesforceRecentAccountsResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    GetSalesforceRecentAccountsResult = g_NormalUserSettingService.GetSalesforceRecentAccounts(strToken, out data);
                }
                catch (Exception)
                {
                }
            }
            return GetSalesforceRecentAccountsResult;
        }
        /// <summary>
        /// Keyword search over CRM accounts. The key passes through unchanged, and data starts as
        /// null exactly as in the recent-accounts call.
        /// </summary>
        public WebApiResult SearchSalesforceAccounts(String strToken, string key, out List<SalesforceAccountData> data)
        {
            WebApiResult SearchSalesforceAccountsResult = new WebApiResult();
            data = null;
            int iRetryCnt = 0;
            while (SearchSalesforceAccountsResult.Success == false &&
          (!(SearchSalesforceAccountsResult.RetCode != 0 &&
                SearchSalesforceAccountsResult.RetCode != 2 &&
                SearchSalesforceAccountsResult.RetCode != 3 &&
                SearchSalesforceAccountsResult.RetCode != 14) ||
                SearchSalesforceAccountsResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    SearchSalesforceAccountsResult = g_NormalUserSettingService.SearchSalesforceAccounts(strToken, key, out data);
                }
                catch (Exception)
                {
                }
            }
            return SearchSalesforceAccountsResult;
        }
        /// <summary>
        /// Exchanges an authorisation code for an OAuth token. oAuthToken starts as null and holds
        /// whatever the last attempt assigned.
        /// </summary>
        public WebApiResult GetSalesforceOAuthToken(String strToken, string code, out SalesforceOAuthToken oAuthToken)
        {
            WebApiResult GetSalesforceOAuthTokenResult = new WebApiResult();
            oAuthToken = null;
            int iRetryCnt = 0;
            while (GetSalesforceOAuthTokenResult.Success == false &&
          (!(GetSalesforceOAuthTokenResult.RetCode != 0 &&
                GetSalesforceOAuthTokenResult.RetCode != 2 &&
                GetSalesforceOAuthTokenResult.RetCode != 3 &&
                GetSalesforceOAuthTokenResult.RetCode != 14) ||
                GetSalesforceOAuthTokenResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    // The same code is resent on each retry; whether a code can be exchanged twice
                    // is up to the remote side.
                    GetSalesforceOAuthTokenResult = g_NormalUserSettingService.GetSalesforceOAuthToken(strToken, code, out oAuthToken);
                }
                catch (Exception)
                {
                }
            }
            return GetSalesforceOAuthTokenResult;
        }

        /// <summary>
        /// Async token exchange that, unlike User_GetOtherAccountListAsync, deconstructs each
        /// awaited tuple into its locals. The RetCode and Success of every answer therefore drive
        /// retries just as in the synchronous version.
        /// </summary>
        public async Task<(WebApiResult, SalesforceOAuthToken)> GetSalesforceOAuthTokenAsync(String strToken, string code)
        {
            WebApiResult GetSalesforceOAuthTokenResult = new WebApiResult();
            SalesforceOAuthToken oAuthToken = null;
            int iRetryCnt = 0;
            while (GetSalesforceOAuthTokenResult.Success == false &&
          (!(GetSalesforceOAuthTokenResult.RetCode != 0 &&
                GetSalesforceOAuthTokenResult.RetCode != 2 &&
                GetSalesforceOAuthTokenResult.RetCode != 3 &&
                GetSalesforceOAuthTokenResult.RetCode != 14) ||
                GetSalesforceOAuthTokenResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    // Counted before the await, so a faulted task also consumes an attempt and the
                    // loop cannot spin forever.
                    iRetryCnt++;
                    (GetSalesforceOAuthTokenResult, oAuthToken) = await g_NormalUserSettingService.GetSalesforceOAuthTokenAsync(strToken, code);
                }
                catch (Exception)
                {
                }
            }
            // Returns the last attempt's pair; the token is null if no attempt completed.
            return (GetSalesforceOAuthTokenResult, oAuthToken);
        }
        /// <summary>
        /// Keyword search over public contacts with paging and sorting, via the normal search
        /// service. Page values and sort choices pass through without checks.
        /// </summary>
        public WebApiResult SearchPublicContactbyKeywordSorted(String strToken, string strKeyWord, int iPage, int iPageSize, ContactsimpleinfoSortField acontactsimpleinfoSortField, SortDirection asortDirection, out SearchPublicContactbyKeywordSortedResult SearchPublicContactbyKeywordSortedResult)
        {
            WebApiResult searchByKeywordResult = new WebApiResult();
            SearchPublicContactbyKeywordSortedResult = new SearchPublicContactbyKeywordSortedResult();
            int iRetryCnt = 0;
            while (searchByKeywordResult.Success == false &&
          (!(searchByKeywordResult.RetCode != 0 &&
                searchByKeywordResult.RetCode != 2 &&
                searchByKeywordResult.RetCode != 3 &&
                searchByKeywordResult.RetCode != 14) ||
                searchByKeywordResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    searchByKeywordResult = g_NormalSearch.SearchPublicContactbyKeywordSorted(strToken, strKeyWord,iPage,iPageSize,acontactsimpleinfoSortField, asortDirection ,out SearchPublicContactbyKeywordSortedResult);
                }
                catch (Exception)
                {
                }
            }
            return searchByKeywordResult;
        }
        /// <summary>
        /// First of the multi-layer category calls: it lists one level of categories under
        /// parentCategoryGuid. needMarkHasChild is passed on to ask the service to flag entries
        /// with children.
        /// </summary>
        public WebApiResult GetOneLayerList(String strToken, string AccountGUID, string parentCategoryGuid, bool needMarkHasChild, out GetOneLayerListResult getOneLayerListResult)
        {
            WebApiResult GetOneLayerListResult = new WebApiResult();
            getOneLayerListResult = new GetOneLayerListResult();
            int iRetryCnt = 0;
            while (GetOneLayerListResult.Success == false &&
            (!(GetOneLayerListResult.RetCode != 0 &&
                GetOneLayerListResult.RetCode != 2 &&
                GetOneLayerListResult.RetCode != 3 &&
                GetOneLayerListResult.RetCode != 14) ||
                GetOneLayerListResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    GetOneLayerListResult = g_MultiLayerCategoryService.GetOneLayerList(strToken, AccountGUID, parentCategoryGuid, needMarkHasChild, out getOneLayerListResult);
                }
                catch (Exception)
                {
                }
            }
            return GetOneLayerListResult;
        }

        /// <summary>
        /// Adds or sets multi-layer categories; the result type is distinct from the flat
        /// AddorSetCategories.
        /// </summary>
        public WebApiResult AddOrSetCategoriesMultiLayer(String strToken, CategoriesMultiLayerVo aCategoriesMultiLayerVo, out CategoriesMultiLayerResult getCategoriesMultiLayerResult)
        {
            WebApiResult addOrSetCategoriesMultiLayerResult = new WebApiResult();
            getCategoriesMultiLayerResult = new CategoriesMultiLayerResult();
            int iRetryCnt = 0;
            while (addOrSetCategoriesMultiLayerResult.Success == false &&
            (!(addOrSetCategoriesMultiLayerResult.RetCode != 0 &&
                addOrSetCategoriesMultiLayerResult.RetCode != 2 &&
                addOrSetCategoriesMultiLayerResult.RetCode != 3 &&
                addOrSetCategoriesMultiLayerResult.RetCode != 14) ||
                addOrSetCategoriesMultiLayerResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    addOrSetCategoriesMultiLayerResult = g_MultiLayerCategoryService.AddOrSetCategoriesMultiLayer(strToken, aCategoriesMultiLayerVo, out getCategoriesMultiLayerResult);
                }
                catch (Exception)
                {
                }
            }
            return addOrSetCategoriesMultiLayerResult;
        }

        /// <summary>
        /// Multi-layer CreateCategory overload using NonRetry, told apart from the sync overload by
        /// its CreateCategoryVo parameter.
        /// </summary>
        public WebApiResult CreateCategory(String strToken, CreateCategoryVo aCreateCategoryVo,out CreateCateResult resultData)
        {
            WebApiResult createCategoryResult = new WebApiResult();
            resultData = new CreateCateResult();
            int iRetryCnt = 0;
            while (createCategoryResult.Success == false &&
            (!(createCategoryResult.RetCode != 0 &&
                createCategoryResult.RetCode != 2 &&
                createCategoryResult.RetCode != 3 &&
                createCategoryResult.RetCode != 14) ||
                createCategoryResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    createCategoryResult = g_MultiLayerCategoryService.CreateCategory(strToken, aCreateCategoryVo, out resultData);
                }
                catch (Exception)
                {
                }
            }
            return createCategoryResult;
        }

        /// <summary>
        /// Deletes a category by guid. A retry resends the delete, so a later attempt may find the
        /// category already gone.
        /// </summary>
        public WebApiResult DeleteCategory(String strToken, String categoryGuid,out GlobalData aGlobalData)
        {
            WebApiResult deleteCategoryResult = new WebApiResult();
            aGlobalData = new GlobalData();
            int iRetryCnt = 0;
            while (deleteCategoryResult.Success == false &&
            (!(deleteCategoryResult.RetCode != 0 &&
                deleteCategoryResult.RetCode != 2 &&
                deleteCategoryResult.RetCode != 3 &&
                deleteCategoryResult.RetCode != 14) ||
                deleteCategoryResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    deleteCategoryResult = g_MultiLayerCategoryService.DeleteCategory(strToken, categoryGuid,out aGlobalData);
                }
                catch (Exception)
                {
                }
            }
            return deleteCategoryResult;
        }

        /// <summary>
        /// All categories of accountGuid, returned in the same GetOneLayerListResult type as a
        /// single level.
        /// </summary>
        public WebApiResult GetAllByAccount(String strToken, string accountGuid, out GetOneLayerListResult resultData)
        {
            WebApiResult getAllByAccountResult = new WebApiResult();
            resultData = new GetOneLayerListResult();
            int iRetryCnt = 0;
            while (getAllByAccountResult.Success == false &&
            (!(getAllByAccountResult.RetCode != 0 &&
                getAllByAccountResult.RetCode != 2 &&
                getAllByAccountResult.RetCode != 3 &&
                getAllByAccountResult.RetCode != 14) ||
                getAllByAccountResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getAllByAccountResult = g_MultiLayerCategoryService.GetAllByAccount(strToken, accountGuid, out resultData);
                }
                catch (Exception)
                {
                }
            }
            return getAllByAccountResult;
        }
        /// <summary>
        /// Count of shared contacts of an account that have no category, returned in GlobalData.
        /// </summary>
        public WebApiResult GetContactNumberSharedByAccountUncategory(String strToken, string accountGuid, out GlobalData aGlobalData)
        {
            WebApiResult getContactNumberSharedByAccountUncategoryResult = new WebApiResult();
            aGlobalData = new GlobalData();
            int iRetryCnt = 0;
            while (getContactNumberSharedByAccountUncategoryResult.Success == false &&
            (!(getContactNumberSharedByAccountUncategoryResult.RetCode != 0 &&
                getContactNumberSharedByAccountUncategoryResult.RetCode != 2 &&
                getContactNumberSharedByAccountUncategoryResult.RetCode != 3 &&
                getContactNumberSharedByAccountUncategoryResult.RetCode != 14) ||
                getContactNumberSharedByAccountUncategoryResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getContactNumberSharedByAccountUncategoryResult = g_MultiLayerCategoryService.GetContactNumberSharedByAccountUncategory(strToken, accountGuid, out aGlobalData);
                }
                catch (Exception)
                {
                }
            }
            return getContactNumberSharedByAccountUncategoryResult;
        }

        /// <summary>
        /// Shared-contact counts per category, as listed in the Vo.
        /// </summary>
        public WebApiResult GetContactNumberSharedByCategories(String strToken, GetContactNumberSharedByCategoriesVo getContactNumberSharedByCategoriesVo, out GetContactNumberSharedByCategoriesResult resultData)
        {
            WebApiResult GetContactNumberSharedByCategoriesResult = new WebApiResult();
            resultData = new GetContactNumberSharedByCategoriesResult();
            int iRetryCnt = 0;
            while (GetContactNumberSharedByCategoriesResult.Success == false &&
            (!(GetContactNumberSharedByCategoriesResult.RetCode != 0 &&
                GetContactNumberSharedByCategoriesResult.RetCode != 2 &&
                GetContactNumberSharedByCategoriesResult.RetCode != 3 &&
                GetContactNumberSharedByCategoriesResult.RetCode != 14) ||
                GetContactNumberSharedByCategoriesResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    GetContactNumberSharedByCategoriesResult = g_MultiLayerCategoryService.GetContactNumberSharedByCategories(strToken, getContactNumberSharedByCategoriesVo, out resultData);
                }
                catch (Exception)
                {
                }
            }
            return GetContactNumberSharedByCategoriesResult;
        }

        /// <summary>
        /// Shared contacts without a category. The config parameter's name differs from its type,
        /// SharedContactsByAccountConfig.
        /// </summary>
        public WebApiResult GetContactsSharedByAccountUncategory(String strToken, SharedContactsByAccountConfig aContactGetByAccountData,out GetContactsSharedByAccountUncategoryResult resultData)
        {
            WebApiResult GetContactsSharedByAccountUncategoryResult = new WebApiResult();
            resultData = new GetContactsSharedByAccountUncategoryResult();
            int iRetryCnt = 0;
            while (GetContactsSharedByAccountUncategoryResult.Success == false &&
            (!(GetContactsSharedByAccountUncategoryResult.RetCode != 0 &&
                GetContactsSharedByAccountUncategoryResult.RetCode != 2 &&
                GetContactsSharedByAccountUncategoryResult.RetCode != 3 &&
                GetContactsSharedByAccountUncategoryResult.RetCode != 14) ||
                GetContactsSharedByAccountUncategoryResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    GetContactsSharedByAccountUncategoryResult = g_MultiLayerCategoryService.GetContactsSharedByAccountUncategory(strToken, aContactGetByAccountData,out resultData);
                }
                catch (Exception)
                {
                }
            }
            return GetContactsSharedByAccountUncategoryResult;
        }

        /// <summary>
        /// Shared contacts in one category, returned in GetContactsSharedByCategoryResult.
        /// </summary>
        public WebApiResult GetContactsSharedByCategory(String strToken, GetContactsSharedByCategoryVo aGetContactsSharedByCategoryVo , out GetContactsSharedByCategoryResult resultData)
        {
            WebApiResult getContactsSharedByCategoryResult = new WebApiResult();
            resultData = new GetContactsSharedByCategoryResult();
            int iRetryCnt = 0;
            while (getContactsSharedByCategoryResult.Success == false &&
            (!(getContactsSharedByCategoryResult.RetCode != 0 &&
                getContactsSharedByCategoryResult.RetCode != 2 &&
                getContactsSharedByCategoryResult.RetCode != 3 &&
                getContactsSharedByCategoryResult.RetCode != 14) ||
                getContactsSharedByCategoryResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getContactsSharedByCategoryResult = g_MultiLayerCategoryService.GetContactsSharedByCategory(strToken, aGetContactsSharedByCategoryVo , out resultData);
                }
                catch (Exception)
                {
                }
            }
            return getContactsSharedByCategoryResult;
        }

        /// <summary>
        /// Categories that are valid move targets for movedCategoryGuid under accountGuid, in the
        /// one-layer list type.
        /// </summary>
        public WebApiResult GetListForMove(String strToken, string accountGuid, string movedCategoryGuid, out GetOneLayerListResult resultData)
        {
            WebApiResult GetListForMoveResult = new WebApiResult();
            resultData = new GetOneLayerListResult();
            int iRetryCnt = 0;
            while (GetListForMoveResult.Success == false &&
            (!(GetListForMoveResult.RetCode != 0 &&
                GetListForMoveResult.RetCode != 2 &&
                GetListForMoveResult.RetCode != 3 &&
                GetListForMoveResult.RetCode != 14) ||
                GetListForMoveResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    GetListForMoveResult = g_MultiLayerCategoryService.GetListForMove(strToken, accountGuid, movedCategoryGuid,out resultData);
                }
                catch (Exception)
                {
                }
            }
            return GetListForMoveResult;
        }

        /// <summary>
        /// Lists the toggled categories for the token's user; there is no account argument.
        /// </summary>
        public WebApiResult GetToggledList(String strToken, out GetOneLayerListResult resultData)
        {
            WebApiResult getToggledListResult = new WebApiResult();
            resultData = new GetOneLayerListResult();
            int iRetryCnt = 0;
            while (getToggledListResult.Success == false &&
            (!(getToggledListResult.RetCode != 0 &&
                getToggledListResult.RetCode != 2 &&
                getToggledListResult.RetCode != 3 &&
                getToggledListResult.RetCode != 14) ||
                getToggledListResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getToggledListResult = g_MultiLayerCategoryService.GetToggledList(strToken, out resultData);
                }
                catch (Exception)
                {
                }
            }
            return getToggledListResult;
        }

        /// <summary>
        /// Moves a category under a new parent. The call takes the owner guid too, and retries
        /// resend the same move.
        /// </summary>
        public WebApiResult Categorymove(String strToken, String movedCategoryGuid, String targetParentCategoryGuid, String categoryOwnerGuid, out GlobalData resultData)
        {
            WebApiResult CategorymoveResult = new WebApiResult();
            resultData = new GlobalData();
            int iRetryCnt = 0;
            while (CategorymoveResult.Success == false &&
            (!(CategorymoveResult.RetCode != 0 &&
                CategorymoveResult.RetCode != 2 &&
                CategorymoveResult.RetCode != 3 &&
                CategorymoveResult.RetCode != 14) ||
                CategorymoveResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    CategorymoveResult = g_MultiLayerCategoryService.Categorymove(strToken, movedCategoryGuid, targetParentCategoryGuid, categoryOwnerGuid, out resultData);
                }
                catch (Exception)
                {
                }
            }
            return CategorymoveResult;
        }

        /// <summary>
        /// Reorders the toggled categories as given in the Vo.
        /// </summary>
        public WebApiResult SetOrderForToggledCategories(String strToken, SetOrderForToggledCategoriesVo setOrderForToggledCategoriesVo, out GlobalData resultData)
        {
            WebApiResult setOrderForToggledCategoriesResult = new WebApiResult();
            resultData = new GlobalData();
            int iRetryCnt = 0;
            while (setOrderForToggledCategoriesResult.Success == false &&
            (!(setOrderForToggledCategoriesResult.RetCode != 0 &&
                setOrderForToggledCategoriesResult.RetCode != 2 &&
                setOrderForToggledCategoriesResult.RetCode != 3 &&
                setOrderForToggledCategoriesResult.RetCode != 14) ||
                setOrderForToggledCategoriesResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    setOrderForToggledCategoriesResult = g_MultiLayerCategoryService.SetOrderForToggledCategories(strToken, setOrderForToggledCategoriesVo, out resultData);
                }
                catch (Exception)
                {
                }
            }
            return setOrderForToggledCategoriesResult;
        }

        /// <summary>
        /// Toggles categories; as with ToggleFavoriteContacts, a resent toggle after an applied
        /// attempt would flip the state again.
        /// </summary>
        public WebApiResult ToggleCategories(String strToken, ToggleCategoriesVo aToggleCategoriesVo, out GlobalData resultData)
        {
            WebApiResult ToggleCategoriesResult = new WebApiResult();
            resultData = new GlobalData();
            int iRetryCnt = 0;
            while (ToggleCategoriesResult.Success == false &&
            (!(ToggleCategoriesResult.RetCode != 0 &&
                ToggleCategoriesResult.RetCode != 2 &&
                ToggleCategoriesResult.RetCode != 3 &&
                ToggleCategoriesResult.RetCode != 14) ||
                ToggleCategoriesResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    ToggleCategoriesResult = g_MultiLayerCategoryService.ToggleCategories(strToken, aToggleCategoriesVo, out resultData);
                }
                catch (Exception)
                {
                }
            }
            return ToggleCategoriesResult;
        }

        /// <summary>
        /// Renames a category; the new name passes through without a check for empty or null.
        /// </summary>
        public WebApiResult UpdateCategoryName(String strToken, string categoryGuid,string categoryName, out GlobalData resultData)
        {
            WebApiResult UpdateCategoryNameResult = new WebApiResult();
            resultData = new GlobalData();
            int iRetryCnt = 0;
            while (UpdateCategoryNameResult.Success == false &&
            (!(UpdateCategoryNameResult.RetCode != 0 &&
                UpdateCategoryNameResult.RetCode != 2 &&
                UpdateCategoryNameResult.RetCode != 3 &&
                UpdateCategoryNameResult.RetCode != 14) ||
                UpdateCategoryNameResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    UpdateCategoryNameResult = g_MultiLayerCategoryService.UpdateCategoryName(strToken, categoryGuid, categoryName, out resultData);
                }
                catch (Exception)
                {
                }
            }
            return UpdateCategoryNameResult;
        }

        /// <summary>
        /// Creates a category path with layers in one call; the name is used as spelled.
        /// </summary>
        public WebApiResult CreatWithLayers(String strToken, CreateWithLayersVo aCreateWithLayersVo, out GlobalData resultData)
        {
            WebApiResult CreatWithLayersResult = new WebApiResult();
            resultData = new GlobalData();
            int iRetryCnt = 0;
            while (CreatWithLayersResult.Success == false &&
            (!(CreatWithLayersResult.RetCode != 0 &&
                CreatWithLayersResult.RetCode != 2 &&
                CreatWithLayersResult.RetCode != 3 &&
                CreatWithLayersResult.RetCode != 14) ||
                CreatWithLayersResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    CreatWithLayersResult = g_MultiLayerCategoryService.CreatWithLayers(strToken, aCreateWithLayersVo,out resultData);
                }
                catch (Exception)
                {
                }
            }
            return CreatWithLayersResult;
        }

        /// <summary>
        /// Finds a category by name within an owner and parent, filled into GetByNameResult.
        /// </summary>
        public WebApiResult GetByName(String strToken, String categoryName, String categoryOwnerGuid, String parentCategoryGuid, out GetByNameResult resultData)
        {
            WebApiResult getByNameResult = new WebApiResult();
            resultData = new GetByNameResult();
            int iRetryCnt = 0;
            while (getByNameResult.Success == false &&
            (!(getByNameResult.RetCode != 0 &&
                getByNameResult.RetCode != 2 &&
                getByNameResult.RetCode != 3 &&
                getByNameResult.RetCode != 14) ||
                getByNameResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getByNameResult = g_MultiLayerCategoryService.GetByName(strToken, categoryName, categoryOwnerGuid, parentCategoryGuid,out resultData);
                }
                catch (Exception)
                {
                }
            }
            return getByNameResult;
        }

        /// <summary>
        /// Advanced contact search via its own service, with the NonRetry budget.
        /// </summary>
        public WebApiResult SearchContact(String strToken, SearchContactVo aSearchContactVo, out SearchContactResult resultData)
        {
            WebApiResult searchContactResult = new WebApiResult();
            resultData = new SearchContactResult();
            int iRetryCnt = 0;
            while (searchContactResult.Success == false &&
            (!(searchContactResult.RetCode != 0 &&
                searchContactResult.RetCode != 2 &&
                searchContactResult.RetCode != 3 &&
                searchContactResult.RetCode != 14) ||
                searchContactResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.NonRetry)
                    {
                        break;
                    }

                    iRetryCnt++;
                    searchContactResult = g_AdvancedSearchService.SearchContact(strToken, aSearchContactVo, out resultData);
                }
                catch (Exception)
                {
                }
            }
            return searchContactResult;
        }

        /// <summary>
        /// Fetches all registry entries. This uses RetryCnt, not NonRetry, matching the sync calls.
        /// </summary>
        public WebApiResult getAllRegistry(String strToken, out getAllRegistryResult agetAllRegistryResult)
        {
            WebApiResult getAllRegistryResult = new WebApiResult();
            agetAllRegistryResult = new getAllRegistryResult();
            int iRetryCnt = 0;
            while (getAllRegistryResult.Success == false &&
            (!(getAllRegistryResult.RetCode != 0 &&
                getAllRegistryResult.RetCode != 2 &&
                getAllRegistryResult.RetCode != 3 &&
                getAllRegistryResult.RetCode != 14) ||
                getAllRegistryResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.RetryCnt)
                    {
                        break;
                    }

                    iRetryCnt++;
                    getAllRegistryResult = g_Registry.getAllRegistry(strToken, out agetAllRegistryResult);
                }
                catch (Exception)
                {
                }
            }
            return getAllRegistryResult;
        }

        /// <summary>
        /// Links an external contacts account with an auth token and language code; the link result
        /// is an out, and the RetryCnt limit applies.
        /// </summary>
        public WebApiResult SetQContactzAccount(string strToken, QContactzAuthToken info, string langCode, out QContactzAuthResult result)
        {
            WebApiResult SetQContactzAccountResult = new WebApiResult();
            result = new QContactzAuthResult();
            int iRetryCnt = 0;
            while (SetQContactzAccountResult.Success == false &&
            (!(SetQContactzAccountResult.RetCode != 0 &&
                SetQContactzAccountResult.RetCode != 2 &&
                SetQContactzAccountResult.RetCode != 3 &&
                SetQContactzAccountResult.RetCode != 14) ||
                SetQContactzAccountResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.RetryCnt)
                    {
                        break;
                    }
                    iRetryCnt++;
                    SetQContactzAccountResult = g_NormalUserSettingService.SetQContactzAccount(strToken, info, langCode, out result);
                }
                catch (Exception)
                {
                }
            }
            return SetQContactzAccountResult;
        }

        /// <summary>
        /// Asks the service to send an email security code. There is no out payload; only the
        /// result says whether it worked, and a retry may send another code.
        /// </summary>
        public WebApiResult SendQContactzEmailSecurityCode(string strToken, string account, string password)
        {
            WebApiResult SendQContactzEmailSecurityCodeResult = new WebApiResult();
            int iRetryCnt = 0;
            while (SendQContactzEmailSecurityCodeResult.Success == false &&
            (!(SendQContactzEmailSecurityCodeResult.RetCode != 0 &&
                SendQContactzEmailSecurityCodeResult.RetCode != 2 &&
                SendQContactzEmailSecurityCodeResult.RetCode != 3 &&
                SendQContactzEmailSecurityCodeResult.RetCode != 14) ||
                SendQContactzEmailSecurityCodeResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.RetryCnt)
                    {
                        break;
                    }
                    iRetryCnt++;
                    SendQContactzEmailSecurityCodeResult = g_NormalUserSettingService.SendQContactzEmailSecurityCode(strToken, account, password);
                }
                catch (Exception)
                {
                }
            }
            return SendQContactzEmailSecurityCodeResult;
        }

        /// <summary>
        /// Sets the export mode for the linked account, reusing CONTACTSERVEREXPORTMODE. No payload
        /// comes back, only the result.
        /// </summary>
        public WebApiResult SetQContactzExportMode(String strToken, CONTACTSERVEREXPORTMODE exportMode)
        {
            WebApiResult SetQContactzExportModeResult = new WebApiResult();
            int iRetryCnt = 0;
            while (SetQContactzExportModeResult.Success == false &&
            (!(SetQContactzExportModeResult.RetCode != 0 &&
                SetQContactzExportModeResult.RetCode != 2 &&
                SetQContactzExportModeResult.RetCode != 3 &&
                SetQContactzExportModeResult.RetCode != 14) ||
                SetQContactzExportModeResult.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.RetryCnt)
                    {
                        break;
                    }
                    iRetryCnt++;
                    SetQContactzExportModeResult = g_NormalUserSettingService.SetQContactzExportMode(strToken, exportMode);
                }
                catch (Exception)
                {
                }
            }
            return SetQContactzExportModeResult;
        }

        /// <summary>
        /// Licence via the subscribe service with a token, making a single attempt with no retry
        /// loop.
        /// </summary>
        public WebApiResult SubscribeGetLicense(String strToken, out GetLicenseResult globalData)
        {
            WebApiResult getLicenseResult = new WebApiResult();
            globalData = new GetLicenseResult();
            try
            {
                getLicenseResult = g_SubscribeService.GetLicense(strToken, out globalData);
            }
            catch (Exception)
            {
            }
            return getLicenseResult;
        }

        /// <summary>
        /// Returns the subscription URL as a plain string pulled out of the service's GlobalData,
        /// with a single attempt.
        /// </summary>
        public WebApiResult GetSubscriptionURL(String strToken, out String subscriptionUrl)
        {
            WebApiResult res = new WebApiResult();
            subscriptionUrl = null;
            try
            {
                // Local rather than out: the service fills it, and only its data member is passed
                // back to the caller.
                GlobalData globalData;
                res = g_SubscribeService.GetSubscriptionURL(strToken, out globalData);
                // The null-conditional keeps a null globalData from throwing, leaving
                // subscriptionUrl null in that case.
                subscriptionUrl = globalData?.data;
            }
            catch (Exception)
            {
            }
            return res;
        }

        /// <summary>
        /// Async URL fetch: the service tuple is returned as is, with no retry.
        /// </summary>
        public async Task<(WebApiResult, String)> GetSubscriptionURLAsync(String strToken)
        {
            try
            {
                return await g_SubscribeService.GetSubscriptionURLAsync(strToken);
            }
            catch (Exception)
            {
            }
            // Reached only when the await threw; the caller gets a fresh result and a null URL.
            return (new WebApiResult(), null);
        }

        /// <summary>
        /// Card reads and writes retry against GlobalSetting.RetryCnt and use a bare catch, which
        /// handles every exception just like catch (Exception). myCard starts as null.
        /// </summary>
        public WebApiResult GetMyCard(String strToken, string myCardId, out MyCard.MyCardInfo myCard)
        {
            WebApiResult ret = new WebApiResult();
            myCard = null;
            int iRetryCnt = 0;
            while (ret.Success == false &&
                    (!(ret.RetCode != 0 &&
                        ret.RetCode != 2 &&
                        ret.RetCode != 3 &&
                        ret.RetCode != 14) ||
                        ret.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.RetryCnt)
                    {
                        break;
                    }

                    iRetryCnt++;
                    // Each attempt overwrites myCard, so after a failed run it is null only if no
                    // attempt assigned it.
                    ret = g_myCardService.GetMyCard(strToken, myCardId, out myCard);
                }
                catch
                {
                }
            }

            return ret;
        }
        /// <summary>
        /// Card image as a base64 string for the image type requested. The string starts as null
        /// and is replaced by each attempt.
        /// </summary>
        public WebApiResult GetMyCardImage(String strToken, string myCardId, IMAGETYPE type, out string base64image)
        {
            WebApiResult ret = new WebApiResult();
            base64image = null;
            int iRetryCnt = 0;
            while (ret.Success == false &&
                    (!(ret.RetCode != 0 &&
                        ret.RetCode != 2 &&
                        ret.RetCode != 3 &&
                        ret.RetCode != 14) ||
                        ret.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.RetryCnt)
                    {
                        break;
                    }

                    iRetryCnt++;
                    ret = g_myCardService.GetMyCardImage(strToken, myCardId, type, out base64image);
                }
                catch
                {
                }
            }

            return ret;
        }
        /// <summary>
        /// Two card settings come back through two outs, both pre-filled with new objects so
        /// neither is null unless the service writes null.
        /// </summary>
        public WebApiResult GetMyCardSetting(String strToken, out MyCard.MyCardSetting setting1, out MyCard.MyCardSetting setting2)
        {
            WebApiResult ret = new WebApiResult();
            setting1 = new MyCard.MyCardSetting();
            setting2 = new MyCard.MyCardSetting();
            int iRetryCnt = 0;
            while (ret.Success == false &&
                    (!(ret.RetCode != 0 &&
                        ret.RetCode != 2 &&
                        ret.RetCode != 3 &&
                        ret.RetCode != 14) ||
                        ret.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.RetryCnt)
                    {
                        break;
                    }

                    iRetryCnt++;
                    // One call fills both settings together; a retry replaces both, so they always
                    // come from the same attempt.
                    ret = g_myCardService.GetMyCardSetting(strToken, out setting1, out setting2);
                }
                catch
                {
                }
            }

            return ret;
        }
        /// <summary>
        /// Writes myCard for myCardId with no out payload; retries resend the whole card object
        /// unchanged.
        /// </summary>
        public WebApiResult UpdateMyCard(String strToken, string myCardId, MyCard.MyCardInfo myCard)
        {
            WebApiResult ret = new WebApiResult();

            int iRetryCnt = 0;
            while (ret.Success == false &&
                    (!(ret.RetCode != 0 &&
                        ret.RetCode != 2 &&
                        ret.RetCode != 3 &&
                        ret.RetCode != 14) ||
                        ret.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.RetryCnt)
                    {
                        break;
                    }

                    iRetryCnt++;
                    ret = g_myCardService.UpdateMyCard(strToken, myCardId, myCard);
                }
                catch
                {
                }
            }

            return ret;
        }

        /// <summary>
        /// Switches the card on or off by a bool. Resending the same value on retry leaves the same
        /// end state.
        /// </summary>
        public WebApiResult UpdateMyCardEnableOption(String strToken, string myCardId, bool enabled)
        {
            WebApiResult ret = new WebApiResult();

            int iRetryCnt = 0;
            while (ret.Success == false &&
                    (!(ret.RetCode != 0 &&
                        ret.RetCode != 2 &&
                        ret.RetCode != 3 &&
                        ret.RetCode != 14) ||
                        ret.RetCode == 501))
            {
                try
                {
                    if (iRetryCnt > GlobalSetting.RetryCnt)
                    {
                        break;
                    }

                    iRetryCnt++;
                    ret = g_myCardService.UpdateMyCardEnableOption(strToken, myCardId, enabled);
                }
                catch
                {
                }
            }

            return ret;
        }
    }
}
