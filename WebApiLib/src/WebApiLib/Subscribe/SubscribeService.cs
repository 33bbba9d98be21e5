/*
 * Calls the subscription web API through WebRequest. Each method appends an endpoint path to the
 * base URL, sends the token in an X-Auth-Token header, reads the whole body and deserializes it
 * with Json.NET into a type whose errorCode sets WebApiResult.Success. The base URL is the only
 * shared state, so the calls can come in any order. A TimeoutException is retried up to three
 * attempts, while a WebException is converted by ExceptionResponse.ReturnException and ends the
 * call.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net;
using WebApiLib;
using System.Threading.Tasks;

namespace WebApiLib
{
    public class SubscribeService
    {
        /// <summary>
        /// Base address set once by the constructor. Every request URL is this string followed
        /// directly by a WebApiUrl.Subscribe path, with no separator inserted between them.
        /// </summary>
        private string strURL;
        public SubscribeService(string strURL)
        {
            this.strURL = strURL;
        }
        /// <summary>
        /// Sends the token with a bodyless POST and returns the outcome in a WebApiResult. The
        /// parsed body goes to globalData, which stays null if no response was parsed.
        /// </summary>
        public WebApiResult GetSubscriptionURL(string strToken, out GlobalData globalData)
        {
            bool redo = false;
            // retries counts TimeoutExceptions, and the loop repeats only while redo is set and
            // retries is below 3. Timeouts on attempts one, two and three give retries 1, 2 and 3,
            // and the third ends the loop with Success still false.
            int retries = 0;
            globalData = null;
            WebApiResult wResult = new WebApiResult();

            // Success becomes true only when the body's errorCode equals ERRORCODE.SUCCESS (200);
            // every other outcome leaves it false.
            wResult.Success = false;
            do
            {
                try
                {

                    string strgetAllRegistryURL = strURL + WebApiUrl.Subscribe.getSubscriptionURL;

                    WebRequest req = WebRequest.Create(strgetAllRegistryURL);
                    req.ContentType = "application/x-www-form-urlencoded";
                    req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                    // The single-string Headers.Add overload splits at the colon, giving a header
                    // named X-Auth-Token whose value is the token.
                    req.Headers.Add("X-Auth-Token:" + strToken);
                    req.Method = "POST";
                    req.Timeout = GlobalSetting.TimeOutMilliSecond;

                    using (WebResponse resp = req.GetResponse())
                    {

                        using (StreamReader streamReader = new StreamReader(resp.GetResponseStream()))
                        {
                            string StreamtoStr = streamReader.ReadToEnd();

                            // Only TimeoutException and WebException are caught here. Malformed
                            // JSON, or a body that yields no object, throws out of the method.
                            globalData = JsonConvert.DeserializeObject<GlobalData>(StreamtoStr);
                            wResult.Success = (globalData.errorCode == (int)ERRORCODE.SUCCESS ) ? true : false;

                            wResult.RetCode = globalData.errorCode;
                            wResult.RetMsg = globalData.message;

                            // RowData keeps the raw JSON text, so fields that GlobalData does not
                            // map are still available to the caller.
                            wResult.RowData = StreamtoStr;
                        }
                    }

                    // A parsed response ends the loop whatever its errorCode, so server-side error
                    // codes are reported and not retried.
                    break;
                }
                catch (TimeoutException te)
                {
                    Console.WriteLine(te.Message);
                    redo = true;
                    retries++;
                }
                catch (WebException we)
                {
                    // A WebException, which GetResponse also raises for HTTP error statuses, is
                    // turned into a result by ExceptionResponse.ReturnException and is not
                    // retried.
                    wResult = ExceptionResponse.ReturnException(we, wResult);
                    break;
                }
            }
            while (redo && (retries < 3));

            return wResult;
        }

        /// <summary>
        /// Uses the same request and retry rules as GetSubscriptionURL but awaits instead of
        /// blocking. Instead of the whole GlobalData, it returns only the data field as the second
        /// tuple item, which is null when no response was parsed.
        /// </summary>
        public async Task<(WebApiResult, string)> GetSubscriptionURLAsync(string strToken)
        {
            bool redo = false;
            int retries = 0;

            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;

            string subscriptionUrl = null;
            do
            {
                try
                {

                    string strgetAllRegistryURL = strURL + WebApiUrl.Subscribe.getSubscriptionURL;

                    WebRequest req = WebRequest.Create(strgetAllRegistryURL);
                    req.ContentType = "application/x-www-form-urlencoded";
                    req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                    req.Headers.Add("X-Auth-Token:" + strToken);
                    req.Method = "POST";
                    req.Timeout = GlobalSetting.TimeOutMilliSecond;

                    using (WebResponse resp = await req.GetResponseAsync())
                    {

                        using (StreamReader streamReader = new StreamReader(resp.GetResponseStream()))
                        {
                            string StreamtoStr = await streamReader.ReadToEndAsync();

                            GlobalData globalData = JsonConvert.DeserializeObject<GlobalData>(StreamtoStr);
                            wResult.Success = (globalData.errorCode == (int)ERRORCODE.SUCCESS) ? true : false;

                            wResult.RetCode = globalData.errorCode;
                            wResult.RetMsg = globalData.message;

                            wResult.RowData = StreamtoStr;

                            subscriptionUrl = globalData.data;
                        }
                    }

                    break;
                }
                catch (TimeoutException te)
                {
                    Console.WriteLine(te.Message);
                    redo = true;
                    retries++;
                }
                catch (WebException we)
                {
                    wResult = ExceptionResponse.ReturnException(we, wResult);
                    break;
                }
            }
            while (redo && (retries < 3));

            return (wResult, subscriptionUrl);
        }

        /// <summary>
        /// Fetches the license with a GET, using the same header, timeout, retry and error handling
        /// as the subscription calls. The parsed body is handed out through aGetLicenseResult.
        /// </summary>
        public WebApiResult GetLicense(string strToken, out GetLicenseResult aGetLicenseResult)
        {
            bool redo = false; int retries = 0;
            aGetLicenseResult = null;
            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;
            do
            {
                try
                {
  
                    string strgetAllRegistryURL = strURL + WebApiUrl.Subscribe.GetLicense;

                    WebRequest req = WebRequest.Create(strgetAllRegistryURL);
                    req.ContentType = "application/x-www-form-urlencoded";
                    req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                    req.Headers.Add("X-Auth-Token:" + strToken);
                    req.Method = "GET";
                    req.Timeout = GlobalSetting.TimeOutMilliSecond;

                    using (WebResponse resp = req.GetResponse())
                    {
                        // If resp is null, nothing is parsed: aGetLicenseResult stays null and
                        // wResult keeps Success false with no RetCode or message set.
                        if (resp != null)
                        {
                            using (StreamReader streamReader =
                                    new StreamReader(resp.GetResponseStream()))
                            {
                                if (streamReader != null)
                                {
                                    string StreamtoStr = streamReader.ReadToEnd();
                                    aGetLicenseResult = JsonConvert.DeserializeObject<GetLicenseResult>(StreamtoStr);
                                    wResult.Success = (aGetLicenseResult.errorCode == (int)ERRORCODE.SUCCESS) ? true : false;
                                    wResult.RetCode = aGetLicenseResult.errorCode;
                                    wResult.RetMsg = aGetLicenseResult.message;
                                    wResult.RowData = StreamtoStr;
                                }


                            }

                        }
                    }
                    
                    break;
                }
                catch (TimeoutException te)
                {
                    Console.WriteLine(te.Message);
                    redo = true;
                    retries++;
                }
                catch (WebException we)
                {
                    wResult = ExceptionResponse.ReturnException(we, wResult);
                    break;
                }
            }
            while (redo && retries < 3);
            return wResult;
        }

        /// <summary>
        /// The server's errorCode is matched against SUCCESS (200). A value of 500, or any other
        /// number, leaves WebApiResult.Success false but is still copied into RetCode.
        /// </summary>
        private enum ERRORCODE
        {
            /// <summary>
            /// 成功
            /// </summary>
            SUCCESS = 200,
            /// <summary>
            /// 未知例外
            /// </summary>
            UNKNOWEXCETION = 500
        };
    }
}
