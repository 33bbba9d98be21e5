/*
 * Holds the bodies for setting contact-server options. One sends an account, a password and an
 * enum export mode, while the other nests an access and refresh token and gives the export mode as
 * a string.
 */
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;

namespace WebApiLib
{
    public class SetContactServerSettingsObj
    {
        public string account { get; set; }
        public CONTACTSERVEREXPORTMODE contactServerExportMode { get; set; }
        public string password { get; set; }
        public string supportContactServer { get; set; }
    }

    public class updateContactServerAccessTokenObj
    {
        public class AuthToken
        {
            public string access_token { get; set; }
            public string refresh_token { get; set; }
        }

        public AuthToken authToken { get; set; }
        /// <summary>
        /// A string here, whereas SetContactServerSettingsObj types the same mode with
        /// CONTACTSERVEREXPORTMODE.
        /// </summary>
        public string contactServerExportMode { get; set; }
        public string supportContactServer { get; set; }
        public string userContactServerAccount { get; set; }
    }
}
