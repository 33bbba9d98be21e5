/*
 * Holds CRM-related JSON shapes. CRMSystem maps the supportCRM, url and isCustomized keys onto
 * differently named properties. An account search result lists records with a total. An OAuth
 * token can arrive wrapped in a response that carries errorCode, errorData and messages.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace WebApiLib
{
    public class CRMSystem
    {
        /// <summary>
        /// The JSON must use the JsonProperty names, not the C# names, so renaming the property
        /// keeps the wire format while editing PropertyName changes it.
        /// </summary>
        [JsonProperty(PropertyName = "supportCRM")]
        public SupportedCRM CRM { get; set; }

        [JsonProperty(PropertyName = "url")]
        public string CustomURL { get; set; }

        [JsonProperty(PropertyName = "isCustomized")]
        public bool IsCustomized { get; set; }

        public enum SupportedCRM
        {
            NONE,
            SALESFORCE,
            SUGAR_CRM
        }
    }

    public class SalesforceAccountSearchResult
    {
        public List<SalesforceAccountData> records { get; set; }
        public int totalSize { get; set; }
    }

    public class SalesforceAccountData
    {
        public string name { get; set; }
        public string id { get; set; }
        /// <summary>
        /// Yields name itself, so a null name returns null.
        /// </summary>
        public override string ToString()
        {
            return name;
        }
    }

    public class SalesforceOAuthToken
    {
        public string email { get; set; }
        public string id { get; set; }
        public string access_token { get; set; }
        public string refresh_token { get; set; }
        public string instance_url { get; set; }
        public string issued_at { get; set; }
        public string signature { get; set; }
        public string token_type { get; set; }
    }

    /// <summary>
    /// Internal to the library, unlike the token it wraps, so only code inside WebApiLib can
    /// deserialize into it.
    /// </summary>
    class CRMUserAgentOauthTokenResponseResult
    { 
       public SalesforceOAuthToken data { get; set; }
        public int errorCode { get; set; }
        public string errorData { get; set; }
        public string exceptionMessage { get; set; }
        public string message { get; set; }
    }
}
