/*
 * Wraps the login, logout and token-refresh endpoints. Each method builds a POST with
 * CommonMethod.CreateRequest on strURL plus a fixed path, writes a body when there is one, reads
 * the whole reply and deserializes it. It then copies errorCode and message into a WebApiResult
 * whose Success means errorCode 200. The Async variants do the same with awaited reads and return
 * a tuple, because async methods cannot have out parameters. Logout and RefreshToken send the
 * given token, while the login calls pass an empty string.
 */
using Newtonsoft.Json;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using System.Web;

namespace WebApiLib
{
    class AuthenticationService
    {
        private string strURL;

        public AuthenticationService(string strURL)
        {
            this.strURL = strURL;
        }

        /// <summary>
        /// Email and password login sent as a URL-encoded form rather than JSON, with the
        /// login-specific timeout. After a WebException, authData stays null and wResult comes from
        /// ExceptionResponse.ReturnException.
        /// </summary>
        public WebApiResult Login(string strEmail, string strPassword, LoginData.platform strPlatform, out LoginData authData)
        {
            // Assigned before the try because an out parameter must be set on every path, the
            // catch path included.
            authData = null;
            WebApiResult wResult = new WebApiResult();
            try
            {
                WebRequest req = null;
                // This overload passes an explicit form content type, which matches the body that
                // LoginFormData builds.
                CommonMethod.CreateRequest(strURL + "/api/auth/login", "", CommonMethod.MethodType.POST, "application/x-www-form-urlencoded", ref req);
                Stream stream = null;
                CommonMethod.PostDataStream(req, LoginFormData(strEmail, strPassword, strPlatform), ref stream);
                req.Timeout = GlobalSetting.TimeOut2Login;
                using (WebResponse resp = req.GetResponse())
                using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                {
                    string streamtoStr = sr.ReadToEnd();
                    authData = JsonConvert.DeserializeObject<LoginData>(streamtoStr);
                    // Success is judged by the errorCode field of the JSON body, so an HTTP 200
                    // reply that carries another code still fails. A body that is not valid JSON
                    // throws past the WebException handler.
                    wResult.Success = authData.errorCode == 200;
                    wResult.RetCode = authData.errorCode;
                    wResult.RetMsg = authData.message;
                    wResult.RowData = streamtoStr;
                }
            }
            catch (WebException ex)
            {
                wResult = ExceptionResponse.ReturnException(ex, wResult);
            }
            return wResult;
        }

        /// <summary>
        /// Sends the same request as Login but reads the reply asynchronously. It returns (result,
        /// authData), with authData null after a WebException.
        /// </summary>
        public async Task<(WebApiResult, LoginData)> LoginAsync(string strEmail, string strPassword, LoginData.platform strPlatform)
        {
            LoginData authData = null;
            WebApiResult wResult = new WebApiResult();
            try
            {
                WebRequest req = null;
                CommonMethod.CreateRequest(strURL + "/api/auth/login", "", CommonMethod.MethodType.POST, "application/x-www-form-urlencoded", ref req);
                Stream stream = null;
                CommonMethod.PostDataStream(req, LoginFormData(strEmail, strPassword, strPlatform), ref stream);
                req.Timeout = GlobalSetting.TimeOut2Login;
                using (WebResponse resp = await req.GetResponseAsync())
                using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                {
                    string streamtoStr = await sr.ReadToEndAsync();
                    authData = JsonConvert.DeserializeObject<LoginData>(streamtoStr);
                    wResult.Success = authData.errorCode == 200;
                    wResult.RetCode = authData.errorCode;
                    wResult.RetMsg = authData.message;
                    wResult.RowData = streamtoStr;
                }
            }
            catch (WebException ex)
            {
                wResult = ExceptionResponse.ReturnException(ex, wResult);
            }
            return (wResult, authData);
        }

        /// <summary>
        /// Account login sent as a JSON LoginVO through the CreateRequest overload that takes no
        /// content type. The stream that PostDataStream hands back is closed before the response is
        /// requested.
        /// </summary>
        public WebApiResult Login_with_AD(LoginVO loginVO, out LoginData loginData)
        {
            loginData = null;
            WebApiResult wResult = new WebApiResult();
            try
            {
                WebRequest req = null;
                CommonMethod.CreateRequest(strURL + "/api/auth/login_with_ad", "", CommonMethod.MethodType.POST, ref req);
                Stream stream = null;
                CommonMethod.PostDataStream(req, loginVO, ref stream);
                // Closing the request stream ends the body before GetResponse is called.
                stream.Close();
                req.Timeout = GlobalSetting.TimeOut2Login;
                using (WebResponse resp = req.GetResponse())
                using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                {
                    string streamtoStr = sr.ReadToEnd();
                    loginData = JsonConvert.DeserializeObject<LoginData>(streamtoStr);
                    wResult.Success = loginData.errorCode == 200;
                    wResult.RetCode = loginData.errorCode;
                    wResult.RetMsg = loginData.message;
                    wResult.RowData = streamtoStr;
                }
            }
            catch (WebException ex)
            {
                wResult = ExceptionResponse.ReturnException(ex, wResult);
            }
            return wResult;
        }

        /// <summary>
        /// Async form of Login_with_AD that returns (result, loginData) instead of using an out
        /// parameter.
        /// </summary>
        public async Task<(WebApiResult, LoginData)> Login_with_AD_Async(LoginVO loginVO)
        {
            LoginData loginData = null;
            WebApiResult wResult = new WebApiResult();
            try
            {
                WebRequest req = null;
                CommonMethod.CreateRequest(strURL + "/api/auth/login_with_ad", "", CommonMethod.MethodType.POST, ref req);
                Stream stream = null;
                CommonMethod.PostDataStream(req, loginVO, ref stream);
                stream.Close();
                req.Timeout = GlobalSetting.TimeOut2Login;
                using (WebResponse resp = await req.GetResponseAsync())
                using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                {
                    string streamtoStr = await sr.ReadToEndAsync();
                    loginData = JsonConvert.DeserializeObject<LoginData>(streamtoStr);
                    wResult.Success = loginData.errorCode == 200;
                    wResult.RetCode = loginData.errorCode;
                    wResult.RetMsg = loginData.message;
                    wResult.RowData = streamtoStr;
                }
            }
            catch (WebException ex)
            {
                wResult = ExceptionResponse.ReturnException(ex, wResult);
            }
            return (wResult, loginData);
        }

        /// <summary>
        /// Ends the session of strToken. No body is written for this POST.
        /// </summary>
        public WebApiResult Logout(string strToken, out GlobalData globalData)
        {
            globalData = null;
            WebApiResult wResult = new WebApiResult();
            try
            {
                WebRequest req = null;
                CommonMethod.CreateRequest(strURL + "/api/auth/logout", strToken, CommonMethod.MethodType.POST, ref req);
                // ContentLength 0 declares the empty body, since nothing is written to the request
                // stream.
                req.ContentLength = 0;
                req.Timeout = GlobalSetting.TimeOutMilliSecond;
                using (WebResponse resp = req.GetResponse())
                using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                {
                    string streamtoStr = sr.ReadToEnd();
                    globalData = JsonConvert.DeserializeObject<GlobalData>(streamtoStr);
                    wResult.Success = globalData.errorCode == 200;
                    wResult.RetCode = globalData.errorCode;
                    wResult.RetMsg = globalData.message;
                    wResult.RowData = streamtoStr;
                }
            }
            catch (WebException ex)
            {
                wResult = ExceptionResponse.ReturnException(ex, wResult);
            }
            return wResult;
        }

        /// <summary>
        /// The reply's data has the same shape as a login's (token, createdTime, expiredTime),
        /// because RefreshTokenData reuses LoginData.Data.
        /// </summary>
        public WebApiResult RefreshToken(string strToken, out RefreshTokenData authData)
        {
            authData = null;
            WebApiResult wResult = new WebApiResult();
            try
            {
                WebRequest req = null;
                CommonMethod.CreateRequest(strURL + "/api/auth/refresh_token", strToken, CommonMethod.MethodType.POST, ref req);
                req.ContentLength = 0;
                // Uses the general timeout rather than the login one.
                req.Timeout = GlobalSetting.TimeOutMilliSecond;
                using (WebResponse resp = req.GetResponse())
                using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                {
                    string streamtoStr = sr.ReadToEnd();
                    authData = JsonConvert.DeserializeObject<RefreshTokenData>(streamtoStr);
                    wResult.Success = authData.errorCode == 200;
                    wResult.RetCode = authData.errorCode;
                    wResult.RetMsg = authData.message;
                    wResult.RowData = streamtoStr;
                }
            }
            catch (WebException ex)
            {
                wResult = ExceptionResponse.ReturnException(ex, wResult);
            }
            return wResult;
        }

        private static string LoginFormData(string strEmail, string strPassword, LoginData.platform strPlatform)
        {
            return "email=" + HttpUtility.UrlEncode(strEmail) + "&password=" + HttpUtility.UrlEncode(strPassword) + "&platform=" + strPlatform.ToString();
        }
    }
}
