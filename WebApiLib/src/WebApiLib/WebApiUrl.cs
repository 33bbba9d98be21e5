/*
 * Relative endpoint paths kept as constants and grouped by server area. Callers append them to the
 * server base URL, as the services do with strURL plus a path, so each path starts with a slash. A
 * few end in ?name= and expect the caller to append the value, so any value with reserved
 * characters needs URL encoding first, as MyCardService does with HttpUtility.UrlEncode. Because
 * they are public const, the strings are copied into calling assemblies at compile time, and a
 * changed path reaches those assemblies only after they are rebuilt.
 */
namespace WebApiLib
{
    public static class WebApiUrl
    {
        /// <summary>
        /// Account security and device queries under /api/user/account; ChangeDisplayName in
        /// user_account shares the same prefix.
        /// </summary>
        public static class Account
        {
            public const string GetAccountSecurityInfos = "/api/user/account/get_account_security_infos";
            public const string GetRecentLoginDevicesByPlatform = "/api/user/account/get_recent_login_devices_by_platform";
        }

        public static class Contact
        {
            /// <summary>
            /// The export endpoints take a ContactListtoSalesforce body. The Salesforce one also
            /// takes a salesforceTarget query, whose values SALESFORCETARGET names.
            /// </summary>
            public const string ExportContactsToContactServer = "/api/contact/private/export_contacts_to_contact_server";
            public const string ExportContactsToSalesforce = "/api/contact/private/export_contacts_to_salesforce";
            /// <summary>
            /// Posted with a PageSendResult body: contact guids plus page and size.
            /// </summary>
            public const string GetByGuidList = "/api/contact/private/get_by_guid_list";
        }

        public static class Registry
        {
            /// <summary>
            /// Single path for reading the server registry. It is named in lower camel case, so
            /// callers write WebApiUrl.Registry.getAllRegistry.
            /// </summary>
            public const string getAllRegistry = "/api/registry/get_all_registry";
        }

        public static class Subscribe
        {
            /// <summary>
            /// Subscribe.GetLicense and System.GetLicense are different paths, and the enclosing
            /// class decides which one a caller gets.
            /// </summary>
            public const string GetLicense = "/api/subscribe/get_license";
            public const string getSubscriptionURL = "/api/subscribe/get_subscription_url";
        }

        public static class Sync
        {
            /// <summary>
            /// Both Sync paths end in a query name with an empty value, so IsNeedFullSync plus a
            /// value v gives /api/Sync/IsNeedFullSync?contactLastRecTime=v.
            /// </summary>
            public const string IsNeedFullSync = "/api/Sync/IsNeedFullSync?contactLastRecTime=";
            public const string IsNeedRestore = "/api/Sync/IsNeedRestore?dbBuildTime=";
        }

        /// <summary>
        /// Inside WebApiUrl this nested class hides the System namespace, so code added here must
        /// write global::System to reach framework types. These paths have no /api prefix.
        /// </summary>
        public static class System
        {
            public const string CheckServiceStatus = "/system/CheckServiceStatus";
            public const string GetASUSDDNSName = "/system/GetASUSDDNSName";
            public const string GetDBBuildTime = "/system/GetDBBuildTime";
            public const string GetIsMultiCompanyFrame = "/system/GetIsMultiCompanyFrame";
            public const string GetLicense = "/system/GetLicense";
            public const string GetRegisterStatus = "/system/GetRegisterStatus";
            public const string IsFine = "/system/IsFine";
        }

        /// <summary>
        /// Admin-side settings. Its GetProperty differs from normal_user_settings.GetProperty,
        /// which also carries the ?property= query start.
        /// </summary>
        public static class admin_user_settings
        {
            /// <summary>
            /// The IP allow-list paths come in create, get, update and delete forms, plus a pair
            /// for whether IP constraints apply.
            /// </summary>
            public const string CreateIpAllowedInfo = "/api/admin/setting/create_ip_allowed_info";
            public const string DeleteIpAllowedInfo = "/api/admin/setting/delete_ip_allowed_info";
            public const string GetIpAllowedInfo = "/api/admin/setting/get_ip_allowed_info";
            public const string GetIpAllowedInfos = "/api/admin/setting/get_ip_allowed_infos";
            public const string GetIpNeedToConstraint = "/api/admin/setting/get_ip_need_to_constraint";
            public const string GetProperty = "/api/admin/setting/get_property";
            public const string GetShareRule = "/api/admin/setting/get_share_rule";
            public const string SetProperty = "/api/admin/setting/set_property";
            public const string UpdateIpAllowedInfo = "/api/admin/setting/update_ip_allowed_info";
            public const string UpdateIpNeedToConstraint = "/api/admin/setting/update_ip_need_to_constraint";
        }

        /// <summary>
        /// Category paths under /api/multi_layer_category, each a plain path with no query part.
        /// </summary>
        public static class multi_layer_category
        {
            /// <summary>
            /// Not the same path as the private contact add_or_set_categories that
            /// ContactSetCategories is posted to.
            /// </summary>
            public const string AddOrSetCategoriesMultiLayer = "/api/multi_layer_category/add_or_set_categories";
            public const string Categorymove = "/api/multi_layer_category/move";
            public const string CreatWithLayers = "/api/multi_layer_category/create_with_layers";
            public const string CreateCategory = "/api/multi_layer_category/create";
            public const string DeleteCategory = "/api/multi_layer_category/delete";
            public const string GetAllByAccount = "/api/multi_layer_category/get_all_by_account";
            public const string GetByName = "/api/multi_layer_category/get_by_name";
            public const string GetContactNumberSharedByAccountUncategory = "/api/multi_layer_category/get_contact_number_shared_by_account_uncategory";
            public const string GetContactNumberSharedByCategories = "/api/multi_layer_category/get_contact_number_shared_by_categories";
            public const string GetContactsSharedByAccountUncategory = "/api/multi_layer_category/get_contacts_shared_by_account_uncategory";
            public const string GetContactsSharedByCategory = "/api/multi_layer_category/get_contacts_shared_by_category";
            public const string GetListForMove = "/api/multi_layer_category/get_list_for_move";
            public const string GetOneLayerList = "/api/multi_layer_category/get_one_layer_list";
            public const string GetToggledList = "/api/multi_layer_category/get_toggled_list";
            public const string SetOrderForToggledCategories = "/api/multi_layer_category/set_order_for_toggled_categories";
            public const string ToggleCategories = "/api/multi_layer_category/toggle_categories";
            public const string UpdateCategoryName = "/api/multi_layer_category/update_name";
        }

        public static class normal_search
        {
            /// <summary>
            /// Keyword search over public contacts. The advanced search path is in
            /// AdvancedSearchService, not here.
            /// </summary>
            public const string SearchPublicContactbyKeywordSorted = "/api/search/normal/search_public_contact_by_keyword_sorted";
        }

        public static class normal_user_settings
        {
            /// <summary>
            /// Per-user settings under /api/account/normal/setting, as opposed to the admin paths
            /// above.
            /// </summary>
            public const string GetCRMSettings = "/api/account/normal/setting/get_crm_settings";
            public const string GetCRMSystem = "/api/account/normal/setting/get_crm_system";
            public const string GetChangePasswordPeriod = "/api/account/normal/setting/get_change_password_period";
            public const string GetContactServerSettings = "/api/account/normal/setting/get_contact_server_settings";
            public const string GetContactServerSystem = "/api/account/normal/setting/get_contact_server_system";
            public const string GetGlobalShareRule = "/api/account/normal/setting/get_global_share_rule";
            /// <summary>
            /// The property name is appended after property=, so GetProperty plus x gives
            /// /api/account/normal/setting/get_property?property=x.
            /// </summary>
            public const string GetProperty = "/api/account/normal/setting/get_property?property=";
            public const string GetSalesforceOAuthToken = "/api/account/normal/setting/get_salesforce_oauth_token";
            public const string GetSortingOrderSetting = "/api/account/normal/setting/get_sorting_order_setting";
            public const string GetUserContactServerLastExportInfo = "/api/account/normal/setting/get_user_contact_server_last_export_info";
            public const string GetallCustomFieldsbyCategory = "/api/account/normal/setting/get_all_custom_fields_by_category";
            public const string Getidentificationresultsetting = "/api/account/normal/setting/get_identification_result_setting";
            public const string LogoutCRM = "/api/account/normal/setting/logout_crm";
            public const string LogoutContactServer = "/api/account/normal/setting/logout_contact_server";
            public const string SendQContactzEmailSecurityCode = "/api/account/normal/setting/send_qcontactz_email_security_code";
            public const string SetCRMExportMode = "/api/account/normal/setting/set_crm_export_mode";
            public const string SetCRMSettings = "/api/account/normal/setting/set_crm_settings";
            public const string SetContactServerExportMode = "/api/account/normal/setting/set_contact_server_export_mode";
            public const string SetContactServerSettings = "/api/account/normal/setting/set_contact_server_settings";
            public const string SetQContactzAccountSetting = "/api/account/normal/setting/set_qcontactz_account_setting";
            public const string SetQContactzExportMode = "/api/account/normal/setting/set_qcontactz_export_mode";
            public const string SetSortingOrderSetting = "/api/account/normal/setting/set_sorting_order_setting";
            public const string UpdateAccountShareList = "/api/account/normal/setting/update_account_share_list";
            public const string UpdateCRMToken = "/api/account/normal/setting/update_crm_token";
            public const string UpdateContactServerAccessToken = "/api/account/normal/setting/update_contact_server_access_token";
            /// <summary>
            /// C# names are case-sensitive, so callers must match this lower-case spelling exactly.
            /// It pairs with Getidentificationresultsetting, which differs only in set versus get
            /// in its path.
            /// </summary>
            public const string setidentificationresultsetting = "/api/account/normal/setting/set_identification_result_setting";
        }

        public static class user_account
        {
            public const string ChangeDisplayName = "/api/user/account/change_display_name";
        }
    }
}
