/*
 * Mirrors the response for all of a user's settings, wrapped with message, errorCode and
 * exceptionMessage. Its Data payload holds sharing targets, name ordering, the map engine, export
 * history, and CRM and contact-server fields. The three share-target classes have identical
 * members but are distinct types, so a list of one cannot be assigned to another.
 */
using System.Collections.Generic;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;

namespace WebApiLib
{
    public class GetAllUserSettingsData
    {
        /// <summary>
        /// Each target records an account by guid and name, the shareItem text, and two flags, boss
        /// and subordinate. ContactShareTarget and TaskShareTarget repeat this layout, so a change
        /// here has to be copied to them to keep the three alike.
        /// </summary>
        public class ActivityShareTarget
        {
            public string accountGuid { get; set; }
            public string accountName { get; set; }
            public bool boss { get; set; }
            public string shareItem { get; set; }
            public bool subordinate { get; set; }
        }

        public class ContactShareTarget
        {
            public string accountGuid { get; set; }
            public string accountName { get; set; }
            public bool boss { get; set; }
            public string shareItem { get; set; }
            public bool subordinate { get; set; }
        }

        
        public class TaskShareTarget
        {
            public string accountGuid { get; set; }
            public string accountName { get; set; }
            public bool boss { get; set; }
            public string shareItem { get; set; }
            public bool subordinate { get; set; }
        }

        public class Data
        {
            public List<ActivityShareTarget> activityShareTargets { get; set; }
            public string asianSurnameOrder { get; set; }
            public bool autoShare { get; set; }
            public List<ContactShareTarget> contactShareTargets { get; set; }
            public string globalShareRule { get; set; }
            public string identificationResult { get; set; }
            /// <summary>
            /// Newtonsoft.Json matches property names case-insensitively when reading, so a
            /// lastExportCount key in the JSON still binds to this property, and an absent count
            /// stays 0.
            /// </summary>
            public int lastexportcount { get; set; }
            public string lastexportresult { get; set; }
            public string lastexporttime { get; set; }
            public string mapEngine { get; set; }
            public string modifytime { get; set; }
            public string sortingOrder { get; set; }
            public List<TaskShareTarget> taskShareTargets { get; set; }
            public string userCRMAccount { get; set; }
            /// <summary>
            /// Unlike GetCRMsettingsVo.Data, the export mode and company assignment option here are
            /// strings, so their values are not converted to the CRMExportMode or
            /// CompanyAssignOption enums.
            /// </summary>
            public string userCRMExportMode { get; set; }
            public string userCRMPassword { get; set; }
            public string userCRMSecretToken { get; set; }
            public string userContactServerAccount { get; set; }
            public string userContactServerExportMode { get; set; }
            public string userStoredCRMType { get; set; }
            public string userStoredContactServerType { get; set; }
            public string westernSurnameOrder { get; set; }
            public string crmUrl { get; set; }
            public bool isCRMUrlCustomized { get; set; }
            public string crmCompanyAssignmentOption { get; set; }
        }

        public string message { get; set; }
        public int errorCode { get; set; }
        public string exceptionMessage { get; set; }
        public Data data { get; set; }
    }
}
