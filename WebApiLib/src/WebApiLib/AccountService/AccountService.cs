/*
 * Wraps an account-management HTTP API, one method per endpoint. Each method appends a fixed path
 * to the base URL held in strURL and sends the caller's token in an X-Auth-Token header. The
 * request body is either URL-encoded form fields, a JSON-serialized object, a multipart file, or
 * nothing. A successful response body is deserialized into a typed object, returned through an out
 * parameter (or a tuple in the async variant), and its errorCode, message and raw text are copied
 * into a WebApiResult. HTTP error statuses arrive as a WebException that carries a response; they
 * yield the HTTP status code and the raw error body. Failures with no response yield the
 * WebExceptionStatus number and the exception message. Only WebException is caught, and the only
 * state shared between calls is the base URL fixed at construction.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;


namespace WebApiLib
{
    /// <summary>
    /// Holds nothing but the base URL, so its methods do not depend on each other; each call builds
    /// a fresh WebRequest, sends it, and discards it before returning.
    /// </summary>
    class AccountService
    {
        /// <summary>
        /// Base address that every endpoint path is joined to by plain string concatenation; a base
        /// value "B" yields URLs such as "B/api/admin/account/create_account", so a trailing slash
        /// here would produce a doubled slash in every request.
        /// </summary>
        private string strURL = "";

        /// <summary>
        /// Stores the base URL exactly as given; nothing is checked here, so a malformed value only
        /// surfaces when WebRequest.Create runs inside one of the methods.
        /// </summary>
        public AccountService(string strURL)
        {
            this.strURL = strURL;
        }

        /// <summary>
        /// Creates an account by posting accountData as JSON to create_account and parses the reply
        /// as GlobalData. Success needs two things: a successful HTTP status, because GetResponse
        /// throws otherwise, and errorCode 200 inside the body. For example, HTTP 200 with
        /// {"errorCode":403,...} ends with Success false and RetCode 403.
        /// </summary>
        public WebApiResult Admin_CreateAccount(string strToken, AccountData accountData, out GlobalData globalData)
        {
            // An out parameter must be assigned on every path; starting at null means the caller
            // gets null whenever no reply body was parsed, including every caught WebException.
            globalData = null;
            WebApiResult wResult = new WebApiResult();

            // Success starts false so that any path that never reaches the errorCode comparison,
            // such as a caught exception, still reports failure.
            wResult.Success = false;
            try
            {
                // Absolute endpoint address: base URL plus the create_account path.
                string strCrateAccount = strURL + "/api/admin/account/create_account";
                // For an http or https address, WebRequest.Create returns an HttpWebRequest; the
                // catch blocks below rely on this when they cast ex.Response to HttpWebResponse.
                WebRequest req = WebRequest.Create(strCrateAccount);
                req.ContentType = "application/json";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                // The single-string overload of Headers.Add splits "name:value" at the colon, so
                // this adds an X-Auth-Token header whose value is the raw token text.
                req.Headers.Add("X-Auth-Token:" + strToken);
                // The method must be POST before GetRequestStream is called; HttpWebRequest
                // refuses to send a request body with the default GET verb.
                req.Method = "POST";
                try
                {
                    // Default Newtonsoft settings are used, so property names go out as declared
                    // on AccountData and null properties are written as JSON null rather than
                    // omitted.
                    string formDataStr = JsonConvert.SerializeObject(accountData);   // Newtonsoft.Json
                    // The body is measured in UTF-8 bytes, not characters; a three-character CJK
                    // display name, for instance, occupies nine bytes of the payload.
                    byte[] byteArray = Encoding.UTF8.GetBytes(formDataStr);      //轉成byte[]
                    // Opening the request stream starts the connection, so failures such as name
                    // resolution or connection refusal first appear here as a WebException without
                    // a response, handled by the middle catch.
                    var stream = req.GetRequestStream();
                    stream.Write(byteArray, 0, byteArray.Length);
                    // Closing the stream completes the request body; GetResponse below sends
                    // nothing more.
                    stream.Close();
                    try
                    {
                        // Timeout is in milliseconds and comes from the shared GlobalSetting. If
                        // it expires during GetResponse, the WebException has Status Timeout (14)
                        // and no Response, so the filtered catch skips it and the next catch
                        // reports RetCode 14.
                        req.Timeout = GlobalSetting.TimeOutMilliSecond;
                        // For 4xx and 5xx statuses GetResponse throws a WebException whose
                        // Response is set, so only successful HTTP replies reach the parsing
                        // below.
                        WebResponse resp = req.GetResponse();
                        if (resp != null)
                        {
                            // Reads the body with StreamReader's default encoding handling, which
                            // is UTF-8 unless a byte-order mark says otherwise.
                            StreamReader sr = new StreamReader(resp.GetResponseStream());
                            if (sr != null)
                            {
                                string streamtoStr = sr.ReadToEnd();
                                // Deserializes the whole body. An empty body gives null, and the
                                // NullReferenceException from reading errorCode on the next line
                                // is not a WebException, so it reaches the caller.
                                globalData = JsonConvert.DeserializeObject<GlobalData>(streamtoStr);
                                // Success is judged by errorCode inside the JSON rather than by
                                // the HTTP status. globalData stays populated even when this
                                // comparison fails, so callers can still read message.
                                wResult.Success = globalData.errorCode == 200;
                                wResult.RetCode = globalData.errorCode;
                                wResult.RetMsg = globalData.message;
                                // RowData keeps the raw JSON text, so callers can read fields that
                                // GlobalData does not map.
                                wResult.RowData = streamtoStr;
                            }
                        }

                    }
                    catch (WebException ex) when (ex.Response != null)
                    {
                        // The filter admits only failures that came with an HTTP response (for
                        // example 401 or 500); the using block disposes that response once the
                        // error body has been read.
                        using (WebResponse response = ex.Response)
                        {
                            // This cast holds because the request was created from an http or
                            // https URL.
                            HttpWebResponse httpResponse = (HttpWebResponse)response;
                            // RetCode first takes the HTTP status number, for example 401 for an
                            // unauthorised call.
                            wResult.RetCode = (int)httpResponse.StatusCode;
                            using (Stream data = response.GetResponseStream())
                            using (var reader = new StreamReader(data))
                            {
                                // The error body is passed through as text, unparsed, so RetMsg
                                // holds whatever the server sent, whether JSON, HTML or plain
                                // text.
                                string text = reader.ReadToEnd();
                                wResult.RetMsg = text;
                                // Inside this filter ex.Response is non-null, so the conditional
                                // always takes the status branch; a 500 reply leaves RetCode at
                                // 500.
                                wResult.RetCode = (int)(ex.Response == null ? HttpStatusCode.NotImplemented : ((HttpWebResponse)ex.Response).StatusCode);
                                wResult.Success = false;
                            }
                        }
                    }
                }
                catch (WebException ex)
                {
                    // RetCode becomes a WebExceptionStatus value such as NameResolutionFailure
                    // (1), ConnectFailure (2) or Timeout (14); these stay below 100, which keeps
                    // them apart from the HTTP codes set in the handler above.
                    wResult.RetCode = (int)ex.Status;
                    wResult.RetMsg = ex.Message;
                    wResult.Success = false;
                }
            }
            catch (WebException ex)
            {
                // Catches WebExceptions raised outside the middle try and records them the same
                // way: status number and exception message.
                wResult.RetCode = (int)ex.Status;
                wResult.RetMsg = ex.Message;
                wResult.Success = false;
            }
            // Returned on every path; the out parameter carries the parsed body only when one was
            // read.
            return wResult;
        }

        /// <summary>
        /// Assigns an inheritor account by posting userGuid and inheritorAccountGuid as form fields
        /// to assign_inheritor_account; the reply is parsed into GlobalData and judged by errorCode
        /// 200.
        /// </summary>
        public WebApiResult Admin_Assign_inheritor_account(string strToken, string strUserGuid, string strinheritorAccountGuid, out GlobalData globalData)
        {
            // Left null unless a reply body is deserialized below.
            globalData = null;
            WebApiResult wResult = new WebApiResult();

            // The request is built before the try. Only WebException is caught in any case, so a
            // malformed base URL raises UriFormatException to the caller.
            string strAssign = strURL + "/api/admin/account/assign_inheritor_account";
            WebRequest req = WebRequest.Create(strAssign);
            // The form content type tells the server to parse the body as name=value pairs joined
            // by '&'.
            req.ContentType = "application/x-www-form-urlencoded";
            req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
            req.Headers.Add("X-Auth-Token:" + strToken);
            req.Method = "POST";
            try
            {
                // Both values are concatenated without UrlEncode, so they must not contain '&',
                // '=', '+' or '%' if the fields are to stay separate. For example, "u1" and "u2"
                // produce "userGuid=u1&inheritorAccountGuid=u2".
                string strFormData = "userGuid=" + strUserGuid + "&inheritorAccountGuid=" + strinheritorAccountGuid;
                // ASCII GUID text converts to one byte per character, so the 36-character body of
                // the example above is 36 bytes.
                byte[] formData = Encoding.UTF8.GetBytes(strFormData);      //轉成byte[]

                // A connection failure while opening this stream raises a WebException with no
                // response, which the outer catch records as a status number.
                var stream = req.GetRequestStream();
                stream.Write(formData, 0, formData.Length);
                stream.Close();
                try
                {
                    // The shared timeout applies to waiting for the response below.
                    req.Timeout = GlobalSetting.TimeOutMilliSecond;
                    WebResponse resp = req.GetResponse();
                    if (resp != null)
                    {
                        StreamReader sr = new StreamReader(resp.GetResponseStream());
                        if (sr != null)
                        {
                            string streamtoStr = sr.ReadToEnd();
                            globalData = JsonConvert.DeserializeObject<GlobalData>(streamtoStr);
                            // An HTTP 200 reply whose JSON carries errorCode 403 yields Success
                            // false, RetCode 403 and RetMsg set to the server's message.
                            wResult.Success = globalData.errorCode == 200;
                            wResult.RetCode = globalData.errorCode;
                            wResult.RetMsg = globalData.message;
                            // The raw reply text is kept alongside the parsed object.
                            wResult.RowData = streamtoStr;
                        }
                    }
                }
                catch (WebException ex) when (ex.Response != null)
                {
                    // Entered only when the server answered with an error status; the status code
                    // and raw body replace anything set earlier.
                    using (WebResponse response = ex.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        wResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string text = reader.ReadToEnd();
                            wResult.RetMsg = text;
                            // With the response known to be present, this resolves to the same
                            // status read just above.
                            wResult.RetCode = (int)(ex.Response == null ? HttpStatusCode.NotImplemented : ((HttpWebResponse)ex.Response).StatusCode);
                            wResult.Success = false;
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                // Records the WebExceptionStatus number and the exception text for failures that
                // produced no HTTP response, such as DNS or connect errors.
                if (ex != null)
                {
                    wResult.RetCode = (int)ex.Status;
                    wResult.RetMsg = ex.Message;
                }
                else
                {
                    wResult.RetMsg = "Server Not Connection";
                }
                // Every failure path through this handler ends with Success false.
                wResult.Success = false;
            }
            return wResult;
        }

        /// <summary>
        /// Deletes one account by posting its guid as a form field to delete_account; the
        /// GlobalData reply decides Success through errorCode.
        /// </summary>
        public WebApiResult Admin_DeleteAccount(string strToken, string strGuid, out GlobalData globalData)
        {
            // Stays null when the call fails before a body is read.
            globalData = null;
            WebApiResult wResult = new WebApiResult();
            // Endpoint address for a single-account delete.
            string strDeleteAccount = strURL + "/api/admin/account/delete_account";
            WebRequest req = WebRequest.Create(strDeleteAccount);
            req.ContentType = "application/x-www-form-urlencoded";
            req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
            req.Headers.Add("X-Auth-Token:" + strToken);
            req.Method = "POST";
            try
            {
                // The guid is inserted as given, without encoding; "guid=abc" is an 8-byte body.
                string formData = "guid=" + strGuid;
                byte[] postData = Encoding.UTF8.GetBytes(formData);      //轉成byte[]

                // Writing and closing the body happens before GetResponse, so the full form is
                // sent before the reply is awaited.
                var stream = req.GetRequestStream();
                stream.Write(postData, 0, postData.Length);
                stream.Close();
                try
                {
                    // The same shared timeout used by every synchronous method bounds the wait for
                    // the reply.
                    req.Timeout = GlobalSetting.TimeOutMilliSecond;
                    WebResponse resp = req.GetResponse();
                    if (resp != null)
                    {
                        StreamReader sr = new StreamReader(resp.GetResponseStream());
                        if (sr != null)
                        {
                            string streamtoStr = sr.ReadToEnd();
                            globalData = JsonConvert.DeserializeObject<GlobalData>(streamtoStr);
                            // An HTTP 200 reply with errorCode 460 gives Success false and RetCode
                            // 460, while globalData still holds the parsed body for inspection.
                            wResult.Success = globalData.errorCode == 200;
                            wResult.RetCode = globalData.errorCode;
                            wResult.RetMsg = globalData.message;
                            // The raw JSON is kept even when errorCode signals failure.
                            wResult.RowData = streamtoStr;
                        }
                    }
                }
                catch (WebException ex) when (ex.Response != null)
                {
                    // HTTP-level rejections, for example 401 for a bad token, are handled here,
                    // and their body text becomes RetMsg.
                    using (WebResponse response = ex.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        wResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string text = reader.ReadToEnd();
                            wResult.RetMsg = text;
                            // Resolves to the HTTP status, because this block runs only when a
                            // response exists.
                            wResult.RetCode = (int)(ex.Response == null ? HttpStatusCode.NotImplemented : ((HttpWebResponse)ex.Response).StatusCode);
                            wResult.Success = false;
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                // Transport-level failures end here with a small WebExceptionStatus code and the
                // exception message.
                if (ex != null)
                {
                    wResult.RetCode = (int)ex.Status;
                    wResult.RetMsg = ex.Message;
                }
                else
                {
                    wResult.RetMsg = "Server Not Connection";
                }
                // Failure is reported however the exception arose.
                wResult.Success = false;
            }
            return wResult;
        }

        /// <summary>
        /// Deletes several accounts by posting deleteAccountsData as JSON to delete_accounts; the
        /// reply is parsed as AccountsData rather than GlobalData.
        /// </summary>
        public WebApiResult Admin_DeleteAccounts(string strToken, DeleteAccountsData deleteAccountsData, out AccountsData accountsData)
        {
            // The out value is set only after a reply body has been deserialized.
            accountsData = null;
            WebApiResult wResult = new WebApiResult();

            // Success defaults to false until errorCode is checked.
            wResult.Success = false;
            string strDeleteAccounts = strURL + "/api/admin/account/delete_accounts";
            WebRequest req = WebRequest.Create(strDeleteAccounts);
            // The JSON content type matches the serialized object written below.
            req.ContentType = "application/json";
            req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
            req.Headers.Add("X-Auth-Token:" + strToken);
            req.Method = "POST";
            try
            {
                // The whole DeleteAccountsData object is serialized with default settings; null
                // members go out as JSON null.
                string formDataStr = JsonConvert.SerializeObject(deleteAccountsData);   // Newtonsoft.Json
                // The byte count, not the string length, is what the stream write uses, which
                // matters for any non-ASCII content.
                byte[] formData = Encoding.UTF8.GetBytes(formDataStr);      //轉成byte[]

                // The request stream opens the connection; connect failures surface here as
                // WebException without a response.
                var stream = req.GetRequestStream();
                stream.Write(formData, 0, formData.Length);
                stream.Close();
                try
                {
                    // The shared timeout governs the wait for the server's reply.
                    req.Timeout = GlobalSetting.TimeOutMilliSecond;
                    WebResponse resp = req.GetResponse();
                    if (resp != null)
                    {
                        StreamReader sr = new StreamReader(resp.GetResponseStream());
                        if (sr != null)
                        {
                            string streamtoStr = sr.ReadToEnd();
                            // The reply body is mapped onto AccountsData, and its errorCode and
                            // message are read directly below.
                            accountsData = JsonConvert.DeserializeObject<AccountsData>(streamtoStr);
                            // A body with errorCode 200 means success; any other value, for
                            // example 500, leaves Success false and RetCode 500.
                            wResult.Success = accountsData.errorCode == 200;
                            wResult.RetCode = accountsData.errorCode;
                            wResult.RetMsg = accountsData.message;
                            wResult.RowData = streamtoStr;
                        }
                    }
                }
                catch (WebException ex) when (ex.Response != null)
                {
                    // The error body from the server is preserved verbatim in RetMsg.
                    using (WebResponse response = ex.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        wResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string text = reader.ReadToEnd();
                            wResult.RetMsg = text;
                            wResult.RetCode = (int)(ex.Response == null ? HttpStatusCode.NotImplemented : ((HttpWebResponse)ex.Response).StatusCode);
                            wResult.Success = false;
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                // Failures without an HTTP response report the WebExceptionStatus value, for
                // example 14 for a timeout.
                if (ex != null)
                {
                    wResult.RetCode = (int)ex.Status;
                    wResult.RetMsg = ex.Message;
                }
                else
                {
                    wResult.RetMsg = "Server Not Connection";
                }
                wResult.Success = false;
            }
            return wResult;
        }

        /// <summary>
        /// Fetches one account by posting its guid to get_account and parses the reply as
        /// OneAccountData.
        /// </summary>
        public WebApiResult Admin_GetAccount(string strToken, string strGuid, out OneAccountData accountData)
        {
            // Null until a reply body is parsed.
            accountData = null;
            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;
            string strGetAccount = strURL + "/api/admin/account/get_account";
            WebRequest req = WebRequest.Create(strGetAccount);
            // The form content type pairs with the "guid=" body built below.
            req.ContentType = "application/x-www-form-urlencoded";
            req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
            req.Headers.Add("X-Auth-Token:" + strToken);
            req.Method = "POST";
            try
            {
                // The guid is sent unencoded, as the only form field.
                string strPostData = "guid=" + strGuid;
                byte[] postData = Encoding.UTF8.GetBytes(strPostData);      //轉成byte[]

                // Writes the form body; the stream is closed before waiting for the reply.
                var stream = req.GetRequestStream();
                stream.Write(postData, 0, postData.Length);
                stream.Close();
                try
                {
                    // The timeout is set just before the blocking GetResponse call.
                    req.Timeout = GlobalSetting.TimeOutMilliSecond;
                    WebResponse resp = req.GetResponse();
                    if (resp != null)
                    {
                        StreamReader sr = new StreamReader(resp.GetResponseStream());
                        if (sr != null)
                        {
                            string streamtoStr = sr.ReadToEnd();
                            // The account reply is mapped onto OneAccountData, and its errorCode
                            // drives Success on the next line.
                            accountData = JsonConvert.DeserializeObject<OneAccountData>(streamtoStr);
                            // Success is true only for errorCode 200; the parsed account object is
                            // returned either way.
                            wResult.Success = accountData.errorCode == 200;
                            wResult.RetCode = accountData.errorCode;
                            wResult.RetMsg = accountData.message;
                            // The raw JSON is kept so callers can read fields that OneAccountData
                            // does not map.
                            wResult.RowData = streamtoStr;
                        }
                    }
                }
                catch (WebException ex) when (ex.Response != null)
                {
                    // A server error reply supplies both the HTTP code and the raw body text.
                    using (WebResponse response = ex.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        wResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string text = reader.ReadToEnd();
                            wResult.RetMsg = text;
                            wResult.RetCode = (int)(ex.Response == null ? HttpStatusCode.NotImplemented : ((HttpWebResponse)ex.Response).StatusCode);
                            wResult.Success = false;
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                // Without a response, RetCode is a WebExceptionStatus number rather than an HTTP
                // code.
                if (ex != null)
                {
                    wResult.RetCode = (int)ex.Status;
                    wResult.RetMsg = ex.Message;
                }
                else
                {
                    wResult.RetMsg = "Server Not Connection";
                }
                wResult.Success = false;
            }
            return wResult;
        }

        /// <summary>
        /// Posts a guid to get_account_boss and parses the reply into the same OneAccountData shape
        /// used by get_account.
        /// </summary>
        public WebApiResult Admin_GetAccountBoss(string strToken, string strGuid, out OneAccountData accountData)
        {
            // Assigned only from a parsed reply.
            accountData = null;
            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;
            // Same form layout as get_account; only the path differs.
            string strGetAccountBoss = strURL + "/api/admin/account/get_account_boss";
            WebRequest req = WebRequest.Create(strGetAccountBoss);
            req.ContentType = "application/x-www-form-urlencoded";
            req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
            req.Headers.Add("X-Auth-Token:" + strToken);
            req.Method = "POST";
            try
            {
                // A single unencoded guid field.
                string strPostData = "guid=" + strGuid;
                byte[] postData = Encoding.UTF8.GetBytes(strPostData);      //轉成byte[]

                // Body is written and closed before the response is requested.
                var stream = req.GetRequestStream();
                stream.Write(postData, 0, postData.Length);
                stream.Close();
                try
                {
                    req.Timeout = GlobalSetting.TimeOutMilliSecond;
                    WebResponse resp = req.GetResponse();
                    if (resp != null)
                    {
                        StreamReader sr = new StreamReader(resp.GetResponseStream());
                        if (sr != null)
                        {
                            string streamtoStr = sr.ReadToEnd();
                            // The reply is read into OneAccountData, so the result has the same
                            // shape as a single-account lookup.
                            accountData = JsonConvert.DeserializeObject<OneAccountData>(streamtoStr);
                            // errorCode 200 means success; for example, errorCode 403 gives
                            // Success false and RetCode 403.
                            wResult.Success = accountData.errorCode == 200;
                            wResult.RetCode = accountData.errorCode;
                            wResult.RetMsg = accountData.message;
                            wResult.RowData = streamtoStr;
                        }
                    }
                }
                catch (WebException ex) when (ex.Response != null)
                {
                    // HTTP error replies are reported with their status and raw body.
                    using (WebResponse response = ex.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        wResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string text = reader.ReadToEnd();
                            wResult.RetMsg = text;
                            wResult.RetCode = (int)(ex.Response == null ? HttpStatusCode.NotImplemented : ((HttpWebResponse)ex.Response).StatusCode);
                            wResult.Success = false;
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                // Network-level failures are reported with their status number and message.
                if (ex != null)
                {
                    wResult.RetCode = (int)ex.Status;
                    wResult.RetMsg = ex.Message;
                }
                else
                {
                    wResult.RetMsg = "Server Not Connection";
                }
                wResult.Success = false;
            }
            return wResult;
        }

        /// <summary>
        /// Fetches an account's logo with a GET to get_account_logo, passing the account GUID in
        /// the query string; the reply is JSON parsed as GlobalData.
        /// </summary>
        public WebApiResult Admin_GetAccountLogo(string strToken, string strGuid, out GlobalData globalData)
        {
            // Null unless the JSON reply is parsed.
            globalData = null;
            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;
            // The GUID is appended unencoded, so it must contain no '&', '#' or '?'; GUID "g1"
            // produces "…/get_account_logo?accountGuid=g1".
            string strGetLogoURL = strURL + "/api/admin/account/get_account_logo?accountGuid=" + strGuid;
            try
            {
                // Creating the request inside the try changes nothing for non-Web exceptions,
                // because only WebException is caught.
                WebRequest req = WebRequest.Create(strGetLogoURL);
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                // A GET sends no body, so no ContentType is set and GetResponse is the first
                // network step.
                req.Method = "GET";
                try
                {
                    // The timeout covers the whole exchange, since GetResponse here also opens the
                    // connection.
                    req.Timeout = GlobalSetting.TimeOutMilliSecond;
                    WebResponse resp = req.GetResponse();
                    if (resp != null)
                    {
                        StreamReader sr = new StreamReader(resp.GetResponseStream());
                        if (sr != null)
                        {
                            string streamtoStr = sr.ReadToEnd();
                            // The logo payload, whatever its form in the JSON, can only be reached
                            // through globalData or RowData.
                            globalData = JsonConvert.DeserializeObject<GlobalData>(streamtoStr);
                            // As elsewhere, HTTP success alone is not enough; errorCode must be
                            // 200.
                            wResult.Success = globalData.errorCode == 200;
                            wResult.RetCode = globalData.errorCode;
                            wResult.RetMsg = globalData.message;
                            wResult.RowData = streamtoStr;
                        }
                    }
                }
                catch (WebException ex) when (ex.Response != null)
                {
                    // Error replies from the server, such as 401, are captured with their text.
                    using (WebResponse response = ex.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        wResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string text = reader.ReadToEnd();
                            wResult.RetMsg = text;
                            wResult.RetCode = (int)(ex.Response == null ? HttpStatusCode.NotImplemented : ((HttpWebResponse)ex.Response).StatusCode);
                            wResult.Success = false;
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                // DNS, connect and timeout failures all land here, because a GET has no earlier
                // stream step that could fail.
                if (ex != null)
                {
                    wResult.RetCode = (int)ex.Status;
                    wResult.RetMsg = ex.Message;
                }
                else
                {
                    wResult.RetMsg = "Server Not Connection";
                }
                wResult.Success = false;
            }
            return wResult;
        }

        /// <summary>
        /// Same GET pattern as get_account_logo, but against get_account_logo_base64; the reply is
        /// again parsed as GlobalData.
        /// </summary>
        public WebApiResult Admin_GetAccountLogoBase64(string strToken, string strGuid, out GlobalData globalData)
        {
            // Null unless a reply body is parsed.
            globalData = null;
            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;
            // The account GUID travels unencoded in the query string.
            string strGetLogoURL = strURL + "/api/admin/account/get_account_logo_base64?accountGuid=" + strGuid;
            try
            {
                WebRequest req = WebRequest.Create(strGetLogoURL);
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                // GET with no body, so GetResponse is the only network call.
                req.Method = "GET";
                try
                {
                    req.Timeout = GlobalSetting.TimeOutMilliSecond;
                    WebResponse resp = req.GetResponse();
                    if (resp != null)
                    {
                        StreamReader sr = new StreamReader(resp.GetResponseStream());
                        if (sr != null)
                        {
                            string streamtoStr = sr.ReadToEnd();
                            // The reply body, which carries the base64 logo in some field, is kept
                            // whole in RowData and parsed into GlobalData.
                            globalData = JsonConvert.DeserializeObject<GlobalData>(streamtoStr);
                            // Success depends on errorCode 200 in that JSON.
                            wResult.Success = globalData.errorCode == 200;
                            wResult.RetCode = globalData.errorCode;
                            wResult.RetMsg = globalData.message;
                            wResult.RowData = streamtoStr;
                        }
                    }
                }
                catch (WebException ex) when (ex.Response != null)
                {
                    // Server error statuses are reported with their raw body.
                    using (WebResponse response = ex.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        wResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string text = reader.ReadToEnd();
                            wResult.RetMsg = text;
                            wResult.RetCode = (int)(ex.Response == null ? HttpStatusCode.NotImplemented : ((HttpWebResponse)ex.Response).StatusCode);
                            wResult.Success = false;
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                // Transport failures yield a small status code and the exception text.
                if (ex != null)
                {
                    wResult.RetCode = (int)ex.Status;
                    wResult.RetMsg = ex.Message;
                }
                else
                {
                    wResult.RetMsg = "Server Not Connection";
                }
                wResult.Success = false;
            }
            return wResult;
        }

        /// <summary>
        /// Lists an account's subordinates by posting its guid to get_account_subordinates; the
        /// reply is parsed as AccountsData.
        /// </summary>
        public WebApiResult Admin_GetAccountSubordinates(string strToken, string strGuid, out AccountsData accountsData)
        {
            // Null until parsed.
            accountsData = null;
            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;
            string strGetAccountSubordinates = strURL + "/api/admin/account/get_account_subordinates";
            try
            {
                // Unlike some sibling methods, the request is created inside the try, so a
                // WebException at any step, including GetRequestStream, reaches the outer handler.
                WebRequest req = WebRequest.Create(strGetAccountSubordinates);
                req.ContentType = "application/x-www-form-urlencoded";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                req.Method = "POST";
                // The guid is the only form field and is sent unencoded.
                string strPostData = "guid=" + strGuid;
                byte[] postData = Encoding.UTF8.GetBytes(strPostData);      //轉成byte[]

                // Sending the form opens the connection.
                var stream = req.GetRequestStream();
                stream.Write(postData, 0, postData.Length);
                stream.Close();
                try
                {
                    // The wait for the response is bounded by the shared timeout.
                    req.Timeout = GlobalSetting.TimeOutMilliSecond;
                    WebResponse resp = req.GetResponse();
                    if (resp != null)
                    {
                        StreamReader sr = new StreamReader(resp.GetResponseStream());
                        if (sr != null)
                        {
                            string streamtoStr = sr.ReadToEnd();
                            // The subordinate list arrives as AccountsData, the same type returned
                            // by get_accounts.
                            accountsData = JsonConvert.DeserializeObject<AccountsData>(streamtoStr);
                            // errorCode 200 gives Success true; any other value is copied into
                            // RetCode.
                            wResult.Success = accountsData.errorCode == 200;
                            wResult.RetCode = accountsData.errorCode;
                            wResult.RetMsg = accountsData.message;
                            wResult.RowData = streamtoStr;
                        }
                    }
                }
                catch (WebException ex) when (ex.Response != null)
                {
                    // Error replies keep their HTTP status and body text.
                    using (WebResponse response = ex.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        wResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string text = reader.ReadToEnd();
                            wResult.RetMsg = text;
                            wResult.RetCode = (int)(ex.Response == null ? HttpStatusCode.NotImplemented : ((HttpWebResponse)ex.Response).StatusCode);
                            wResult.Success = false;
                        }
                    }
                }
            }

            catch (WebException ex)
            {
                // No response means a network-level failure, reported by WebExceptionStatus.
                if (ex != null)
                {
                    wResult.RetCode = (int)ex.Status;
                    wResult.RetMsg = ex.Message;
                }
                else
                {
                    wResult.RetMsg = "Server Not Connection";
                }
                wResult.Success = false;
            }

            return wResult;
        }

        /// <summary>
        /// Posts to /api/account/get_accounts with a JSON content type but no body, and parses the
        /// reply as AccountsData.
        /// </summary>
        public WebApiResult Admin_GetAccounts(string strToken, out AccountsData accountsData)
        {
            // Stays null if no reply is parsed.
            accountsData = null;
            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;
            string strGetAccounts = strURL + "/api/account/get_accounts";
            try
            {
                WebRequest req = WebRequest.Create(strGetAccounts);
                // The content type is declared even though nothing is written to the request
                // stream.
                req.ContentType = "application/json";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                // No body is written; the path and token header make up the whole request.
                req.Method = "POST";
                try
                {
                    // GetResponse is the first network call here, so connect failures and timeouts
                    // both surface from it.
                    req.Timeout = GlobalSetting.TimeOutMilliSecond;
                    WebResponse resp = req.GetResponse();
                    if (resp != null)
                    {
                        StreamReader sr = new StreamReader(resp.GetResponseStream());
                        if (sr != null)
                        {
                            string streamtoStr = sr.ReadToEnd();
                            // The account list is deserialized; its errorCode decides Success.
                            accountsData = JsonConvert.DeserializeObject<AccountsData>(streamtoStr);
                            // For example, a reply with errorCode 460 and a message gives Success
                            // false, RetCode 460 and that message in RetMsg.
                            wResult.Success = accountsData.errorCode == 200;
                            wResult.RetCode = accountsData.errorCode;
                            wResult.RetMsg = accountsData.message;
                            wResult.RowData = streamtoStr;
                        }
                    }
                }
                catch (WebException ex) when (ex.Response != null)
                {
                    // An HTTP error status is captured as a code plus raw body.
                    using (WebResponse response = ex.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        wResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string text = reader.ReadToEnd();
                            wResult.RetMsg = text;
                            wResult.RetCode = (int)(ex.Response == null ? HttpStatusCode.NotImplemented : ((HttpWebResponse)ex.Response).StatusCode);
                            wResult.Success = false;
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                // With no response, the WebExceptionStatus number becomes RetCode.
                if (ex != null)
                {
                    wResult.RetCode = (int)ex.Status;
                    wResult.RetMsg = ex.Message;
                }
                else
                {
                    wResult.RetMsg = "Server Not Connection";
                }
                wResult.Success = false;
            }
            return wResult;
        }

        /// <summary>
        /// Posts to get_active_accounts with no body and parses the reply as AccountsData, in the
        /// same way as get_accounts.
        /// </summary>
        public WebApiResult Admin_GetActiveAccounts(string strToken, out AccountsData accountsData)
        {
            // Null unless parsed.
            accountsData = null;
            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;
            string strGetActiveAccounts = strURL + "/api/admin/account/get_active_accounts";
            try
            {
                WebRequest req = WebRequest.Create(strGetActiveAccounts);
                // A JSON content type is declared with an empty request body.
                req.ContentType = "application/json";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                // A POST with no request stream written; only headers are sent.
                req.Method = "POST";
                try
                {
                    // The shared timeout bounds GetResponse, which also performs the connect.
                    req.Timeout = GlobalSetting.TimeOutMilliSecond;
                    WebResponse resp = req.GetResponse();
                    if (resp != null)
                    {
                        StreamReader sr = new StreamReader(resp.GetResponseStream());
                        if (sr != null)
                        {
                            string streamtoStr = sr.ReadToEnd();
                            // Active accounts come back in the same AccountsData shape as the full
                            // list.
                            accountsData = JsonConvert.DeserializeObject<AccountsData>(streamtoStr);
                            // Success mirrors errorCode 200.
                            wResult.Success = accountsData.errorCode == 200;
                            wResult.RetCode = accountsData.errorCode;
                            wResult.RetMsg = accountsData.message;
                            wResult.RowData = streamtoStr;
                        }
                    }
                }
                catch (WebException ex) when (ex.Response != null)
                {
                    // HTTP error replies are reported with status and raw text.
                    using (WebResponse response = ex.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        wResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string text = reader.ReadToEnd();
                            wResult.RetMsg = text;
                            wResult.RetCode = (int)(ex.Response == null ? HttpStatusCode.NotImplemented : ((HttpWebResponse)ex.Response).StatusCode);
                            wResult.Success = false;
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                // Network failures are reported with a WebExceptionStatus code.
                if (ex != null)
                {
                    wResult.RetCode = (int)ex.Status;
                    wResult.RetMsg = ex.Message;
                }
                else
                {
                    wResult.RetMsg = "Server Not Connection";
                }
                wResult.Success = false;
            }
            return wResult;
        }

        /// <summary>
        /// Posts with no body to get_inherited_and_resigned_accounts and parses the reply as
        /// ResignedAccountsData. Unlike most methods here, any successfully read body counts as
        /// success, and a single unfiltered catch handles every WebException.
        /// </summary>
        public WebApiResult Admin_GetInheritedAndResignedAccounts(string strToken, out ResignedAccountsData resignedAccountsData)
        {
            // Null unless a reply body is parsed.
            resignedAccountsData = null;
            WebApiResult wResult = new WebApiResult();

            // The whole request is set up before the try, so only GetResponse and the reading are
            // guarded.
            string strGetInheritedAndResignedAccounts = strURL + "/api/admin/account/get_inherited_and_resigned_accounts";
            WebRequest req = WebRequest.Create(strGetInheritedAndResignedAccounts);
            req.ContentType = "application/json";
            req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
            req.Headers.Add("X-Auth-Token:" + strToken);
            // POST with no body, so the connection is opened by GetResponse.
            req.Method = "POST";
            try
            {
                // The timeout is applied to the only network call.
                req.Timeout = GlobalSetting.TimeOutMilliSecond;
                WebResponse resp = req.GetResponse();
                if (resp != null)
                {
                    StreamReader sr = new StreamReader(resp.GetResponseStream());
                    if (sr != null)
                    {
                        string streamtoStr = sr.ReadToEnd();
                        // The reply is deserialized into ResignedAccountsData.
                        resignedAccountsData = JsonConvert.DeserializeObject<ResignedAccountsData>(streamtoStr);
                        // Success and RetCode are fixed at true and 200 whenever a body was read,
                        // without looking at errorCode; a reply with errorCode 403 still reports
                        // Success true here, so callers must read resignedAccountsData.errorCode
                        // for the server's verdict.
                        wResult.Success = true;
                        wResult.RetCode = 200;
                        // The server's message is still passed through.
                        wResult.RetMsg = resignedAccountsData.message;
                        wResult.RowData = streamtoStr;
                    }
                }
            }
            catch (WebException ex)
            {
                // One catch handles every WebException here; when the server sent an error status,
                // RetCode and RetMsg come from that response.
                using (WebResponse response = ex.Response)
                {
                    HttpWebResponse httpResponse = (HttpWebResponse)response;
                    wResult.RetCode = (int)httpResponse.StatusCode;
                    using (Stream data = response.GetResponseStream())
                    using (var reader = new StreamReader(data))
                    {
                        string text = reader.ReadToEnd();
                        wResult.RetMsg = text;
                        // Yields the HTTP status taken from ex.Response.
                        wResult.RetCode = (int)(ex.Response == null ? HttpStatusCode.NotImplemented : ((HttpWebResponse)ex.Response).StatusCode);
                        wResult.Success = false;
                    }
                }
            }
            return wResult;
        }

        /// <summary>
        /// Same shape as the inherited-and-resigned query, against
        /// get_non_inherited_and_resigned_accounts: no body, ResignedAccountsData reply, and
        /// success assumed once a body is read.
        /// </summary>
        public WebApiResult Admin_GetNonInheritedAndResignedAccounts(string strToken, out ResignedAccountsData resignedAccountsData)
        {
            // Null unless parsed.
            resignedAccountsData = null;
            WebApiResult wResult = new WebApiResult();

            // Endpoint for resigned accounts that have no inheritor assigned, going by its path.
            string strGetNonInheritedAndResignedAccounts = strURL + "/api/admin/account/get_non_inherited_and_resigned_accounts";
            WebRequest req = WebRequest.Create(strGetNonInheritedAndResignedAccounts);
            req.ContentType = "application/json";
            req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
            req.Headers.Add("X-Auth-Token:" + strToken);
            // Body-less POST; headers alone are sent.
            req.Method = "POST";
            try
            {
                // Bounds the single network call.
                req.Timeout = GlobalSetting.TimeOutMilliSecond;
                WebResponse resp = req.GetResponse();
                if (resp != null)
                {
                    StreamReader sr = new StreamReader(resp.GetResponseStream());
                    if (sr != null)
                    {
                        string streamtoStr = sr.ReadToEnd();
                        // The reply maps onto the same ResignedAccountsData type as the inherited
                        // variant.
                        resignedAccountsData = JsonConvert.DeserializeObject<ResignedAccountsData>(streamtoStr);
                        // As in the inherited variant, a read body sets Success true and RetCode
                        // 200 whatever errorCode it holds.
                        wResult.Success = true;
                        wResult.RetCode = 200;
                        wResult.RetMsg = resignedAccountsData.message;
                        wResult.RowData = streamtoStr;
                    }
                }
            }
            catch (WebException ex)
            {
                // Every WebException is handled by this one catch, using the response's status and
                // body.
                using (WebResponse response = ex.Response)
                {
                    HttpWebResponse httpResponse = (HttpWebResponse)response;
                    wResult.RetCode = (int)httpResponse.StatusCode;
                    using (Stream data = response.GetResponseStream())
                    using (var reader = new StreamReader(data))
                    {
                        string text = reader.ReadToEnd();
                        wResult.RetMsg = text;
                        // Resolves to the HTTP status of ex.Response.
                        wResult.RetCode = (int)(ex.Response == null ? HttpStatusCode.NotImplemented : ((HttpWebResponse)ex.Response).StatusCode);
                        wResult.Success = false;
                    }
                }
            }
            return wResult;
        }

        /// <summary>
        /// Posts with no body to get_resigned_accounts and parses ResignedAccountsData; unlike the
        /// two methods above, Success follows errorCode.
        /// </summary>
        public WebApiResult Admin_GetResignedAccounts(string strToken, out ResignedAccountsData accountsData)
        {
            // Null until parsed.
            accountsData = null;
            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;
            string strGetResignedAccounts = strURL + "/api/admin/account/get_resigned_accounts";
            try
            {
                WebRequest req = WebRequest.Create(strGetResignedAccounts);
                req.ContentType = "application/json";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                // A body-less POST with a JSON content type.
                req.Method = "POST";
                try
                {
                    // GetResponse performs both the connect and the wait, under the shared
                    // timeout.
                    req.Timeout = GlobalSetting.TimeOutMilliSecond;
                    WebResponse resp = req.GetResponse();
                    if (resp != null)
                    {
                        StreamReader sr = new StreamReader(resp.GetResponseStream());
                        if (sr != null)
                        {
                            string streamtoStr = sr.ReadToEnd();
                            // The out parameter is named accountsData but holds a
                            // ResignedAccountsData.
                            accountsData = JsonConvert.DeserializeObject<ResignedAccountsData>(streamtoStr);
                            // Success needs errorCode 200; errorCode 461, for example, gives
                            // Success false and RetCode 461.
                            wResult.Success = accountsData.errorCode == 200;
                            wResult.RetCode = accountsData.errorCode;
                            wResult.RetMsg = accountsData.message;
                            wResult.RowData = streamtoStr;
                        }
                    }
                }
                catch (WebException ex) when (ex.Response != null)
                {
                    // Error-status replies are recorded with their code and body.
                    using (WebResponse response = ex.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        wResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string text = reader.ReadToEnd();
                            wResult.RetMsg = text;
                            wResult.RetCode = (int)(ex.Response == null ? HttpStatusCode.NotImplemented : ((HttpWebResponse)ex.Response).StatusCode);
                            wResult.Success = false;
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                // Transport failures are recorded as a WebExceptionStatus number.
                if (ex != null)
                {
                    wResult.RetCode = (int)ex.Status;
                    wResult.RetMsg = ex.Message;
                }
                else
                {
                    wResult.RetMsg = "Server Not Connection";
                }
                wResult.Success = false;
            }
            return wResult;
        }

        /// <summary>
        /// Fetches the role list by posting with no body to get_user_roles; the reply is parsed as
        /// UserRolesData.
        /// </summary>
        public WebApiResult Admin_GetUserRoles(string strToken, out UserRolesData userRolesData)
        {
            // Null until parsed.
            userRolesData = null;
            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;
            string strGetUserRoles = strURL + "/api/admin/account/get_user_roles";
            try
            {
                WebRequest req = WebRequest.Create(strGetUserRoles);
                req.ContentType = "application/json";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                // Only the token and path are sent.
                req.Method = "POST";
                try
                {
                    // The shared timeout applies to the one blocking call.
                    req.Timeout = GlobalSetting.TimeOutMilliSecond;
                    WebResponse resp = req.GetResponse();
                    if (resp != null)
                    {
                        StreamReader sr = new StreamReader(resp.GetResponseStream());
                        if (sr != null)
                        {
                            string streamtoStr = sr.ReadToEnd();
                            // The role list is deserialized, and errorCode decides the outcome
                            // below.
                            userRolesData = JsonConvert.DeserializeObject<UserRolesData>(streamtoStr);
                            // errorCode 200 gives Success true; any other value is surfaced
                            // through RetCode.
                            wResult.Success = userRolesData.errorCode == 200;
                            wResult.RetCode = userRolesData.errorCode;
                            wResult.RetMsg = userRolesData.message;
                            wResult.RowData = streamtoStr;
                        }
                    }
                }
                catch (WebException ex) when (ex.Response != null)
                {
                    // Server-side rejections keep their HTTP status and body text.
                    using (WebResponse response = ex.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        wResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string text = reader.ReadToEnd();
                            wResult.RetMsg = text;
                            wResult.RetCode = (int)(ex.Response == null ? HttpStatusCode.NotImplemented : ((HttpWebResponse)ex.Response).StatusCode);
                            wResult.Success = false;
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                // Network failures are reported by status number.
                if (ex != null)
                {
                    wResult.RetCode = (int)ex.Status;
                    wResult.RetMsg = ex.Message;
                }
                else
                {
                    wResult.RetMsg = "Server Not Connection";
                }
                wResult.Success = false;
            }
            return wResult;
        }

        /// <summary>
        /// Marks one account as resigned by posting an accountGuid form field to
        /// set_account_status_to_resigned; the GlobalData reply is judged by errorCode.
        /// </summary>
        public WebApiResult Admin_SetAccountStatusToResigned(string strToken, string strGuid, out GlobalData globalData)
        {
            // Null until a reply body is parsed.
            globalData = null;
            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;
            string strSetAccountStatusToResigned = strURL + "/api/admin/account/set_account_status_to_resigned";
            try
            {
                WebRequest req = WebRequest.Create(strSetAccountStatusToResigned);
                req.ContentType = "application/x-www-form-urlencoded";
                // This method sends "application/json" in that header, without the charset suffix
                // used by most other methods.
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json");
                req.Headers.Add("X-Auth-Token:" + strToken);
                req.Method = "POST";

                // The field is named accountGuid here, not guid as in get_account; the value is
                // sent unencoded, so "a1" yields "accountGuid=a1".
                string strFormData = "accountGuid=" + strGuid;
                byte[] formData = Encoding.UTF8.GetBytes(strFormData);      //轉成byte[]

                // The form is written before any response is awaited.
                var stream = req.GetRequestStream();
                stream.Write(formData, 0, formData.Length);

                // Closing the stream completes the request body.
                stream.Close();
                try
                {
                    // The shared timeout bounds the wait.
                    req.Timeout = GlobalSetting.TimeOutMilliSecond;
                    WebResponse resp = req.GetResponse();
                    if (resp != null)
                    {
                        StreamReader sr = new StreamReader(resp.GetResponseStream());
                        if (sr != null)
                        {
                            string streamtoStr = sr.ReadToEnd();
                            // The reply is parsed as GlobalData.
                            globalData = JsonConvert.DeserializeObject<GlobalData>(streamtoStr);
                            // For example, errorCode 200 gives Success true and RetCode 200.
                            wResult.Success = globalData.errorCode == 200;
                            wResult.RetCode = globalData.errorCode;
                            wResult.RetMsg = globalData.message;
                            wResult.RowData = streamtoStr;
                        }
                    }
                }
                catch (WebException ex) when (ex.Response != null)
                {
                    // HTTP error replies are reported with their status and text.
                    using (WebResponse response = ex.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        wResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string text = reader.ReadToEnd();
                            wResult.RetMsg = text;
                            wResult.RetCode = (int)(ex.Response == null ? HttpStatusCode.NotImplemented : ((HttpWebResponse)ex.Response).StatusCode);
                            wResult.Success = false;
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                // Failures with no response report WebExceptionStatus and the message.
                if (ex != null)
                {
                    wResult.RetCode = (int)ex.Status;
                    wResult.RetMsg = ex.Message;
                }
                else
                {
                    wResult.RetMsg = "Server Not Connection";
                }
                wResult.Success = false;
            }
            return wResult;
        }

        /// <summary>
        /// Marks several accounts as resigned by posting a ResignedAccountListData object as JSON
        /// to set_accounts_status_to_resigned; the reply is deserialized into UserRolesData.
        /// </summary>
        public WebApiResult Admin_SetAccountsStatusToResigned(string strToken, ResignedAccountListData resignedAccountsData, out UserRolesData userRolesData)
        {
            // Null until a reply is parsed.
            userRolesData = null;
            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;
            string strSetAccountsStatusToResigned = strURL + "/api/admin/account/set_accounts_status_to_resigned";
            try
            {
                WebRequest req = WebRequest.Create(strSetAccountsStatusToResigned);
                req.ContentType = "application/json";
                // The header value has no charset suffix, as in the single-account variant.
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json");
                req.Headers.Add("X-Auth-Token:" + strToken);
                req.Method = "POST";

                // The account list is serialized with default Newtonsoft settings.
                string formDataStr = JsonConvert.SerializeObject(resignedAccountsData);   // Newtonsoft.Json
                byte[] formData = Encoding.UTF8.GetBytes(formDataStr);      //轉成byte[]

                // Writing the JSON body opens the connection.
                var stream = req.GetRequestStream();
                stream.Write(formData, 0, formData.Length);

                // The body is complete once the stream is closed.
                stream.Close();
                try
                {
                    req.Timeout = GlobalSetting.TimeOutMilliSecond;
                    WebResponse resp = req.GetResponse();
                    if (resp != null)
                    {
                        StreamReader sr = new StreamReader(resp.GetResponseStream());
                        if (sr != null)
                        {
                            string streamtoStr = sr.ReadToEnd();
                            // The reply goes into UserRolesData; only its errorCode and message
                            // are read here, and the rest stays available in RowData.
                            userRolesData = JsonConvert.DeserializeObject<UserRolesData>(streamtoStr);
                            // Success follows errorCode 200.
                            wResult.Success = userRolesData.errorCode == 200;
                            wResult.RetCode = userRolesData.errorCode;
                            wResult.RetMsg = userRolesData.message;
                            wResult.RowData = streamtoStr;
                        }
                    }
                }
                catch (WebException ex) when (ex.Response != null)
                {
                    // HTTP error replies are recorded with status and body.
                    using (WebResponse response = ex.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        wResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string text = reader.ReadToEnd();
                            wResult.RetMsg = text;
                            wResult.RetCode = (int)(ex.Response == null ? HttpStatusCode.NotImplemented : ((HttpWebResponse)ex.Response).StatusCode);
                            wResult.Success = false;
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                // Network-level failures are recorded with a status number.
                if (ex != null)
                {
                    wResult.RetCode = (int)ex.Status;
                    wResult.RetMsg = ex.Message;
                }
                else
                {
                    wResult.RetMsg = "Server Not Connection";
                }

                wResult.Success = false;
            }
            return wResult;
        }

        /// <summary>
        /// Updates an account by posting updateAccountData as JSON to update_account; the reply is
        /// parsed as GlobalData.
        /// </summary>
        public WebApiResult Admin_UpdateAccount(string strToken, UpdateAccountData updateAccountData, out GlobalData globalData)
        {
            // Null until parsed.
            globalData = null;
            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;
            string strUpdateAccount = strURL + "/api/admin/account/update_account";
            try
            {
                WebRequest req = WebRequest.Create(strUpdateAccount);
                req.ContentType = "application/json";
                // Sends the plain "application/json" header value, like the resign methods.
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json");
                req.Headers.Add("X-Auth-Token:" + strToken);
                req.Method = "POST";

                // The update object is serialized whole; with default settings, null members are
                // sent as JSON null.
                string formDataStr = JsonConvert.SerializeObject(updateAccountData);   // Newtonsoft.Json
                byte[] formData = Encoding.UTF8.GetBytes(formDataStr);      //轉成byte[]

                // The body is written and the stream closed before the reply is awaited.
                var stream = req.GetRequestStream();
                stream.Write(formData, 0, formData.Length);

                stream.Close();
                try
                {
                    // Bounded by the shared timeout.
                    req.Timeout = GlobalSetting.TimeOutMilliSecond;
                    WebResponse resp = req.GetResponse();
                    if (resp != null)
                    {
                        StreamReader sr = new StreamReader(resp.GetResponseStream());
                        if (sr != null)
                        {
                            string streamtoStr = sr.ReadToEnd();
                            // The reply is parsed as GlobalData.
                            globalData = JsonConvert.DeserializeObject<GlobalData>(streamtoStr);
                            // errorCode 200 marks success; any other code is copied into RetCode.
                            wResult.Success = globalData.errorCode == 200;
                            wResult.RetCode = globalData.errorCode;
                            wResult.RetMsg = globalData.message;
                            wResult.RowData = streamtoStr;
                        }
                    }
                }
                catch (WebException ex) when (ex.Response != null)
                {
                    // HTTP error replies give a status code and raw body.
                    using (WebResponse response = ex.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        wResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string text = reader.ReadToEnd();
                            wResult.RetMsg = text;
                            wResult.RetCode = (int)(ex.Response == null ? HttpStatusCode.NotImplemented : ((HttpWebResponse)ex.Response).StatusCode);
                            wResult.Success = false;
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                // Failures without a response give WebExceptionStatus and the message.
                if (ex != null)
                {
                    wResult.RetCode = (int)ex.Status;
                    wResult.RetMsg = ex.Message;
                }
                else
                {
                    wResult.RetMsg = "Server Not Connection";
                }
                wResult.Success = false;
            }
            return wResult;
        }

        /// <summary>
        /// Uploads a logo file as multipart/form-data to upload_logo: a part header, the raw file
        /// bytes, then a closing delimiter, with ContentLength computed in advance. The GlobalData
        /// reply is judged by errorCode, as elsewhere.
        /// </summary>
        public WebApiResult Admin_UpdateLogo(string strToken, string strFilePath, out GlobalData globalData)
        {
            // Null until a reply is parsed.
            globalData = null;
            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;
            try
            {
                // Multipart parts are separated by this boundary text, so it must not occur
                // anywhere in the file's bytes.
                string boundary = "RalleVik_Windows";
                string uploadFileURL = strURL + "/api/admin/account/upload_logo";
                var request = WebRequest.Create(uploadFileURL);
                request.Method = "POST";
                // The boundary in the content type must match the delimiters written into the
                // body.
                request.ContentType = "multipart/form-data; boundary=" + boundary;
                request.Headers.Add("X-Auth-Token:" + strToken);
                // Part header: the boundary line, a Content-Disposition naming field logoFile with
                // only the file's name (Path.GetFileName turns "C:\img\a.jpg" into "a.jpg"), a
                // fixed image/jpeg type, and the blank line that ends the part headers. For
                // "a.jpg" this string is 116 characters.
                string header = "--" + boundary + "\r\n" +
                                "Content-Disposition: form-data; name=\"logoFile\"; filename=\"" + Path.GetFileName(strFilePath) + "\"\r\n" +
                                "Content-type: image/jpeg " + "\r\n\r\n";

                // Closing delimiter: CRLF, "--", the boundary, then "--". With this boundary it is
                // 22 characters.
                string footer = "\r\n--" + boundary + "--";

                // FileInfo.Length throws FileNotFoundException for a missing path; that is not a
                // WebException, so it reaches the caller.
                var bFileInfo = new FileInfo(strFilePath);
                // ContentLength must equal the bytes actually written. Header and footer are
                // ASCII-encoded at one byte per character, so a 10,000-byte "a.jpg" gives 116 + 22
                // + 10,000 = 10,138.
                request.ContentLength = header.Length + footer.Length + bFileInfo.Length;

                // The stream stays open through the response and is closed in the finally block
                // below.
                var stream = request.GetRequestStream();
                // ASCII encoding is what makes the character counts used for ContentLength equal
                // byte counts.
                var headerbytes = System.Text.Encoding.ASCII.GetBytes(header);
                stream.Write(headerbytes, 0, headerbytes.Length);

                // FileShare.ReadWrite lets the file be opened even while another handle has it
                // open for writing.
                using (FileStream fileStream = new FileStream(strFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    fileStream.Seek(0, SeekOrigin.Begin);

                    int bytesRead = -1;
                    int bufferSize = 1024;
                    byte[] buffer = new byte[bufferSize];
                    // Copies the file in 1024-byte chunks until Read returns 0; a 2,500-byte file
                    // goes out as 1024, 1024 and 452 bytes.
                    while ((bytesRead = fileStream.Read(buffer, 0, bufferSize)) > 0)
                    {
                        stream.Write(buffer, 0, bytesRead);
                    }
                }

                headerbytes = null;
                // The footer is encoded into the same variable and written last, completing the
                // declared length.
                headerbytes = System.Text.Encoding.ASCII.GetBytes(footer);
                stream.Write(headerbytes, 0, headerbytes.Length);
                try
                {
                    // The timeout is set after the body has been written and bounds the wait for
                    // the reply.
                    request.Timeout = GlobalSetting.TimeOutMilliSecond;
                    WebResponse resp = request.GetResponse();
                    if (resp != null)
                    {
                        StreamReader sr = new StreamReader(resp.GetResponseStream());
                        if (sr != null)
                        {
                            string streamtoStr = sr.ReadToEnd();
                            // The upload reply is parsed as GlobalData.
                            globalData = JsonConvert.DeserializeObject<GlobalData>(streamtoStr);
                            // The server's errorCode decides Success, for example 200 for success.
                            wResult.Success = globalData.errorCode == 200;
                            wResult.RetCode = globalData.errorCode;
                            wResult.RetMsg = globalData.message;
                            wResult.RowData = streamtoStr;
                        }
                    }

                }
                catch (WebException ex) when (ex.Response != null)
                {
                    // A rejected upload, such as an HTTP 413 or 500, is recorded with its status
                    // and body.
                    using (WebResponse response = ex.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        wResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string text = reader.ReadToEnd();
                            wResult.RetMsg = text;
                            wResult.RetCode = (int)(ex.Response == null ? HttpStatusCode.NotImplemented : ((HttpWebResponse)ex.Response).StatusCode);
                            wResult.Success = false;
                        }
                    }
                }
                finally
                {
                    // Runs whether GetResponse succeeded or threw, so the request stream is closed
                    // on both paths.
                    stream.Close();
                }
            }
            catch (WebException ex)
            {
                // Upload failures without an HTTP response report their WebExceptionStatus.
                if (ex != null)
                {
                    wResult.RetCode = (int)ex.Status;
                    wResult.RetMsg = ex.Message;
                }
                else
                {
                    wResult.RetMsg = "Server Not Connection";
                }
                wResult.Success = false;
            }

            return wResult;
        }

        /// <summary>
        /// Changes a password by posting guid, oldPassword and newPassword as form fields to
        /// change_password; the GlobalData reply is judged by errorCode.
        /// </summary>
        public WebApiResult User_ChangePassword(string strToken, string strGuid, string strOldPassword, string strNewPassword, out GlobalData globalData)
        {
            // Null until parsed.
            globalData = null;
            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;

            try
            {
                // This local strURL hides the field of the same name, so the base must be read as
                // this.strURL; without "this." the name would refer to the local being declared
                // and the code would not compile.
                string strURL = this.strURL + "/api/user/account/change_password";
                WebRequest req = WebRequest.Create(strURL);
                req.ContentType = "application/x-www-form-urlencoded";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                req.Method = "POST";

                // Both passwords go through WebUtility.UrlEncode, so reserved characters survive
                // form parsing: "p&ss word" becomes "p%26ss+word". The guid is inserted unencoded.
                string strFormData = "guid=" + strGuid + "&oldPassword=" + WebUtility.UrlEncode(strOldPassword) + "&newPassword=" + WebUtility.UrlEncode(strNewPassword);
                byte[] formData = Encoding.UTF8.GetBytes(strFormData);      //轉成byte[]

                // Opening the request stream is where a connection failure would first appear.
                var stream = req.GetRequestStream();
                stream.Write(formData, 0, formData.Length);
                stream.Close();


                try
                {
                    // The shared timeout bounds the wait for the verdict.
                    req.Timeout = GlobalSetting.TimeOutMilliSecond;
                    WebResponse resp = req.GetResponse();
                    if (resp != null)
                    {
                        StreamReader sr = new StreamReader(resp.GetResponseStream());
                        if (sr != null)
                        {
                            string streamtoStr = sr.ReadToEnd();
                            // The reply is parsed as GlobalData.
                            globalData = JsonConvert.DeserializeObject<GlobalData>(streamtoStr);
                            // errorCode 200 means the change was accepted; any other value is
                            // copied into RetCode.
                            wResult.Success = globalData.errorCode == 200;
                            wResult.RetCode = globalData.errorCode;
                            wResult.RetMsg = globalData.message;
                            wResult.RowData = streamtoStr;
                        }
                    }
                }
                catch (WebException ex) when (ex.Response != null)
                {
                    // HTTP error replies are recorded with their status and body text.
                    using (WebResponse response = ex.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        wResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string text = reader.ReadToEnd();
                            wResult.RetMsg = text;
                            wResult.RetCode = (int)(ex.Response == null ? HttpStatusCode.NotImplemented : ((HttpWebResponse)ex.Response).StatusCode);
                            wResult.Success = false;
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                // Network failures are recorded with their status number.
                if (ex != null)
                {
                    wResult.RetCode = (int)ex.Status;
                    wResult.RetMsg = ex.Message;
                }
                else
                {
                    wResult.RetMsg = "Server Not Connection";
                }
                wResult.Success = false;
            }
            return wResult;
        }

        /// <summary>
        /// Posts a URL-encoded newDisplayName to the path held in
        /// WebApiUrl.user_account.ChangeDisplayName; the reply is parsed as GlobalData.
        /// </summary>
        public WebApiResult ChangeDisplayName(
            string strToken,
            string strNewDisplayName,
            out GlobalData globalData)
        {
            // Null until parsed.
            globalData = null;
            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;

            try
            {
                // The path comes from a WebApiUrl constant rather than an inline literal.
                string URL = strURL + WebApiUrl.user_account.ChangeDisplayName;
                WebRequest req = WebRequest.Create(URL);
                req.ContentType = "application/x-www-form-urlencoded";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                req.Method = "POST";

                // The new name is URL-encoded, so spaces and reserved characters arrive intact ("A
                // & B" is sent as "A+%26+B"). No guid field is sent; the token is the only other
                // input.
                string strFormData = "newDisplayName=" + WebUtility.UrlEncode(strNewDisplayName);
                // Non-ASCII names expand to several UTF-8 bytes per character after encoding.
                byte[] formData = Encoding.UTF8.GetBytes(strFormData);      //轉成byte[]

                // The form is sent before the reply is awaited.
                var stream = req.GetRequestStream();
                stream.Write(formData, 0, formData.Length);
                stream.Close();

                try
                {
                    // The shared timeout bounds the wait.
                    req.Timeout = GlobalSetting.TimeOutMilliSecond;
                    WebResponse resp = req.GetResponse();
                    if (resp != null)
                    {
                        StreamReader sr = new StreamReader(resp.GetResponseStream());
                        if (sr != null)
                        {
                            string streamtoStr = sr.ReadToEnd();
                            globalData = JsonConvert.DeserializeObject<GlobalData>(streamtoStr);
                            // errorCode 200 from the reply means success.
                            wResult.Success = globalData.errorCode == 200;
                            wResult.RetCode = globalData.errorCode;
                            wResult.RetMsg = globalData.message;
                            wResult.RowData = streamtoStr;
                        }
                    }
                }
                catch (WebException ex) when (ex.Response != null)
                {
                    // HTTP error replies are recorded with their status and body text.
                    using (WebResponse response = ex.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        wResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string text = reader.ReadToEnd();
                            wResult.RetMsg = text;
                            wResult.RetCode = (int)(ex.Response == null ? HttpStatusCode.NotImplemented : ((HttpWebResponse)ex.Response).StatusCode);
                            wResult.Success = false;
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                // Network failures are recorded with their status number.
                if (ex != null)
                {
                    wResult.RetCode = (int)ex.Status;
                    wResult.RetMsg = ex.Message;
                }
                else
                {
                    wResult.RetMsg = "Server Not Connection";
                }
                wResult.Success = false;
            }
            return wResult;
        }

        /// <summary>
        /// Posts with no body to get_account_details and parses the reply as OneAccountData; unlike
        /// its siblings, it leaves RetMsg untouched on the success path.
        /// </summary>
        public WebApiResult User_GetAccountsDetail(string strToken, out OneAccountData oneAccountData)
        {
            // Null until parsed.
            oneAccountData = null;
            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;
            string strGetAccountsDetail = strURL + "/api/user/account/get_account_details";
            try
            {
                WebRequest req = WebRequest.Create(strGetAccountsDetail);
                // A form content type is declared although no form body is written.
                req.ContentType = "application/x-www-form-urlencoded";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                // Only the token header identifies what is requested.
                req.Method = "POST";
                try
                {
                    // GetResponse performs the connect and the wait, under the shared timeout.
                    req.Timeout = GlobalSetting.TimeOutMilliSecond;
                    WebResponse resp = req.GetResponse();
                    if (resp != null)
                    {
                        StreamReader sr = new StreamReader(resp.GetResponseStream());
                        if (sr != null)
                        {
                            string streamtoStr = sr.ReadToEnd();
                            // The reply is parsed as OneAccountData, the same type the admin
                            // get_account call returns.
                            oneAccountData = JsonConvert.DeserializeObject<OneAccountData>(streamtoStr);
                            // RowData is filled before Success is computed.
                            wResult.RowData = streamtoStr;
                            // RetMsg is not assigned on this path, so it keeps whatever value a
                            // new WebApiResult carries, even when errorCode is not 200.
                            wResult.Success = oneAccountData.errorCode == 200;
                            wResult.RetCode = oneAccountData.errorCode;
                        }
                    }
                }
                catch (WebException ex) when (ex.Response != null)
                {
                    // HTTP error replies set both RetCode and RetMsg.
                    using (WebResponse response = ex.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        wResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string text = reader.ReadToEnd();
                            wResult.RetMsg = text;
                            wResult.RetCode = (int)(ex.Response == null ? HttpStatusCode.NotImplemented : ((HttpWebResponse)ex.Response).StatusCode);
                            wResult.Success = false;
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                // Network failures set RetCode from WebExceptionStatus.
                if (ex != null)
                {
                    wResult.RetCode = (int)ex.Status;
                    wResult.RetMsg = ex.Message;
                }
                else
                {
                    wResult.RetMsg = "Server Not Connection";
                }
                wResult.Success = false;
            }
            return wResult;
        }

        /// <summary>
        /// Posts with no body to get_boss and parses the reply as BossData.
        /// </summary>
        public WebApiResult User_GetBoss(string strToken, out BossData bossData)
        {
            // Null until parsed.
            bossData = null;
            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;
            string strGetBoss = strURL + "/api/user/account/get_boss";
            // The request is built outside the try, so only the response stage is guarded.
            WebRequest req = WebRequest.Create(strGetBoss);
            req.ContentType = "application/x-www-form-urlencoded";
            req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
            req.Headers.Add("X-Auth-Token:" + strToken);
            req.Method = "POST";
            try
            {
                // The inner try is the first thing inside the outer one, so WebExceptions without
                // a response pass straight to the outer catch.
                try
                {
                    // The shared timeout bounds GetResponse.
                    req.Timeout = GlobalSetting.TimeOutMilliSecond;
                    WebResponse resp = req.GetResponse();
                    if (resp != null)
                    {
                        StreamReader sr = new StreamReader(resp.GetResponseStream());
                        if (sr != null)
                        {
                            string streamtoStr = sr.ReadToEnd();
                            // The reply goes into BossData, a type used only by this method.
                            bossData = JsonConvert.DeserializeObject<BossData>(streamtoStr);
                            // errorCode 200 gives Success true; errorCode 401, for example, gives
                            // Success false and RetCode 401.
                            wResult.Success = bossData.errorCode == 200;
                            wResult.RetCode = bossData.errorCode;
                            wResult.RetMsg = bossData.message;
                            wResult.RowData = streamtoStr;
                        }
                    }
                }
                catch (WebException ex) when (ex.Response != null)
                {
                    // HTTP error replies give their status and body.
                    using (WebResponse response = ex.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        wResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string text = reader.ReadToEnd();
                            wResult.RetMsg = text;
                            wResult.RetCode = (int)(ex.Response == null ? HttpStatusCode.NotImplemented : ((HttpWebResponse)ex.Response).StatusCode);
                            wResult.Success = false;
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                // Network failures give a WebExceptionStatus code.
                if (ex != null)
                {
                    wResult.RetCode = (int)ex.Status;
                    wResult.RetMsg = ex.Message;
                }
                else
                {
                    wResult.RetMsg = "Server Not Connection";
                }
                wResult.Success = false;
            }
            return wResult;
        }

        /// <summary>
        /// Fetches the logo of the token's own account with a GET to get_logo; the reply is JSON
        /// parsed as GlobalData.
        /// </summary>
        public WebApiResult User_GetLogo(string strToken, out GlobalData globalData)
        {
            // Null until parsed.
            globalData = null;
            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;

            try
            {
                // No account identifier appears in the URL; the token is the only per-caller
                // input.
                string URL = strURL + "/api/user/account/get_logo";
                WebRequest req = WebRequest.Create(URL);
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                // A GET without a body, so no ContentType is set.
                req.Method = "GET";

                try
                {
                    // The timeout covers the whole GET, since there is no earlier stream step.
                    req.Timeout = GlobalSetting.TimeOutMilliSecond;
                    WebResponse resp = req.GetResponse();
                    if (resp != null)
                    {
                        StreamReader sr = new StreamReader(resp.GetResponseStream());
                        if (sr != null)
                        {
                            string streamtoStr = sr.ReadToEnd();
                            // The logo data, in whatever form the JSON carries it, is reachable
                            // through globalData or RowData.
                            globalData = JsonConvert.DeserializeObject<GlobalData>(streamtoStr);
                            // errorCode 200 marks success.
                            wResult.Success = globalData.errorCode == 200;
                            wResult.RetCode = globalData.errorCode;
                            wResult.RetMsg = globalData.message;
                            wResult.RowData = streamtoStr;
                        }
                    }
                }
                catch (WebException ex) when (ex.Response != null)
                {
                    // HTTP error replies are recorded with status and body.
                    using (WebResponse response = ex.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        wResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string text = reader.ReadToEnd();
                            wResult.RetMsg = text;
                            wResult.RetCode = (int)(ex.Response == null ? HttpStatusCode.NotImplemented : ((HttpWebResponse)ex.Response).StatusCode);
                            wResult.Success = false;
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                // Connect, DNS and timeout failures end here.
                if (ex != null)
                {
                    wResult.RetCode = (int)ex.Status;
                    wResult.RetMsg = ex.Message;
                }
                else
                {
                    wResult.RetMsg = "Server Not Connection";
                }
                wResult.Success = false;
            }
            return wResult;
        }

        /// <summary>
        /// Same as get_logo but against get_logo_base64; the reply is parsed as GlobalData.
        /// </summary>
        public WebApiResult User_GetLogoBase64(string strToken, out GlobalData globalData)
        {
            // Null until parsed.
            globalData = null;
            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;

            try
            {
                // Only the path differs from the plain logo call.
                string URL = strURL + "/api/user/account/get_logo_base64";
                WebRequest req = WebRequest.Create(URL);
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                // A GET request, so nothing is written to a request stream.
                req.Method = "GET";

                try
                {
                    // The shared timeout bounds the single call.
                    req.Timeout = GlobalSetting.TimeOutMilliSecond;
                    WebResponse resp = req.GetResponse();
                    if (resp != null)
                    {
                        StreamReader sr = new StreamReader(resp.GetResponseStream());
                        if (sr != null)
                        {
                            string streamtoStr = sr.ReadToEnd();
                            // The base64 text sits inside the JSON reply, which is parsed into
                            // GlobalData and kept whole in RowData.
                            globalData = JsonConvert.DeserializeObject<GlobalData>(streamtoStr);
                            // errorCode 200 marks success.
                            wResult.Success = globalData.errorCode == 200;
                            wResult.RetCode = globalData.errorCode;
                            wResult.RetMsg = globalData.message;
                            wResult.RowData = streamtoStr;
                        }
                    }
                }
                catch (WebException ex) when (ex.Response != null)
                {
                    // HTTP error replies are recorded with their code and text.
                    using (WebResponse response = ex.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        wResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string text = reader.ReadToEnd();
                            wResult.RetMsg = text;
                            wResult.RetCode = (int)(ex.Response == null ? HttpStatusCode.NotImplemented : ((HttpWebResponse)ex.Response).StatusCode);
                            wResult.Success = false;
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                // Failures without a response report a status number.
                if (ex != null)
                {
                    wResult.RetCode = (int)ex.Status;
                    wResult.RetMsg = ex.Message;
                }
                else
                {
                    wResult.RetMsg = "Server Not Connection";
                }
                wResult.Success = false;
            }
            return wResult;
        }

        /// <summary>
        /// Posts with no body to get_other_account_list and parses the reply as UserAccountsData;
        /// the async variant below calls the same endpoint.
        /// </summary>
        public WebApiResult User_GetOtherAccountList(string strToken, out UserAccountsData userAccountsData)
        {
            // Null until parsed.
            userAccountsData = null;
            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;

            try
            {
                // The same path is used by the async variant.
                string URL = strURL + "/api/user/account/get_other_account_list";
                WebRequest req = WebRequest.Create(URL);
                req.ContentType = "application/x-www-form-urlencoded";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                // A body-less POST; the token is the only input.
                req.Method = "POST";


                try
                {
                    // The shared timeout bounds GetResponse.
                    req.Timeout = GlobalSetting.TimeOutMilliSecond;
                    WebResponse resp = req.GetResponse();
                    if (resp != null)
                    {
                        StreamReader sr = new StreamReader(resp.GetResponseStream());
                        if (sr != null)
                        {
                            string streamtoStr = sr.ReadToEnd();
                            // The list arrives as UserAccountsData.
                            userAccountsData = JsonConvert.DeserializeObject<UserAccountsData>(streamtoStr);
                            // errorCode 200 gives Success true; other codes are copied into
                            // RetCode.
                            wResult.Success = userAccountsData.errorCode == 200;
                            wResult.RetCode = userAccountsData.errorCode;
                            wResult.RetMsg = userAccountsData.message;
                            wResult.RowData = streamtoStr;
                        }
                    }
                }
                catch (WebException ex) when (ex.Response != null)
                {
                    // HTTP error replies are recorded with status and body.
                    using (WebResponse response = ex.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        wResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string text = reader.ReadToEnd();
                            wResult.RetMsg = text;
                            wResult.RetCode = (int)(ex.Response == null ? HttpStatusCode.NotImplemented : ((HttpWebResponse)ex.Response).StatusCode);
                            wResult.Success = false;
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                // Network failures are recorded with their status number.
                if (ex != null)
                {
                    wResult.RetCode = (int)ex.Status;
                    wResult.RetMsg = ex.Message;
                }
                else
                {
                    wResult.RetMsg = "Server Not Connection";
                }
                wResult.Success = false;
            }
            return wResult;
        }
        /// <summary>
        /// Asynchronous form of User_GetOtherAccountList. Async methods cannot have out parameters,
        /// so the parsed data is returned alongside the WebApiResult as a tuple, and its second
        /// item is null whenever no body was parsed.
        /// </summary>
        public async Task<(WebApiResult, UserAccountsData)> User_GetOtherAccountListAsync(string strToken)
        {
            // Returned as the tuple's second element; null unless a body is parsed.
            UserAccountsData userAccountsData = null;
            WebApiResult wResult = new WebApiResult();
            // Failure is the default until errorCode 200 is seen.
            wResult.Success = false;

            try
            {
                string strGetOtherAccountListURL = strURL + "/api/user/account/get_other_account_list";
                WebRequest req = WebRequest.Create(strGetOtherAccountListURL);
                req.ContentType = "application/x-www-form-urlencoded";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                // Same body-less POST as the synchronous version.
                req.Method = "POST";


                try
                {
                    // Set just before the awaited GetResponseAsync, in the same position as in the
                    // synchronous methods.
                    req.Timeout = GlobalSetting.TimeOutMilliSecond;
                    // Awaiting GetResponseAsync frees the calling thread while waiting; the using
                    // block disposes the response when parsing finishes.
                    using (WebResponse resp = await req.GetResponseAsync())
                    {
                        StreamReader sr = new StreamReader(resp.GetResponseStream());
                        // The body is read asynchronously and the reader is disposed on the next
                        // line, before the text is parsed.
                        string streamtoStr = await sr.ReadToEndAsync();
                        sr.Dispose();
                        // Parsing matches the synchronous method, including the errorCode 200
                        // test.
                        userAccountsData = JsonConvert.DeserializeObject<UserAccountsData>(streamtoStr);
                        wResult.Success = userAccountsData.errorCode == 200;
                        wResult.RetCode = userAccountsData.errorCode;
                        wResult.RetMsg = userAccountsData.message;
                        wResult.RowData = streamtoStr;
                    }
                }
                catch (WebException ex) when (ex.Response != null)
                {
                    // Entered only when the failure carried an HTTP response; C# allows await
                    // inside a catch block, which the error-body read below uses.
                    using (WebResponse response = ex.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        wResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            // The error body is read asynchronously and passed through as RetMsg.
                            string text = await reader.ReadToEndAsync();
                            wResult.RetMsg = text;
                            wResult.RetCode = (int)(ex.Response == null ? HttpStatusCode.NotImplemented : ((HttpWebResponse)ex.Response).StatusCode);
                            wResult.Success = false;
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                // WebExceptions without a response report WebExceptionStatus, for example 2 for
                // ConnectFailure.
                wResult.RetCode = (int)ex.Status;
                wResult.RetMsg = ex.Message;
                wResult.Success = false;
            }
            // Both elements are returned together; check Success before using the second.
            return (wResult, userAccountsData);
        }

        /// <summary>
        /// Posts with no body to get_subordinates for the token's own account; the reply is parsed
        /// as UserAccountsData.
        /// </summary>
        public WebApiResult User_GetSubordinates(string strToken, out UserAccountsData userAccountsData)
        {
            // Null until parsed.
            userAccountsData = null;
            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;
            try
            {
                // 網址
                string URL = strURL + "/api/user/account/get_subordinates";
                // Built from the path assembled just above.
                WebRequest req = WebRequest.Create(URL);
                req.ContentType = "application/x-www-form-urlencoded";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                // A body-less POST; the token alone selects whose subordinates are returned.
                req.Method = "POST";
                try
                {
                    // Bounds the single network call.
                    req.Timeout = GlobalSetting.TimeOutMilliSecond;
                    WebResponse resp = req.GetResponse();
                    if (resp != null)
                    {
                        StreamReader sr = new StreamReader(resp.GetResponseStream());
                        if (sr != null)
                        {
                            string streamtoStr = sr.ReadToEnd();
                            // Parsed into UserAccountsData, the same type as the other-account
                            // list.
                            userAccountsData = JsonConvert.DeserializeObject<UserAccountsData>(streamtoStr);
                            // errorCode 200 gives Success true.
                            wResult.Success = userAccountsData.errorCode == 200;
                            wResult.RetCode = userAccountsData.errorCode;
                            wResult.RetMsg = userAccountsData.message;
                            wResult.RowData = streamtoStr;
                        }
                    }
                }
                catch (WebException ex) when (ex.Response != null)
                {
                    // HTTP error replies are recorded with their code and body text.
                    using (WebResponse response = ex.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        wResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string text = reader.ReadToEnd();
                            wResult.RetMsg = text;
                            wResult.RetCode = (int)(ex.Response == null ? HttpStatusCode.NotImplemented : ((HttpWebResponse)ex.Response).StatusCode);
                            wResult.Success = false;
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                // Network failures are recorded with their status number.
                if (ex != null)
                {
                    wResult.RetCode = (int)ex.Status;
                    wResult.RetMsg = ex.Message;
                }
                else
                {
                    wResult.RetMsg = "Server Not Connection";
                }
                wResult.Success = false;
            }
            return wResult;
        }

        /// <summary>
        /// Resets the password by posting a single URL-encoded password field to reset_password;
        /// the GlobalData reply is judged by errorCode.
        /// </summary>
        public WebApiResult User_ResetPassword(string strToken, string strPassword, out GlobalData globalData)
        {
            // Null until parsed.
            globalData = null;
            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;

            try
            {
                // As in User_ChangePassword, the local name hides the field, so the base is read
                // through this.strURL.
                string strURL = this.strURL + "/api/user/account/reset_password";
                WebRequest req = WebRequest.Create(strURL);
                req.ContentType = "application/x-www-form-urlencoded";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                req.Method = "POST";

                // The password is URL-encoded, so "a+b=c" is sent as "a%2Bb%3Dc" and the server's
                // form parser recovers it unchanged.
                string strFormData = "password=" + WebUtility.UrlEncode(strPassword);
                byte[] formData = Encoding.UTF8.GetBytes(strFormData);      //轉成byte[]

                // Writing the form opens the connection.
                var stream = req.GetRequestStream();
                stream.Write(formData, 0, formData.Length);
                stream.Close();


                try
                {
                    // The shared timeout bounds the wait.
                    req.Timeout = GlobalSetting.TimeOutMilliSecond;
                    WebResponse resp = req.GetResponse();
                    if (resp != null)
                    {
                        StreamReader sr = new StreamReader(resp.GetResponseStream());
                        if (sr != null)
                        {
                            string streamtoStr = sr.ReadToEnd();
                            // The reply is parsed as GlobalData.
                            globalData = JsonConvert.DeserializeObject<GlobalData>(streamtoStr);
                            // errorCode 200 means the reset succeeded.
                            wResult.Success = globalData.errorCode == 200;
                            wResult.RetCode = globalData.errorCode;
                            wResult.RetMsg = globalData.message;
                            wResult.RowData = streamtoStr;
                        }
                    }
                }
                catch (WebException ex) when (ex.Response != null)
                {
                    // HTTP error replies are recorded with their status and text.
                    using (WebResponse response = ex.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        wResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string text = reader.ReadToEnd();
                            wResult.RetMsg = text;
                            wResult.RetCode = (int)(ex.Response == null ? HttpStatusCode.NotImplemented : ((HttpWebResponse)ex.Response).StatusCode);
                            wResult.Success = false;
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                // Network failures are recorded with their status number.
                if (ex != null)
                {
                    wResult.RetCode = (int)ex.Status;
                    wResult.RetMsg = ex.Message;
                }
                else
                {
                    wResult.RetMsg = "Server Not Connection";
                }
                wResult.Success = false;
            }
            return wResult;
        }



        /// <summary>
        /// 取得最近登入的裝置資訊
        /// </summary>
        /// <param name="strToken"></param>
        /// <param name="strGuid"></param>
        /// <param name="platform"></param>
        /// <param name="ResultData">
        /// {
        ///    'retMsg': '<successful>
        ///                   <InvalidToken>
        ///                   <BadRequestParamInvalid>
        ///                   <AccessDenined>
        ///                   <ServerException>', 
        ///    'retMsg': '<successful>
        ///                   <TokenExpired>
        ///                   <ParamParseErrorw>
        ///                   <RequestParamError>
        ///                   <ServerException>',
        ///     
        ///     
        ///  'RowData': {
        ///    "errorCode": 200,
        ///    "message": "Successful",
        ///    "devices": [
        ///     {
        ///       "deviceNum": "49",
        ///       "logonTime": 1601565285255,
        ///       "manufacturer": "LGE",
        ///       "category": "DEFAULT"
        ///     },
        ///     {
        ///       "deviceNum": "50",
        ///       "logonTime": 1601566646060,
        ///       "manufacturer": "LGE",
        ///       "category": "DEFAULT"
        ///     },
        ///     {
        ///       "deviceNum": "123",
        ///       "logonTime": 1601566982822,
        ///       "manufacturer": "Asus",
        ///       "category": "OFF"
        ///     }
        ///   ]
        /// }
        ///  
        /// }  
        /// </param>
        /// <returns></returns>
        public WebApiResult GetRecentLoginDevicesByPlatform(string strToken, string strGuid, LoginData.platform platform, out GetRecentLoginDevicesByPlatformResult ResultData)
        {
            // Null unless the device list is parsed.
            ResultData = null;
            WebApiResult wResult = new WebApiResult();
            // Failure is the default until errorCode 200 is seen.
            wResult.Success = false;

            try
            {
                // The path comes from the WebApiUrl.Account constants.
                string URL = strURL + WebApiUrl.Account.GetRecentLoginDevicesByPlatform;
                WebRequest req = null;
                 
                // The request is built by a shared helper and returned through ref; the lines
                // below use req directly, so the helper must assign it. Every step sits in one
                // try, so a WebException from any stage reaches the single catch.
                CommonMethod.CreateRequest(URL, strToken, CommonMethod.MethodType.POST, CommonMethod.ContentTypeforUTF8, ref req);

                // string.Format joins both fields without URL encoding. platform.ToString() yields
                // the enum member's name, or its number if the value is not a named member.
                string strFormData = string.Format("guid={0}&platform={1}",strGuid,platform.ToString());
                Stream StreamData = null;

                // The helper writes the form and hands back the stream through ref; the Close on
                // the next line needs it non-null.
                CommonMethod.PostDataStream(req, strFormData, ref StreamData);

                // Closing the stream completes the body before the response is requested.
                StreamData.Close();

                // The shared timeout bounds the wait.
                req.Timeout = GlobalSetting.TimeOutMilliSecond;
                WebResponse resp = req.GetResponse();
                if (resp != null)
                {
                    StreamReader sr = new StreamReader(resp.GetResponseStream());
                    if (sr != null)
                    {
                        string streamtoStr = sr.ReadToEnd();
                        // The reply is parsed into the device-list result type.
                        ResultData = JsonConvert.DeserializeObject<GetRecentLoginDevicesByPlatformResult>(streamtoStr);
                        // errorCode 200 gives Success true.
                        wResult.Success = ResultData.errorCode == 200;
                        wResult.RetCode = ResultData.errorCode;
                        // An empty message is replaced by ErrorProc's text for the code; for
                        // example, {"errorCode":401,"message":""} gives RetMsg = GetErrorMsg(401).
                        // A null message is kept as null, because only "" triggers the lookup.
                        wResult.RetMsg = ResultData.message == "" ? ErrorProc.GetErrorMsg(ResultData.errorCode) : ResultData.message;
                        // The raw JSON is kept, including the devices array.
                        wResult.RowData = streamtoStr;
                    }
                }
            }
            catch (WebException ex)
            {
                // One catch covers both failure kinds: with a response, the HTTP status and body
                // are recorded; without one, the WebExceptionStatus and message.
                if (ex.Response != null)
                {
                    using (WebResponse response = ex.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        wResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string text = reader.ReadToEnd();
                            wResult.RetMsg = text;
                            // Resolves to the HTTP status, because this branch requires a
                            // response.
                            wResult.RetCode = (int)(ex.Response == null ? HttpStatusCode.NotImplemented : ((HttpWebResponse)ex.Response).StatusCode);
                            wResult.Success = false;
                        }
                    }
                }
                else
                {
                    // No response: RetCode becomes the WebExceptionStatus number, such as 14 for
                    // Timeout.
                    if (ex != null)
                    {
                        wResult.RetCode = (int)ex.Status;
                        wResult.RetMsg = ex.Message;
                    }
                    else
                    {
                        wResult.RetMsg = "Server Not Connection";
                    }
                    wResult.Success = false;
                }
            }
            return wResult;
        }


        /// <summary>
        /// 取得帳號安全資訊
        /// </summary>
        /// <param name="strToken"></param>
        /// <param name="strGuid"></param>
        /// <param name="ResultData">{
        ///      'retMsg':   <successful>
        ///                   <InvalidToken>
        ///                   <BadRequestParamInvalid>
        ///                   <AccessDenined>
        ///                   <Unkown Exception>
        ///
        /// 'RowData':{
        ///                      "errorCode":200,
        /// 	                  "message":"successfully." ,
        /// 	                  "removeAFKJarTime":3,
        ///                       "recordLoginCnt":20
        ///                
        /// </param>
        /// <returns></returns>
        public WebApiResult GetAccountSecurityInfos(string strToken, string strGuid, out GetAccountSecurityInfosReslut ResultData)
        {
            // Null unless the security-info reply is parsed.
            ResultData = null;
            WebApiResult wResult = new WebApiResult();
            // Failure is the default.
            wResult.Success = false;
            try
            {
                // The path comes from the WebApiUrl.Account constants.
                string URL = strURL + WebApiUrl.Account.GetAccountSecurityInfos;
                WebRequest req = null;

                // The shared helper builds the POST with token and content type; req must come
                // back assigned, because it is used directly afterwards.
                CommonMethod.CreateRequest(URL, strToken, CommonMethod.MethodType.POST, CommonMethod.ContentTypeforUTF8, ref req);

                // The guid is the only form field, inserted unencoded; "g1" gives "guid=g1".
                string strFormData = string.Format("guid={0}", strGuid);
                Stream StreamData = null;

                // The helper writes the form and returns the stream through ref; it is closed
                // immediately after.
                CommonMethod.PostDataStream(req, strFormData, ref StreamData);

                StreamData.Close();

                // The shared timeout bounds GetResponse.
                req.Timeout = GlobalSetting.TimeOutMilliSecond;
                WebResponse resp = req.GetResponse();
                if (resp != null)
                {
                    StreamReader sr = new StreamReader(resp.GetResponseStream());
                    if (sr != null)
                    {
                        string streamtoStr = sr.ReadToEnd();
                        // The reply is parsed into the security-info result type.
                        ResultData = JsonConvert.DeserializeObject<GetAccountSecurityInfosReslut>(streamtoStr);
                        // errorCode 200 gives Success true.
                        wResult.Success = ResultData.errorCode == 200;
                        wResult.RetCode = ResultData.errorCode;
                        // Falls back to ErrorProc's text only when message is exactly ""; for
                        // example, errorCode 403 with an empty message gives RetMsg from
                        // GetErrorMsg(403).
                        wResult.RetMsg = ResultData.message == "" ? ErrorProc.GetErrorMsg(ResultData.errorCode) : ResultData.message;
                        // The raw JSON is kept for fields beyond errorCode and message.
                        wResult.RowData = streamtoStr;
                    }
                }
            }
            catch (WebException ex)
            {
                // As in the device query, the presence of a response decides between HTTP-status
                // and transport-status reporting.
                if (ex.Response != null)
                {
                    using (WebResponse response = ex.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        wResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string text = reader.ReadToEnd();
                            wResult.RetMsg = text;
                            // Resolves to the response's HTTP status inside this branch.
                            wResult.RetCode = (int)(ex.Response == null ? HttpStatusCode.NotImplemented : ((HttpWebResponse)ex.Response).StatusCode);
                            wResult.Success = false;
                        }
                    }
                }
                else
                {
                    // Without a response, the WebExceptionStatus number and message are reported.
                    if (ex != null)
                    {
                        wResult.RetCode = (int)ex.Status;
                        wResult.RetMsg = ex.Message;
                    }
                    else
                    {
                        wResult.RetMsg = "Server Not Connection";
                    }
                    wResult.Success = false;
                }
            }
            return wResult;
        }

        #region [private ]
        /// <summary>
        /// Names numeric errorCode values. SUCCESS (200) is the value that the errorCode checks
        /// above compare against, and 401, 403, 460, 461 and 500 also get names here. Being private
        /// and nested, it can be used only inside AccountService.
        /// </summary>
        private enum ERRORCODE
        {
            SUCCESS = 200,
            AUTHENTICAIONFAILED = 401,
            PARAMETERINVALID = 403,
            TOKENEXPIRED = 460,
            TIMEVALUEINVALID = 461,
            UNKNOWEXCETION = 500,
        }
        #endregion
    }
}
