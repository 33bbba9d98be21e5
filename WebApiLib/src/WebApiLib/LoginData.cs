/*
 * Shapes of the login replies and of the AD login request. Each reply wraps data with message,
 * errorCode and exceptionMessage, and the services read errorCode 200 as success.
 */
namespace WebApiLib
{
    public class LoginData
    {
        public Data data { get; set; }
        public string message { get; set; }
        public int errorCode { get; set; }
        public string exceptionMessage { get; set; }

        public class Data
        {
            public string accountGuid { get; set; }
            public string name { get; set; }
            public string role { get; set; }
            public string token { get; set; }
            public string createdTime { get; set; }
            public string expiredTime { get; set; }
        }

        // 登入平台
        public enum platform
        {
            /// <summary>
            /// Member names go out as text: LoginFormData appends platform.ToString(), so WINDOWS
            /// is sent as the string WINDOWS.
            /// </summary>
            WINDOWS,
            MAC,
            IOS,
            ANDROID,
            WEB
        }
    }

    // AD 登入
    public class LoginVO
    {
        public string account { get; set; }
        public string password { get; set; }
        public LoginData.platform platform { get; set; }
    }

    public class RefreshTokenData
    {
        public LoginData.Data data { get; set; }
        public string message { get; set; }
        public int errorCode { get; set; }
        public string exceptionMessage { get; set; }
    }
}
