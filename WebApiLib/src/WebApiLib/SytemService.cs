/*
 * Wraps the server's /system HTTP endpoints as blocking calls. Each public method appends an
 * endpoint path to the base URL given to the constructor and sends a JSON GET or POST through
 * WebRequest. It then reads the whole response body and deserializes it into a typed result, which
 * it hands back through an out parameter. The returned WebApiResult has Success true only when the
 * body's errorCode is 200; RetCode carries that code and RowData the raw JSON text. The only state
 * shared between calls is the base URL and the process-wide certificate callback, which each
 * method sets again before sending, so the methods can be called in any order.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net;
using System.Text;

namespace WebApiLib
{
    /// <summary>
    /// Stateless apart from the base URL, so one instance can serve any number of calls; each
    /// method builds a fresh WebRequest and keeps nothing from earlier calls.
    /// </summary>
    class SytemService
    {
        /// <summary>
        /// Codes compared against the errorCode field of each deserialized response body; only
        /// SUCCESS is read in the methods here.
        /// </summary>
        enum ERRORCODE
        {
            /// <summary>
            /// The one value that makes WebApiResult.Success true: a body with errorCode 200 gives
            /// Success true, while any other code, such as 500, gives Success false with that code
            /// kept in RetCode.
            /// </summary>
            SUCCESS = 200,
            UNKNOWEXCETION = 500
        }

        string strURL;
        /// <summary>
        /// Stores the base URL as given; no check is made here, so a null or malformed address only
        /// fails later inside WebRequest.Create, which the calling method's catch then handles.
        /// </summary>
        public SytemService(string strURL)
        {
            this.strURL = strURL;
        }

        #region Get
        /// <summary>
        /// Reads the server's version info with a GET to /system/GetVersionInfo. It uses the login
        /// timeout and is the only method here that also catches non-web exceptions, so it always
        /// returns a WebApiResult instead of throwing.
        /// </summary>
        public WebApiResult GetVersionInfo(out GetVersionInfo getVersionInfo)
        {
            // ServerCertificateValidationCallback is static on ServicePointManager, so this
            // assignment changes certificate checking for every HTTPS request in the process, not
            // just this one. The lambda accepts a server certificate only when SslPolicyErrors is
            // None, meaning no name, chain or availability error was reported.
            ServicePointManager.ServerCertificateValidationCallback =
               (object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors) => { return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None; };


            // Cleared first so the caller sees null whenever the call fails before a body is
            // deserialized.
            getVersionInfo = null;
            WebApiResult pResult = new WebApiResult();
            // Starts as failure; only a successfully parsed body with errorCode 200 turns it true.
            pResult.Success = false;
            try
            {
                string strAPIUrl = strURL + "/system/GetVersionInfo";
                System.Net.WebRequest webreq = System.Net.WebRequest.Create(strAPIUrl);
                // The same three header settings appear in every method; the request is marked as
                // JSON even for GETs that carry no body.
                webreq.ContentType = "application/json";
                webreq.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                webreq.Method = "GET";

                // WebRequest.Timeout is in milliseconds; this method uses the login timeout
                // setting rather than TimeOutMilliSecond.
                webreq.Timeout = GlobalSetting.TimeOut2Login;

                // GetResponse blocks until the server answers or the timeout runs out; a timeout,
                // a connection failure or a non-success HTTP status surfaces as a WebException
                // caught below.
                WebResponse webres = webreq.GetResponse();
                if (webres != null)
                {
                    // Reads the whole response stream as text; the StreamReader detects the
                    // encoding from a byte-order mark and otherwise reads UTF-8.
                    var reader = new StreamReader(webres.GetResponseStream());
                    if (reader != null)
                    {
                        var body = reader.ReadToEnd();
                        // Json.NET fills GetVersionInfo from the body; a body that is not valid
                        // JSON throws here and lands in the general catch below.
                        getVersionInfo = JsonConvert.DeserializeObject<GetVersionInfo>(body);
                        // Success depends on the errorCode inside the JSON, not on the HTTP
                        // status, which was already a success for GetResponse to return.
                        pResult.Success = getVersionInfo.errorCode == (int)ERRORCODE.SUCCESS;
                        pResult.RetCode = getVersionInfo.errorCode;
                        // RetMsg is cleared on every parsed reply, even when errorCode is not 200,
                        // so callers must read RetCode or RowData to learn why a call failed.
                        pResult.RetMsg = "";
                        // The raw JSON is kept so callers can read fields that the typed result
                        // does not map.
                        pResult.RowData = body;
                    }
                }

            }
            catch (WebException e)
            {
                // ExceptionResponse.ReturnException receives the partly filled result and its
                // return value replaces pResult entirely, so whatever it sets is what the caller
                // sees.
                pResult = ExceptionResponse.ReturnException(e, pResult);
            }
            catch (Exception e)
            {
                // Reached by any other exception, such as a JSON parse error or a null result from
                // an empty body; RetMsg gets the full exception text including the stack trace,
                // while RetCode keeps whatever value it had.
                pResult.Success = false;
                pResult.RetMsg = e.ToString();
            }
            return pResult;
        }

  
     
        #endregion

        #region Post
        /// <summary>
        /// Posts the serialized initial-setup object to /system/Initial and parses the reply into
        /// InitialResult; only WebException is caught, so JSON or other errors propagate to the
        /// caller.
        /// </summary>
        public WebApiResult Initial(SystemInitialVo systemInitialVo,out InitialResult initialResult)
        {
            // Null until a reply is parsed, so a caller catching an exception from this method
            // never sees a half-built result.
            initialResult = null;
            WebApiResult pResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
               (object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors) => { return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None; };

            pResult.Success = false;
            try
            {
                string strAPIUrl = strURL + "/system/Initial";
                System.Net.WebRequest webreq = System.Net.WebRequest.Create(strAPIUrl);
                webreq.ContentType = "application/json";
                webreq.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                webreq.Method = "POST";
                // The whole SystemInitialVo is serialized with default Json.NET settings, so
                // property names go out as declared and null members appear as JSON null.
                string postStr = JsonConvert.SerializeObject(systemInitialVo);
                // UTF-8 bytes are written, matching the charset text placed in the header above.
                byte[] bytes = Encoding.UTF8.GetBytes(postStr);
                // Opening the request stream starts the connection; the body has to be written and
                // the stream closed before GetResponse so the full request is sent.
                Stream newStream = webreq.GetRequestStream();
                newStream.Write(bytes, 0, bytes.Length);
                newStream.Close();

                // This timeout and the other POST-style calls use TimeOutMilliSecond rather than
                // the login timeout.
                webreq.Timeout = GlobalSetting.TimeOutMilliSecond;

                // Only after the body is sent does this wait for the server's reply; HTTP error
                // statuses arrive as WebException.
                WebResponse webres = webreq.GetResponse();
                if (webres != null)
                {
                    var reader = new StreamReader(webres.GetResponseStream());
                    if (reader != null)
                    {
                        var body = reader.ReadToEnd();
                        // A parse failure or a null result here is not caught in this method and
                        // reaches the caller as an exception.
                        initialResult = JsonConvert.DeserializeObject<InitialResult>(body);
                        // As elsewhere, errorCode 200 in the body is the sole success test.
                        pResult.Success = initialResult.errorCode == (int)ERRORCODE.SUCCESS;
                        pResult.RetCode = initialResult.errorCode;
                        pResult.RetMsg = "";
                        pResult.RowData = body;
                    }
                }

            }
            catch (WebException e)
            {
                // Network and HTTP failures are mapped to a WebApiResult by ExceptionResponse;
                // initialResult stays null in that case.
                pResult = ExceptionResponse.ReturnException(e, pResult);
            }

            // Returned on both the success path and the WebException path.
            return pResult;
        }

        /// <summary>
        /// Same flow as Initial but posts a SystemReInitialVo to /system/ReInitial and parses a
        /// ReInitialResult; the out parameter keeps the name initialResult although its type
        /// differs.
        /// </summary>
        public WebApiResult ReInitial(SystemReInitialVo systemReInitialVo, out ReInitialResult initialResult)
        {
            initialResult = null;
            WebApiResult pResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
               (object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors) => { return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None; };

            pResult.Success = false;
            try
            {
                string strAPIUrl = strURL + "/system/ReInitial";
                System.Net.WebRequest webreq = System.Net.WebRequest.Create(strAPIUrl);
                webreq.ContentType = "application/json";
                webreq.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                webreq.Method = "POST";
                // The re-initial request object is serialized in full as the POST body.
                string postStr = JsonConvert.SerializeObject(systemReInitialVo);
                byte[] bytes = Encoding.UTF8.GetBytes(postStr);
                // Body written and stream closed before the response is requested, in the same
                // order as Initial.
                Stream newStream = webreq.GetRequestStream();
                newStream.Write(bytes, 0, bytes.Length);
                newStream.Close();

                webreq.Timeout = GlobalSetting.TimeOutMilliSecond;

                WebResponse webres = webreq.GetResponse();
                if (webres != null)
                {
                    var reader = new StreamReader(webres.GetResponseStream());
                    if (reader != null)
                    {
                        var body = reader.ReadToEnd();
                        // A body that fails to parse throws straight to the caller, since only
                        // WebException is caught here.
                        initialResult = JsonConvert.DeserializeObject<ReInitialResult>(body);
                        pResult.Success = initialResult.errorCode == (int)ERRORCODE.SUCCESS;
                        pResult.RetCode = initialResult.errorCode;
                        pResult.RetMsg = "";
                        pResult.RowData = body;
                    }
                }

            }
            catch (WebException e)
            {
                // Leaves initialResult null and returns the mapped error result.
                pResult = ExceptionResponse.ReturnException(e, pResult);
            }

            return pResult;
        }


        /// <summary>
        /// Asks /system/IsServerNeedReActived with a GET and returns the parsed CheckResult. This
        /// check uses TimeOutMilliSecond, unlike the other GET checks, which use the login timeout.
        /// </summary>
        public WebApiResult IsServerNeedReActived(out CheckResult checkResult)
        {
            // Null unless a reply is parsed.
            checkResult = null;
            WebApiResult pResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
               (object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors) => { return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None; };

            pResult.Success = false;
            try
            {
                string strAPIUrl = strURL + "/system/IsServerNeedReActived";
                System.Net.WebRequest webreq = System.Net.WebRequest.Create(strAPIUrl);
                webreq.ContentType = "application/json";
                webreq.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                webreq.Method = "GET";

                // The general timeout in milliseconds bounds the wait for this check.
                webreq.Timeout = GlobalSetting.TimeOutMilliSecond;

                WebResponse webres = webreq.GetResponse();
                if (webres != null)
                {
                    var reader = new StreamReader(webres.GetResponseStream());
                    if (reader != null)
                    {
                        var body = reader.ReadToEnd();
                        // Shares the CheckResult type with IsAlive and IsServerActived, so the
                        // meaning of its fields depends on which method filled it.
                        checkResult = JsonConvert.DeserializeObject<CheckResult>(body);
                        pResult.Success = checkResult.errorCode == (int)ERRORCODE.SUCCESS;
                        pResult.RetCode = checkResult.errorCode;
                        pResult.RetMsg = "";
                        pResult.RowData = body;
                    }
                }

            }
            catch (WebException e)
            {
                // Only WebException is mapped; other exceptions propagate.
                pResult = ExceptionResponse.ReturnException(e, pResult);
            }

            return pResult;
        }



        /// <summary>
        /// Sends a POST to /system/IsAlive and returns the parsed CheckResult; nothing is written
        /// to the request stream, so the request goes out as a POST without a body.
        /// </summary>
        public WebApiResult IsAlive(out CheckResult isAliveResult)
        {
            // Null until the reply is parsed.
            isAliveResult = null;
            WebApiResult pResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
               (object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors) => { return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None; };

            pResult.Success = false;
            try
            {
                string strAPIUrl = strURL + "/system/IsAlive";
                System.Net.WebRequest webreq = System.Net.WebRequest.Create(strAPIUrl);
                webreq.ContentType = "application/json";
                webreq.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                webreq.Method = "POST";
                // The timeout is set before GetResponse, which here is the first call that opens
                // the connection.
                webreq.Timeout = GlobalSetting.TimeOutMilliSecond;
    
                // Any reply with a success HTTP status gets this far; the liveness answer itself
                // comes from errorCode in the body.
                WebResponse webres = webreq.GetResponse();
                if (webres != null)
                {
                    
                    var reader = new StreamReader(webres.GetResponseStream());
                    if (reader != null)
                    {
                        var body = reader.ReadToEnd();
                        isAliveResult = JsonConvert.DeserializeObject<CheckResult>(body);
                        // A reply whose errorCode is 200 marks the server as answering; any other
                        // code returns Success false with that code in RetCode.
                        pResult.Success = isAliveResult.errorCode == (int)ERRORCODE.SUCCESS;
                        pResult.RetCode = isAliveResult.errorCode;
                        pResult.RetMsg = "";
                        pResult.RowData = body;


                    }
                }

            }
            catch (WebException e)
            {
                // An unreachable server or timeout comes back here as a WebException and is mapped
                // to the result; isAliveResult stays null.
                pResult = ExceptionResponse.ReturnException(e, pResult);
            }

            return pResult;
        }
    






        /// <summary>
        /// GET to /system/IsServerActived parsed into CheckResult; it uses the login timeout
        /// setting.
        /// </summary>
        public WebApiResult IsServerActived(out CheckResult checkResult)
        {
            // Null until a reply is parsed.
            checkResult = null;
            WebApiResult pResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
               (object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors) => { return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None; };

            pResult.Success = false;
            try
            {
                string strAPIUrl = strURL + "/system/IsServerActived";
                System.Net.WebRequest webreq = System.Net.WebRequest.Create(strAPIUrl);
                webreq.ContentType = "application/json";
                webreq.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                webreq.Method = "GET";

                // Login timeout in milliseconds, the same one most GET methods below use.
                webreq.Timeout = GlobalSetting.TimeOut2Login;

                WebResponse webres = webreq.GetResponse();
                if (webres != null)
                {
                    var reader = new StreamReader(webres.GetResponseStream());
                    if (reader != null)
                    {
                        var body = reader.ReadToEnd();
                        // Parse errors are not caught in this method and reach the caller.
                        checkResult = JsonConvert.DeserializeObject<CheckResult>(body);
                        pResult.Success = checkResult.errorCode == (int)ERRORCODE.SUCCESS;
                        pResult.RetCode = checkResult.errorCode;
                        pResult.RetMsg = "";
                        pResult.RowData = body;
                    }
                }

            }
            catch (WebException e)
            {
                // WebException is the only failure turned into a returned result.
                pResult = ExceptionResponse.ReturnException(e, pResult);
            }

            return pResult;
        }


        /// <summary>
        /// Fetches service status from the path held in WebApiUrl.System.CheckServiceStatus and
        /// parses a CheckServiceStatusResult.
        /// </summary>
        public WebApiResult CheckServiceStatus(out CheckServiceStatusResult checkServiceStatusResult)
        {
            // Null until the reply is parsed.
            checkServiceStatusResult = null;
            WebApiResult pResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
               (object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors) => { return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None; };

            pResult.Success = false;
            try
            {
                // From here on, endpoint paths come from WebApiUrl.System constants instead of
                // literals, so the final URL depends on those values being joined to the base
                // address.
                string strAPIUrl = strURL + WebApiUrl.System.CheckServiceStatus;
                System.Net.WebRequest webreq = System.Net.WebRequest.Create(strAPIUrl);
                webreq.ContentType = "application/json";
                webreq.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                webreq.Method = "GET";

                // Uses the login timeout.
                webreq.Timeout = GlobalSetting.TimeOut2Login;

                WebResponse webres = webreq.GetResponse();
                if (webres != null)
                {
                    var reader = new StreamReader(webres.GetResponseStream());
                    if (reader != null)
                    {
                        var body = reader.ReadToEnd();
                        // The status payload is typed; RowData still keeps the raw text alongside.
                        checkServiceStatusResult = JsonConvert.DeserializeObject<CheckServiceStatusResult>(body);
                        pResult.Success = checkServiceStatusResult.errorCode == (int)ERRORCODE.SUCCESS;
                        pResult.RetCode = checkServiceStatusResult.errorCode;
                        pResult.RetMsg = "";
                        pResult.RowData = body;
                    }
                }

            }
            catch (WebException e)
            {
                // Network or HTTP failures map to the returned result; other exceptions propagate.
                pResult = ExceptionResponse.ReturnException(e, pResult);
            }

            return pResult;
        }


        /// <summary>
        /// Fetches the DDNS name from the WebApiUrl.System.GetASUSDDNSName path into a GlobalData
        /// object using the login timeout; the value itself is read from GlobalData or from RowData
        /// by the caller.
        /// </summary>
        public WebApiResult GetASUSDDNSName(out GlobalData globalData)
        {
            // Null until a reply is parsed.
            globalData = null;
            WebApiResult pResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
               (object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors) => { return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None; };

            pResult.Success = false;
            try
            {
                // The path comes from the WebApiUrl.System constant with the same name as this
                // method.
                string strAPIUrl = strURL + WebApiUrl.System.GetASUSDDNSName;
                System.Net.WebRequest webreq = System.Net.WebRequest.Create(strAPIUrl);
                webreq.ContentType = "application/json";
                webreq.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                webreq.Method = "GET";

                webreq.Timeout = GlobalSetting.TimeOut2Login;

                WebResponse webres = webreq.GetResponse();
                if (webres != null)
                {
                    var reader = new StreamReader(webres.GetResponseStream());
                    if (reader != null)
                    {
                        var body = reader.ReadToEnd();
                        // GlobalData is shared by several methods here, so the fields that hold
                        // this name are defined by that type, not by this method.
                        globalData = JsonConvert.DeserializeObject<GlobalData>(body);
                        pResult.Success = globalData.errorCode == (int)ERRORCODE.SUCCESS;
                        pResult.RetCode = globalData.errorCode;
                        pResult.RetMsg = "";
                        pResult.RowData = body;
                    }
                }

            }
            catch (WebException e)
            {
                // Only WebException is mapped into the result.
                pResult = ExceptionResponse.ReturnException(e, pResult);
            }

            return pResult;
        }




        /// <summary>
        /// GET to the WebApiUrl.System.GetDBBuildTime path parsed into GlobalData with the login
        /// timeout; the returned structure is the same as for the DDNS and register-status calls.
        /// </summary>
        public WebApiResult GetDBBuildTime(out GlobalData globalData)
        {
            // Null until a reply is parsed.
            globalData = null;
            WebApiResult pResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
               (object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors) => { return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None; };

            pResult.Success = false;
            try
            {
                string strAPIUrl = strURL + WebApiUrl.System.GetDBBuildTime;
                System.Net.WebRequest webreq = System.Net.WebRequest.Create(strAPIUrl);
                webreq.ContentType = "application/json";
                webreq.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                webreq.Method = "GET";

                webreq.Timeout = GlobalSetting.TimeOut2Login;

                WebResponse webres = webreq.GetResponse();
                if (webres != null)
                {
                    var reader = new StreamReader(webres.GetResponseStream());
                    if (reader != null)
                    {
                        var body = reader.ReadToEnd();
                        // Parsing uses the shared GlobalData type; which endpoint filled it is
                        // known only from the method called.
                        globalData = JsonConvert.DeserializeObject<GlobalData>(body);
                        pResult.Success = globalData.errorCode == (int)ERRORCODE.SUCCESS;
                        pResult.RetCode = globalData.errorCode;
                        pResult.RetMsg = "";
                        pResult.RowData = body;
                    }
                }

            }
            catch (WebException e)
            {
                // WebException maps to the result and leaves globalData null.
                pResult = ExceptionResponse.ReturnException(e, pResult);
            }

            return pResult;
        }



        /// <summary>
        /// GET to the WebApiUrl.System.GetRegisterStatus path parsed into GlobalData with the login
        /// timeout.
        /// </summary>
        public WebApiResult GetRegisterStatus(out GlobalData globalData)
        {
            // Null until a reply is parsed.
            globalData = null;
            WebApiResult pResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
               (object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors) => { return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None; };

            pResult.Success = false;
            try
            {
                string strAPIUrl = strURL + WebApiUrl.System.GetRegisterStatus;
                System.Net.WebRequest webreq = System.Net.WebRequest.Create(strAPIUrl);
                webreq.ContentType = "application/json";
                webreq.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                webreq.Method = "GET";

                webreq.Timeout = GlobalSetting.TimeOut2Login;

                WebResponse webres = webreq.GetResponse();
                if (webres != null)
                {
                    var reader = new StreamReader(webres.GetResponseStream());
                    if (reader != null)
                    {
                        var body = reader.ReadToEnd();
                        // The register status is carried inside GlobalData; RowData holds the same
                        // reply as raw JSON.
                        globalData = JsonConvert.DeserializeObject<GlobalData>(body);
                        pResult.Success = globalData.errorCode == (int)ERRORCODE.SUCCESS;
                        pResult.RetCode = globalData.errorCode;
                        pResult.RetMsg = "";
                        pResult.RowData = body;
                    }
                }

            }
            catch (WebException e)
            {
                // Only WebException is turned into a returned result.
                pResult = ExceptionResponse.ReturnException(e, pResult);
            }

            return pResult;
        }


        /// <summary>
        /// GET to the WebApiUrl.System.GetLicense path parsed into GetLicenseResult using the login
        /// timeout.
        /// </summary>
        public WebApiResult GetLicense(out GetLicenseResult aGetLicenseResult)
        {
            // Unlike most methods here, the out value starts as an empty object rather than null,
            // so after a WebException the caller still gets a non-null GetLicenseResult with
            // default field values.
            aGetLicenseResult = new GetLicenseResult();
            WebApiResult pResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
               (object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors) => { return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None; };

            pResult.Success = false;
            try
            {
                string strAPIUrl = strURL + WebApiUrl.System.GetLicense;
                System.Net.WebRequest webreq = System.Net.WebRequest.Create(strAPIUrl);
                webreq.ContentType = "application/json";
                webreq.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                webreq.Method = "GET";

                webreq.Timeout = GlobalSetting.TimeOut2Login;

                WebResponse webres = webreq.GetResponse();
                if (webres != null)
                {
                    var reader = new StreamReader(webres.GetResponseStream());
                    if (reader != null)
                    {
                        var body = reader.ReadToEnd();
                        // On a parsed reply the empty placeholder is replaced; Json.NET returns
                        // null for a body of just "null", which would make the next line throw to
                        // the caller.
                        aGetLicenseResult = JsonConvert.DeserializeObject<GetLicenseResult>(body);

                        // License success follows the same rule: errorCode 200 in the body.
                        pResult.Success = aGetLicenseResult.errorCode == (int)ERRORCODE.SUCCESS;
                        pResult.RetCode = aGetLicenseResult.errorCode;
                        pResult.RetMsg = "";
                        pResult.RowData = body;
                    }
                }

            }
            catch (WebException e)
            {
                // After a WebException the placeholder object created at the start is what the
                // caller receives.
                pResult = ExceptionResponse.ReturnException(e, pResult);
            }

            return pResult;
        }

        /// <summary>
        /// GET to the WebApiUrl.System.GetIsMultiCompanyFrame path using the login timeout; the out
        /// parameter is a GlobalData despite its name and starts as an empty object, as in
        /// GetLicense.
        /// </summary>
        public WebApiResult GetIsMultiCompanyFrame(out GlobalData aGetLicenseResult)
        {
            // A non-null empty GlobalData is what the caller receives if the request fails before
            // parsing.
            aGetLicenseResult = new GlobalData();
            WebApiResult pResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
               (object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors) => { return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None; };

            pResult.Success = false;
            try
            {
                string strAPIUrl = strURL + WebApiUrl.System.GetIsMultiCompanyFrame;
                System.Net.WebRequest webreq = System.Net.WebRequest.Create(strAPIUrl);
                webreq.ContentType = "application/json";
                webreq.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                webreq.Method = "GET";

                webreq.Timeout = GlobalSetting.TimeOut2Login;

                WebResponse webres = webreq.GetResponse();
                if (webres != null)
                {
                    var reader = new StreamReader(webres.GetResponseStream());
                    if (reader != null)
                    {
                        var body = reader.ReadToEnd();
                        // Replaces the placeholder with the parsed reply.
                        aGetLicenseResult = JsonConvert.DeserializeObject<GlobalData>(body);

                        pResult.Success = aGetLicenseResult.errorCode == (int)ERRORCODE.SUCCESS;
                        pResult.RetCode = aGetLicenseResult.errorCode;
                        pResult.RetMsg = "";
                        pResult.RowData = body;
                    }
                }

            }
            catch (WebException e)
            {
                // On WebException the empty placeholder object remains in the out parameter.
                pResult = ExceptionResponse.ReturnException(e, pResult);
            }

            return pResult;
        }


        /// <summary>
        /// GET to the WebApiUrl.System.IsFine path parsed into GlobalData. It is the only method
        /// that forces plain HTTP by rewriting the scheme of the base URL.
        /// </summary>
        public WebApiResult IsFine(out GlobalData globalData)
        {
            // Null until a reply is parsed.
            globalData = null;
            WebApiResult pResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
               (object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors) => { return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None; };

            pResult.Success = false;
            try
            {
                string strAPIUrl = strURL.Replace("https://", "http://") + WebApiUrl.System.IsFine;
                System.Net.WebRequest webreq = System.Net.WebRequest.Create(strAPIUrl);
                webreq.ContentType = "application/json";
                webreq.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                webreq.Method = "GET";

                // Login timeout applies, as for the other GET status calls.
                webreq.Timeout = GlobalSetting.TimeOut2Login;

                WebResponse webres = webreq.GetResponse();
                if (webres != null)
                {
                    var reader = new StreamReader(webres.GetResponseStream());
                    if (reader != null)
                    {
                        var body = reader.ReadToEnd();
                        // A reply that parses is read like the others, with errorCode 200 meaning
                        // success.
                        globalData = JsonConvert.DeserializeObject<GlobalData>(body);
                        pResult.Success = globalData.errorCode == (int)ERRORCODE.SUCCESS;
                        pResult.RetCode = globalData.errorCode;
                        pResult.RetMsg = "";
                        pResult.RowData = body;
                    }
                }

            }
            catch (WebException e)
            {
                // An unreachable plain-HTTP endpoint shows up here as a WebException, mapped into
                // the returned result with globalData left null.
                pResult = ExceptionResponse.ReturnException(e, pResult);
            }

            return pResult;
        }
        #endregion
    }
}
