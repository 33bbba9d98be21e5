/*
 * Shapes the JSON exchanged for a user's CRM settings. GetCRMsettingsVo wraps a Data payload with
 * message, errorCode and exceptionMessage. CRMSettingsDto carries the same account, password and
 * token fields, but holds the export mode as a plain string. UpdateCRMTokenVo nests an OAuth-style
 * token beside the account and export mode.
 */
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;


namespace WebApiLib
{
    public partial class GetCRMsettingsVo
    {
        public class Data
        {
            public string userCRMAccount { get; set; }
            /// <summary>
            /// Newtonsoft.Json reads this enum from either its member name or its number, and an
            /// absent value leaves the default, AUTO_SYNC_CONTACT.
            /// </summary>
            public CRMExportMode userCRMExportMode { get; set; }
            public string userCRMPassword { get; set; }
            public string userCRMSecretToken { get; set; }
            public CompanyAssignOption companyAssignmentOption { get; set; }
        }

        public enum CRMExportMode
        {
            AUTO_SYNC_CONTACT,
            MANUAL_EXPORT
        };
        
        public enum CompanyAssignOption
        {
            /// <summary>
            /// INVALID is member zero, so a response that omits companyAssignmentOption
            /// deserializes as INVALID rather than NONE.
            /// </summary>
            INVALID,
            AUTO,
            MANUAL,
            NONE
        };

    }

    public partial class GetCRMsettingsVo
    { 
        public string message { get; set; }
        public int errorCode { get; set; }
        public string exceptionMessage { get; set; }

        public Data data { get; set; }
    }


    public class CRMSettingsDto
    {
        public string userCRMAccount { get; set; }
        /// <summary>
        /// Unlike Data.userCRMExportMode this is a string, so any text passes through without being
        /// matched to CRMExportMode members.
        /// </summary>
        public string userCRMExportMode { get; set; }
        public string userCRMPassword { get; set; }
        public string userCRMSecretToken { get; set; }
    }

    public class UpdateCRMTokenVo
    {
        public class SalesforceUserAgentAuthToken
        {
            public string access_token { get; set; }
            public string id { get; set; }
            public string instance_url { get; set; }
            public string issued_at { get; set; }
            public string refresh_token { get; set; }
            public string signature { get; set; }
            public string token_type { get; set; }
        }
        
        public SalesforceUserAgentAuthToken salesforceUserAgentAuthToken { get; set; }
        public string userCRMAccount { get; set; }
        public string crmexportMode { get; set; }
    }
}
