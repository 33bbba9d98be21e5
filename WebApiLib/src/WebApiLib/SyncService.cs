/*
 * Wraps a group of JSON-over-HTTP sync endpoints for categories and contacts, and turns each
 * exchange into a WebApiResult plus a typed reply object. Each public method joins a path to the
 * base URL from the constructor, sends a POST with the auth token header (and, for the create,
 * update and check calls, a JSON body), reads the reply text and deserializes it. Success comes
 * from the errorCode field inside the reply body, not from the HTTP status. A WebException, raised
 * for an HTTP error status or a transport failure, is folded into RetCode and RetMsg rather than
 * thrown. The class keeps no state beyond the base URL, so calls do not depend on one another
 * inside this code.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net;
using System.Text;

namespace WebApiLib
{
    /// <summary>
    /// The base URL is set once in the constructor and read by every method. Each call builds its
    /// own WebRequest, so nothing else is carried from one call to the next.
    /// </summary>
    internal class SyncService
    {
        /// <summary>
        /// Prefix for every endpoint, joined by plain string concatenation to paths that begin with
        /// "/". A base that ends in "/" therefore yields a double slash, as in "host/" +
        /// "/api/Sync/StartSync" giving "host//api/Sync/StartSync".
        /// </summary>
        private string strURL;

        /// <summary>
        /// The value is stored without checks. A null or malformed base shows up only when a method
        /// calls WebRequest.Create, which throws UriFormatException. That is not a WebException, so
        /// it passes through the method's catch to the caller.
        /// </summary>
        public SyncService(string strURL)
        {
            this.strURL = strURL;
        }

        /// <summary>
        /// The numbers mirror HTTP status codes, but the methods compare them with the errorCode
        /// field in the JSON reply body, not with the HTTP status line.
        /// </summary>
        private enum ERRORCODE
        {
            /// <summary>
            /// The value each method casts to int and compares with the reply's errorCode. Only an
            /// exact 200 sets Success to true.
            /// </summary>
            SUCCESS = 200,
            PARAMETERINVALID = 403,
            RESOURCENOTFOUND = 404,
            UNKNOWEXCETION = 500
        }

        #region StartSync
        /// <summary>
        /// Posts the serialized StartSyncData to /api/Sync/StartSync and parses the reply into
        /// StartSyncDataResult. The other methods in this class repeat the same request, parse and
        /// error-handling sequence with a different path, body and reply type.
        /// </summary>
        public WebApiResult StartSync(string strToken, StartSyncData startSyncData, out StartSyncDataResult startSyncDataResult)
        {

            // The out parameter must be assigned on every path, so it starts as null. It stays
            // null when the catch block handles a failure, because nothing is deserialized there.
            startSyncDataResult = null;
            var webApiResult = new WebApiResult();
            // Success starts false so that every path that does not reach the errorCode
            // comparison, including both catch branches, reports failure.
            webApiResult.Success = false;
            try
            {
                string strReq = strURL + "/api/Sync/StartSync";

                //1、创建Request
                WebRequest webRequest = WebRequest.Create(strReq);
                // Declares the body as JSON so the server reads the UTF-8 bytes written below as a
                // JSON document.
                webRequest.ContentType = "application/json";
                webRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                // WebHeaderCollection.Add(string) splits the text at the first colon, so
                // "X-Auth-Token:" + token becomes a header named X-Auth-Token whose value is the
                // token exactly as the caller passed it.
                webRequest.Headers.Add("X-Auth-Token:" + strToken);
                webRequest.Method = "POST";
                // Default Newtonsoft settings are used. A null startSyncData serializes to the
                // four-character text null, which is still sent as the body.
                var body = JsonConvert.SerializeObject(startSyncData);
                byte[] bs = UTF8Encoding.UTF8.GetBytes(body);
                // GetRequestStream opens the connection. A DNS or connect failure can therefore
                // throw a WebException here, before GetResponse, and it lands in the same catch
                // block with no Response attached.
                Stream reqStream = webRequest.GetRequestStream();
                reqStream.Write(bs, 0, bs.Length);
                // The request stream has to be closed before GetResponse. Closing it finishes the
                // body that was written to the connection.
                reqStream.Close();
                // WebRequest.Timeout is in milliseconds and is set before GetResponse. If the wait
                // runs past it, GetResponse throws a WebException with status Timeout and no
                // Response, which takes the else branch of the catch.
                webRequest.Timeout = GlobalSetting.TimeOutMilliSecond;

                //2、获取Response

                WebResponse webResponse = webRequest.GetResponse();
                if (webResponse != null)
                {
                    // StreamReader defaults to UTF-8, and it switches encoding only when the reply
                    // starts with a byte-order mark.
                    StreamReader rspStream = new StreamReader(webResponse.GetResponseStream());
                    string backstr = rspStream.ReadToEnd();
                    // Only WebException is caught in this method. Reply text that is not valid
                    // JSON makes JsonConvert throw a JsonReaderException that reaches the caller,
                    // and the out parameter stays null.
                    startSyncDataResult = JsonConvert.DeserializeObject<StartSyncDataResult>(backstr);
                    // The application-level code decides the outcome. For example, an HTTP 200
                    // reply whose body is {"errorCode":403,"message":"x"} yields Success false,
                    // RetCode 403 and RetMsg "x".
                    webApiResult.Success = startSyncDataResult.errorCode == (int)ERRORCODE.SUCCESS;
                    webApiResult.RetCode = startSyncDataResult.errorCode;
                    webApiResult.RetMsg = startSyncDataResult.message;
                    // The untouched reply text is kept so callers can read fields the typed result
                    // class does not map.
                    webApiResult.RowData = backstr;
                }
            }
            catch (WebException webEx)
            {
                //Http异常
                if (webEx.Response != null)
                {
                    // Disposing the error response releases its connection once its body has been
                    // read.
                    using (WebResponse response = webEx.Response)
                    {
                        // For http and https URLs the response attached to a WebException is an
                        // HttpWebResponse, and this cast relies on that to read StatusCode.
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        // GetResponse throws for any non-success HTTP status. A 404 from an
                        // unknown route therefore lands here, and RetCode becomes 404 instead of a
                        // body errorCode.
                        webApiResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            // The error body is stored as RetMsg verbatim. It may be HTML or JSON,
                            // and it is not parsed into startSyncDataResult.
                            string text = reader.ReadToEnd();
                            webApiResult.RetMsg = text;
                            webApiResult.RetCode = (int)(((HttpWebResponse)webEx.Response) == null ? System.Net.HttpStatusCode.NotImplemented : ((HttpWebResponse)webEx.Response).StatusCode);
                            webApiResult.Success = false;
                        }
                    }
                }
                else // 网络超时，服务器木有启动
                {
                    if (webEx != null)
                    {
                        // With no HTTP response, RetCode holds the WebExceptionStatus number
                        // instead of an HTTP code. For example, NameResolutionFailure gives 1,
                        // ConnectFailure gives 2 and Timeout gives 14. These values fall below
                        // 100, so they cannot be mistaken for HTTP statuses.
                        webApiResult.RetCode = (int)webEx.Status;
                        webApiResult.RetMsg = webEx.Message;
                    }
                    else
                        webApiResult.RetMsg = "Server Not Connection";

                    webApiResult.Success = false;
                }
            }
            finally { }
            // Returned on both the normal path and the WebException path. Exceptions of any other
            // type leave the method before this line.
            return webApiResult;
        }
        #endregion StartSync

        #region Category API

        /// <summary>
        /// Sends a category as JSON to /api/Sync/Category/Create. The reply is parsed into
        /// SyncCategoryDataResult, the same reply type that DeleteCategory and UpdateCategory use.
        /// </summary>
        public WebApiResult CreateCategory(string strToken, SyncCategoryData syncCategoryData, out SyncCategoryDataResult syncCategoryDataResult)
        {

            syncCategoryDataResult = null;
            WebApiResult webApiResult = new WebApiResult();

            webApiResult.Success = false;
            // The URL is built before the try block. Plain string concatenation cannot raise a
            // WebException, so nothing the catch handles is lost by building it here.
            string strReq = strURL + "/api/Sync/Category/Create";
            try
            {
                //1、创建Request
                WebRequest webRequest = WebRequest.Create(strReq);
                webRequest.ContentType = "application/json";
                webRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                webRequest.Headers.Add("X-Auth-Token:" + strToken);
                webRequest.Method = "POST";
                // The whole SyncCategoryData object becomes the body. The property names
                // Newtonsoft writes are the names the server sees.
                var body = JsonConvert.SerializeObject(syncCategoryData);
                byte[] bs = UTF8Encoding.UTF8.GetBytes(body);
                Stream reqStream = webRequest.GetRequestStream();

                reqStream.Write(bs, 0, bs.Length);
                reqStream.Close();
                webRequest.Timeout = GlobalSetting.TimeOutMilliSecond;

                //2、获取Response
                WebResponse webResponse = webRequest.GetResponse();
                if (webResponse != null)
                {
                    StreamReader rspStream = new StreamReader(webResponse.GetResponseStream());
                    if (rspStream != null)
                    {
                        string backstr = rspStream.ReadToEnd();
                        // The out parameter is assigned before Success is computed. Callers can
                        // therefore inspect syncCategoryDataResult even when Success is false
                        // because the body's errorCode was not 200.
                        syncCategoryDataResult = JsonConvert.DeserializeObject<SyncCategoryDataResult>(backstr);
                        webApiResult.Success = syncCategoryDataResult.errorCode == (int)ERRORCODE.SUCCESS;
                        webApiResult.RetCode = syncCategoryDataResult.errorCode;
                        webApiResult.RetMsg = syncCategoryDataResult.message;
                        webApiResult.RowData = backstr;
                    }
                }
            }
            catch (WebException webEx)
            {
                //Http异常
                if (webEx.Response != null)
                {
                    using (WebResponse response = webEx.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        // If the server refuses the token with HTTP 403, RetCode becomes 403,
                        // RetMsg holds the raw error body, and syncCategoryDataResult stays null.
                        webApiResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string text = reader.ReadToEnd();
                            webApiResult.RetMsg = text;
                            webApiResult.RetCode = (int)(((HttpWebResponse)webEx.Response) == null ? System.Net.HttpStatusCode.NotImplemented : ((HttpWebResponse)webEx.Response).StatusCode);
                            webApiResult.Success = false;
                        }
                    }
                }
                else // 网络超时，服务器木有启动
                {
                    if (webEx != null)
                    {
                        // This branch covers failures where no HTTP reply arrived, so RetMsg
                        // carries the exception's own message, not any server text.
                        webApiResult.RetCode = (int)webEx.Status;
                        webApiResult.RetMsg = webEx.Message;
                    }
                    else
                        webApiResult.RetMsg = "Server Not Connection";

                    webApiResult.Success = false;
                }
            }
            finally { }
            return webApiResult;
        }


        /// <summary>
        /// Deletes a category identified only by the GUID in the query string. No request body is
        /// written, so GetRequestStream is never called, and the only place a connection failure
        /// can surface is GetResponse.
        /// </summary>
        public WebApiResult DeleteCategory(string strToken, string strGuid, out SyncCategoryDataResult syncCategoryDataResult)
        {

            syncCategoryDataResult = null;
            var webApiResult = new WebApiResult();
            webApiResult.Success = false;
            try
            {
                // The GUID is appended as given. A GUID in canonical form contains only hex digits
                // and hyphens, which need no escaping in a query string.
                string strReq = strURL + "/api/Sync/Category/Delete?categoryGuid=" + strGuid;

                //1、创建Request
                WebRequest webRequest = WebRequest.Create(strReq);
                // The JSON content type is still declared even though this request carries no
                // body.
                webRequest.ContentType = "application/json";
                webRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                webRequest.Headers.Add("X-Auth-Token:" + strToken);
                webRequest.Method = "POST";
                webRequest.Timeout = GlobalSetting.TimeOutMilliSecond;

                //2、获取Response

                WebResponse webResponse = webRequest.GetResponse();
                if (webResponse != null)
                {
                    StreamReader rspStream = new StreamReader(webResponse.GetResponseStream());
                    if (rspStream != null)
                    {
                        string backstr = rspStream.ReadToEnd();
                        // The delete reply is read into the same result type as create and update,
                        // so callers handle all three category replies alike.
                        syncCategoryDataResult = JsonConvert.DeserializeObject<SyncCategoryDataResult>(backstr);
                        webApiResult.Success = syncCategoryDataResult.errorCode == (int)ERRORCODE.SUCCESS;
                        webApiResult.RetCode = syncCategoryDataResult.errorCode;
                        webApiResult.RetMsg = syncCategoryDataResult.message;
                        webApiResult.RowData = backstr;
                    }
                }
            }
            catch (WebException webEx)
            {
                //Http异常
                if (webEx.Response != null)
                {
                    using (WebResponse response = webEx.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        webApiResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string text = reader.ReadToEnd();
                            webApiResult.RetMsg = text;
                            webApiResult.RetCode = (int)(((HttpWebResponse)webEx.Response) == null ? System.Net.HttpStatusCode.NotImplemented : ((HttpWebResponse)webEx.Response).StatusCode);
                            webApiResult.Success = false;
                        }
                    }
                }
                else // 网络超时，服务器木有启动
                {
                    if (webEx != null)
                    {
                        webApiResult.RetCode = (int)webEx.Status;
                        webApiResult.RetMsg = webEx.Message;
                    }
                    else
                        webApiResult.RetMsg = "Server Not Connection";

                    webApiResult.Success = false;
                }
            }
            finally { }
            return webApiResult;
        }

        /// <summary>
        /// Takes the same SyncCategoryData type as CreateCategory. Only the path differs, so the
        /// endpoint decides whether the category is created or updated.
        /// </summary>
        public WebApiResult UpdateCategory(string strToken, SyncCategoryData syncCategoryData, out SyncCategoryDataResult syncCategoryDataResult)
        {

            syncCategoryDataResult = null;
            var webApiResult = new WebApiResult();
            webApiResult.Success = false;
            // Built outside the try block, as in CreateCategory, ahead of any network work.
            string strReq = strURL + "/api/Sync/Category/Update";
            try
            {
                //1、创建Request
                WebRequest webRequest = WebRequest.Create(strReq);
                webRequest.ContentType = "application/json";
                webRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                webRequest.Headers.Add("X-Auth-Token:" + strToken);
                webRequest.Method = "POST";
                // The full object is serialized here, so every property Newtonsoft writes is sent
                // in the update request.
                var body = JsonConvert.SerializeObject(syncCategoryData);
                byte[] bs = UTF8Encoding.UTF8.GetBytes(body);
                Stream reqStream = webRequest.GetRequestStream();
                reqStream.Write(bs, 0, bs.Length);
                reqStream.Close();
                webRequest.Timeout = GlobalSetting.TimeOutMilliSecond;

                //2、获取Response
                WebResponse webResponse = webRequest.GetResponse();
                if (webResponse != null)
                {
                    StreamReader rspStream = new StreamReader(webResponse.GetResponseStream());
                    if (rspStream != null)
                    {
                        string backstr = rspStream.ReadToEnd();
                        // A JsonReaderException from malformed reply text is not caught here and
                        // reaches the caller with the out parameter still null.
                        syncCategoryDataResult = JsonConvert.DeserializeObject<SyncCategoryDataResult>(backstr);
                        webApiResult.Success = syncCategoryDataResult.errorCode == (int)ERRORCODE.SUCCESS;
                        webApiResult.RetCode = syncCategoryDataResult.errorCode;
                        webApiResult.RetMsg = syncCategoryDataResult.message;
                        webApiResult.RowData = backstr;
                    }
                }
            }
            catch (WebException webEx)
            {
                //Http异常
                if (webEx.Response != null)
                {
                    using (WebResponse response = webEx.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        webApiResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string text = reader.ReadToEnd();
                            webApiResult.RetMsg = text;
                            webApiResult.RetCode = (int)(((HttpWebResponse)webEx.Response) == null ? System.Net.HttpStatusCode.NotImplemented : ((HttpWebResponse)webEx.Response).StatusCode);
                            webApiResult.Success = false;
                        }
                    }
                }
                else // 网络超时，服务器木有启动
                {
                    if (webEx != null)
                    {
                        webApiResult.RetCode = (int)webEx.Status;
                        webApiResult.RetMsg = webEx.Message;
                    }
                    else
                        webApiResult.RetMsg = "Server Not Connection";

                    webApiResult.Success = false;
                }

            }
            finally { }
            return webApiResult;
        }

        /// <summary>
        /// Fetches one category by GUID. The reply type SyncGetCategoryData carries errorCode and
        /// message itself, so the fetched data and the status arrive in one object.
        /// </summary>
        public WebApiResult GetCategory(string strToken, string strCategoryGuid, out SyncGetCategoryData syncGetCategoryData)
        {

            syncGetCategoryData = null;
            WebApiResult webApiResult = new WebApiResult();
            webApiResult.Success = false;
            try
            {
                // The category GUID goes in the query string, and the POST carries no body.
                string strReq = strURL + "/api/Sync/Category/Get?categoryGuid=" + strCategoryGuid;

                //1、创建Request
                WebRequest webRequest = WebRequest.Create(strReq);
                webRequest.ContentType = "application/json";
                webRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                webRequest.Headers.Add("X-Auth-Token:" + strToken);
                webRequest.Method = "POST";
                webRequest.Timeout = GlobalSetting.TimeOutMilliSecond;

                //2、获取Response
                WebResponse webResponse = webRequest.GetResponse();
                if (webResponse != null)
                {
                    StreamReader rspStream = new StreamReader(webResponse.GetResponseStream());
                    if (rspStream != null)
                    {
                        string backstr = rspStream.ReadToEnd();
                        // On an HTTP error or transport failure this assignment is never reached,
                        // and syncGetCategoryData stays null for the caller.
                        syncGetCategoryData = JsonConvert.DeserializeObject<SyncGetCategoryData>(backstr);
                        webApiResult.Success = syncGetCategoryData.errorCode == (int)ERRORCODE.SUCCESS;
                        webApiResult.RetCode = syncGetCategoryData.errorCode;
                        webApiResult.RetMsg = syncGetCategoryData.message;
                        webApiResult.RowData = backstr;
                    }
                }
            }
            catch (WebException webEx)
            {
                //Http异常
                if (webEx.Response != null)
                {
                    using (WebResponse response = webEx.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        webApiResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string text = reader.ReadToEnd();
                            webApiResult.RetMsg = text;
                            webApiResult.RetCode = (int)(((HttpWebResponse)webEx.Response) == null ? System.Net.HttpStatusCode.NotImplemented : ((HttpWebResponse)webEx.Response).StatusCode);
                            webApiResult.Success = false;
                        }
                    }
                }
                else // 网络超时，服务器木有启动
                {
                    if (webEx != null)
                    {
                        webApiResult.RetCode = (int)webEx.Status;
                        webApiResult.RetMsg = webEx.Message;
                    }
                    else
                        webApiResult.RetMsg = "Server Not Connection";
                    webApiResult.Success = false;
                }
            }
            finally { }
            return webApiResult;
        }
        #endregion Category API

        #region Contact API
        /// <summary>
        /// 创建联系人
        /// </summary>
        /// <param name="strToken">"X-Auth-Token"</param>
        /// <param name="syncContactData"></param>
        /// <param name="syncContactDataResult"></param>
        /// <returns></returns>
        public WebApiResult CreateContact(string strToken, SyncContactData syncContactData, out SyncContactDataResult syncContactDataResult)
        {
            // Posts a SyncContactData as JSON to /api/Sync/Contact/Create and reads the reply into
            // SyncContactDataResult. It follows the same sequence as StartSync.
            syncContactDataResult = null;
            WebApiResult webApiResult = new WebApiResult();
            webApiResult.Success = false;
            try
            {
                // The path lives under /api/Sync, unlike CreateContactForAccount, which posts to a
                // separate contact endpoint.
                string strReq = strURL + "/api/Sync/Contact/Create";

                //1、创建Request
                WebRequest webRequest = WebRequest.Create(strReq);
                webRequest.ContentType = "application/json";
                webRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                webRequest.Headers.Add("X-Auth-Token:" + strToken);
                webRequest.Method = "POST";
                // The contact object is the whole body, so fields left null on it are written as
                // JSON nulls under Newtonsoft's default settings.
                var body = JsonConvert.SerializeObject(syncContactData);
                byte[] bs = UTF8Encoding.UTF8.GetBytes(body);
                Stream reqStream = webRequest.GetRequestStream();
                reqStream.Write(bs, 0, bs.Length);
                reqStream.Close();
                webRequest.Timeout = GlobalSetting.TimeOutMilliSecond;

                //2、获取Response
                WebResponse webResponse = webRequest.GetResponse();
                if (webResponse != null)
                {
                    StreamReader rspStream = new StreamReader(webResponse.GetResponseStream());
                    if (rspStream != null)
                    {
                        string backstr = rspStream.ReadToEnd();
                        // The typed reply is kept even when its errorCode marks a failure, which
                        // lets callers read any server detail it carries.
                        syncContactDataResult = JsonConvert.DeserializeObject<SyncContactDataResult>(backstr);
                        webApiResult.Success = syncContactDataResult.errorCode == (int)ERRORCODE.SUCCESS;
                        webApiResult.RetCode = syncContactDataResult.errorCode;
                        webApiResult.RetMsg = syncContactDataResult.message;
                        webApiResult.RowData = backstr;
                    }
                }
            }
            catch (WebException webEx)
            {
                //Http异常
                if (webEx.Response != null)
                {
                    using (WebResponse response = webEx.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        webApiResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string text = reader.ReadToEnd();
                            webApiResult.RetMsg = text;
                            webApiResult.RetCode = (int)(((HttpWebResponse)webEx.Response) == null ? System.Net.HttpStatusCode.NotImplemented : ((HttpWebResponse)webEx.Response).StatusCode);
                            webApiResult.Success = false;
                        }
                    }
                }
                else // 网络超时，服务器木有启动
                {
                    if (webEx != null)
                    {
                        webApiResult.RetCode = (int)webEx.Status;
                        webApiResult.RetMsg = webEx.Message;
                    }
                    else
                        webApiResult.RetMsg = "Server Not Connection";
                    webApiResult.Success = false;
                }
            }
            finally { }
            return webApiResult;
        }

        /// <summary>
        /// 为分身用户创建联系人
        /// </summary>
        /// <param name="strToken">"X-Auth-Token"</param>
        /// <param name="strAccountID">分身用户GUID</param>
        /// <param name="syncContactData"></param>
        /// <param name="globalData"></param>
        /// <returns></returns>
        public WebApiResult CreateContactForAccount(string strToken, string strAccountID, SyncContactData syncContactData, out GlobalData globalData)
        {
            // Creates a contact for the account whose GUID is passed. The reply is read into
            // GlobalData, which supplies only the errorCode and message used here plus whatever it
            // maps from RowData.
            globalData = null;
            WebApiResult webApiResult = new WebApiResult();
            webApiResult.Success = false;
            try
            {
                // This endpoint sits outside /api/Sync, and the account GUID is appended to the
                // query unencoded.
                string strReq = strURL + "/api/contact/private/create_with_pre_upload_image_for_account?contactReceiverAccountGuid=" + strAccountID;

                //1、创建Request
                WebRequest webRequest = WebRequest.Create(strReq);
                webRequest.ContentType = "application/json";
                webRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                webRequest.Headers.Add("X-Auth-Token:" + strToken);
                // The same account GUID is sent a second time as a contactReceiverAccountGuid
                // header, parsed at the colon like the token header. The server can therefore read
                // it from either place.
                webRequest.Headers.Add("contactReceiverAccountGuid:" + strAccountID);
                webRequest.Method = "POST";
                var body = JsonConvert.SerializeObject(syncContactData);
                byte[] bs = UTF8Encoding.UTF8.GetBytes(body);
                Stream reqStream = webRequest.GetRequestStream();
                reqStream.Write(bs, 0, bs.Length);
                reqStream.Close();
                webRequest.Timeout = GlobalSetting.TimeOutMilliSecond;

                //2、获取Response
                WebResponse webResponse = webRequest.GetResponse();
                if (webResponse != null)
                {
                    StreamReader rspStream = new StreamReader(webResponse.GetResponseStream());
                    if (rspStream != null)
                    {
                        string backstr = rspStream.ReadToEnd();
                        // Uses the generic GlobalData reply type, so any contact details in the
                        // reply are available only through RowData.
                        globalData = JsonConvert.DeserializeObject<GlobalData>(backstr);
                        webApiResult.Success = globalData.errorCode == (int)ERRORCODE.SUCCESS;
                        webApiResult.RetCode = globalData.errorCode;
                        webApiResult.RetMsg = globalData.message;
                        webApiResult.RowData = backstr;
                    }
                }
            }
            catch (WebException webEx)
            {
                //Http异常
                if (webEx.Response != null)
                {
                    using (WebResponse response = webEx.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        webApiResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string text = reader.ReadToEnd();
                            webApiResult.RetMsg = text;
                            webApiResult.RetCode = (int)(((HttpWebResponse)webEx.Response) == null ? System.Net.HttpStatusCode.NotImplemented : ((HttpWebResponse)webEx.Response).StatusCode);
                            webApiResult.Success = false;
                        }
                    }
                }
                else // 网络超时，服务器木有启动
                {
                    if (webEx != null)
                    {
                        webApiResult.RetCode = (int)webEx.Status;
                        webApiResult.RetMsg = webEx.Message;
                    }
                    else
                        webApiResult.RetMsg = "Server Not Connection";
                    webApiResult.Success = false;
                }
            }
            finally { }
            return webApiResult;
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="strToken"></param>
        /// <param name="strContactGuid"></param>
        /// <returns></returns>
        public WebApiResult DeleteContact(string strToken, string strContactGuid, string strAccountGuid, out GlobalData globalData)
        {

            // Removes one contact, addressed by both the contact GUID and the account GUID in the
            // query string, and sends no body.
            globalData = null;
            var webApiResult = new WebApiResult();
            webApiResult.Success = false;
            try
            {
                // With contact "c1" and account "a1", the request URL ends in
                // "/api/Sync/Contact/Delete?contactGuid=c1&accountGuid=a1". Neither value is
                // escaped.
                string strReq = strURL + "/api/Sync/Contact/Delete?contactGuid=" + strContactGuid + "&accountGuid=" + strAccountGuid;

                //1、创建Request
                WebRequest webRequest = WebRequest.Create(strReq);
                webRequest.ContentType = "application/json";
                webRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                webRequest.Headers.Add("X-Auth-Token:" + strToken);
                webRequest.Method = "POST";
                webRequest.Timeout = GlobalSetting.TimeOutMilliSecond;

                //2、获取Response

                WebResponse webResponse = webRequest.GetResponse();
                if (webResponse != null)
                {
                    StreamReader rspStream = new StreamReader(webResponse.GetResponseStream());
                    if (rspStream != null)
                    {
                        string backstr = rspStream.ReadToEnd();
                        // A delete the server rejects still arrives as an HTTP success with a
                        // non-200 errorCode, and that is the case Success reports as false.
                        globalData = JsonConvert.DeserializeObject<GlobalData>(backstr);
                        webApiResult.Success = globalData.errorCode == (int)ERRORCODE.SUCCESS;
                        webApiResult.RetCode = globalData.errorCode;
                        webApiResult.RetMsg = globalData.message;
                        webApiResult.RowData = backstr;
                    }
                }
            }
            catch (WebException webEx)
            {
                //Http异常
                if (webEx.Response != null)
                {
                    using (WebResponse response = webEx.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        webApiResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string text = reader.ReadToEnd();
                            webApiResult.RetMsg = text;
                            webApiResult.RetCode = (int)(((HttpWebResponse)webEx.Response) == null ? System.Net.HttpStatusCode.NotImplemented : ((HttpWebResponse)webEx.Response).StatusCode);
                            webApiResult.Success = false;
                        }
                    }
                }
                else // 网络超时，服务器木有启动
                {
                    if (webEx != null)
                    {
                        webApiResult.RetCode = (int)webEx.Status;
                        webApiResult.RetMsg = webEx.Message;
                    }
                    else
                        webApiResult.RetMsg = "Server Not Connection";

                    webApiResult.Success = false;
                }
            }
            finally { }
            return webApiResult;
        }


        /// <summary>
        /// 获取联系人
        /// </summary>
        /// <param name="strToken">登录相应的Token</param>
        /// <param name="strContactGuid">联系人ID</param>
        /// <param name="syncContactGetDataResult"></param>
        /// <returns></returns>
        public WebApiResult GetContact(string strToken, string strContactGuid, out SyncContactGetDataResult syncContactGetDataResult)
        {

            // Fetches one contact by GUID. Unlike the other methods, it guards the parse with its
            // own try block, so a bad reply body becomes a message instead of an exception for the
            // caller.
            syncContactGetDataResult = null;
            WebApiResult webApiResult = new WebApiResult();

            webApiResult.Success = false;
            try
            {
                // The contact GUID is the only input, carried in the query string of a bodyless
                // POST.
                string strReq = strURL + "/api/Sync/Contact/Get?contactGuid=" + strContactGuid;

                //1、创建Request
                WebRequest webRequest = WebRequest.Create(strReq);
                webRequest.ContentType = "application/json";
                webRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                webRequest.Headers.Add("X-Auth-Token:" + strToken);
                webRequest.Method = "POST";
                webRequest.Timeout = GlobalSetting.TimeOutMilliSecond;

                //2、获取Response

                WebResponse webResponse = webRequest.GetResponse();
                if (webResponse != null)
                {
                    StreamReader rspStream = new StreamReader(webResponse.GetResponseStream());
                    if (rspStream != null)
                    {
                        // The inner handler catches every exception from reading and parsing. Only
                        // failures inside GetResponse or earlier reach the outer WebException
                        // handler.
                        try
                        {
                            string backstr = rspStream.ReadToEnd();
                            syncContactGetDataResult = JsonConvert.DeserializeObject<SyncContactGetDataResult>(backstr);
                            // JsonConvert returns null for an empty reply. This check then leaves
                            // Success false and RetMsg unset, with no exception raised.
                            if (syncContactGetDataResult != null)
                            {
                                // The errorCode here is a string and is compared ordinally with
                                // "200". A reply code of "0200" gives Success false, even though
                                // the next line converts it to RetCode 200.
                                webApiResult.Success = syncContactGetDataResult.errorCode == "200";
                                // Convert.ToInt32 turns a null string into 0. Text that is not a
                                // number, such as "abc", throws FormatException, which the handler
                                // below catches after Success has already been set to false.
                                webApiResult.RetCode = Convert.ToInt32(syncContactGetDataResult.errorCode);
                                webApiResult.RetMsg = syncContactGetDataResult.message;
                                webApiResult.RowData = backstr;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Only the exception message is kept. RowData stays unset on this
                            // path, while any out object already deserialized is still returned.
                            webApiResult.RetMsg = ex.Message;
                        }
                    }
                }
            }
            catch (WebException webEx)
            {
                //Http异常
                if (webEx.Response != null)
                {
                    using (WebResponse response = webEx.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        webApiResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string text = reader.ReadToEnd();
                            webApiResult.RetMsg = text;
                            webApiResult.RetCode = (int)(((HttpWebResponse)webEx.Response) == null ? System.Net.HttpStatusCode.NotImplemented : ((HttpWebResponse)webEx.Response).StatusCode);
                            webApiResult.Success = false;
                        }
                    }
                }
                else // 网络超时，服务器木有启动
                {
                    if (webEx != null)
                    {
                        webApiResult.RetCode = (int)webEx.Status;
                        webApiResult.RetMsg = webEx.Message;
                    }
                    else
                        webApiResult.RetMsg = "Server Not Connection";
                    webApiResult.Success = false;
                }
            }
            finally { }
            return webApiResult;
        }

        /// <summary>
        /// 更新联系人
        /// </summary>
        /// <param name="strToken">登录WEB后返回的Token</param>
        /// <param name="syncUpdateContactData"></param>
        /// <param name="syncUpdateContactDataResult"></param>
        /// <returns></returns>
        public WebApiResult UpdateContact(string strToken, SyncUpdateContactData syncUpdateContactData, out SyncUpdateContactDataResult syncUpdateContactDataResult)
        {

            // Sends a SyncUpdateContactData, a different body type from the one CreateContact
            // posts, and reads the reply into SyncUpdateContactDataResult.
            syncUpdateContactDataResult = null;
            var webApiResult = new WebApiResult();
            webApiResult.Success = false;
            try
            {
                // The endpoint is fixed, so the contact being updated must be identified inside
                // the serialized body.
                string strReq = strURL + "/api/Sync/Contact/Update";

                //1、创建Request
                WebRequest webRequest = WebRequest.Create(strReq);
                webRequest.ContentType = "application/json";
                webRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                webRequest.Headers.Add("X-Auth-Token:" + strToken);
                webRequest.Method = "POST";
                // The update object is sent whole, and the server receives every property
                // Newtonsoft writes for it.
                var body = JsonConvert.SerializeObject(syncUpdateContactData);
                byte[] bs = UTF8Encoding.UTF8.GetBytes(body);
                Stream reqStream = webRequest.GetRequestStream();
                reqStream.Write(bs, 0, bs.Length);
                reqStream.Close();
                webRequest.Timeout = GlobalSetting.TimeOutMilliSecond;

                //2、获取Response

                WebResponse webResponse = webRequest.GetResponse();
                if (webResponse != null)
                {
                    StreamReader rspStream = new StreamReader(webResponse.GetResponseStream());
                    if (rspStream != null)
                    {
                        string backstr = rspStream.ReadToEnd();
                        // As with the other calls, the typed reply is set before Success is
                        // evaluated, so it is available on application-level failure too.
                        syncUpdateContactDataResult = JsonConvert.DeserializeObject<SyncUpdateContactDataResult>(backstr);
                        webApiResult.Success = syncUpdateContactDataResult.errorCode == (int)ERRORCODE.SUCCESS;
                        webApiResult.RetCode = syncUpdateContactDataResult.errorCode;
                        webApiResult.RetMsg = syncUpdateContactDataResult.message;
                        webApiResult.RowData = backstr;
                    }
                }
            }
            catch (WebException webEx)
            {
                //Http异常
                if (webEx.Response != null)
                {
                    using (WebResponse response = webEx.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        webApiResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string text = reader.ReadToEnd();
                            webApiResult.RetMsg = text;
                            webApiResult.RetCode = (int)(((HttpWebResponse)webEx.Response) == null ? System.Net.HttpStatusCode.NotImplemented : ((HttpWebResponse)webEx.Response).StatusCode);
                            webApiResult.Success = false;
                        }
                    }
                }
                else // 网络超时，服务器木有启动
                {
                    if (webEx != null)
                    {
                        webApiResult.RetCode = (int)webEx.Status;
                        webApiResult.RetMsg = webEx.Message;
                    }
                    else
                        webApiResult.RetMsg = "Server Not Connection";
                    webApiResult.Success = false;
                }
            }
            finally { }
            return webApiResult;
        }

        public WebApiResult UpdateCheck(string strToken, ContactUpdateCheck ContactUpdateCheckData, out ContactUpdateCheckResult aContactUpdateCheckResult)
        {
            // Posts a ContactUpdateCheck to /api/Sync/Contact/UpdateCheck and reads the reply into
            // ContactUpdateCheckResult, following the same request and error flow as the update
            // calls.
            aContactUpdateCheckResult = null;
            var webApiResult = new WebApiResult();
            webApiResult.Success = false;
            try
            {
                // The path is fixed and every input travels in the JSON body written below.
                string strReq = strURL + "/api/Sync/Contact/UpdateCheck";

                //1、创建Request
                WebRequest webRequest = WebRequest.Create(strReq);
                webRequest.ContentType = "application/json";
                webRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                webRequest.Headers.Add("X-Auth-Token:" + strToken);
                webRequest.Method = "POST";
                // Serializes the caller's check object as the request body, with Newtonsoft's
                // default settings.
                var body = JsonConvert.SerializeObject(ContactUpdateCheckData);
                byte[] bs = UTF8Encoding.UTF8.GetBytes(body);
                Stream reqStream = webRequest.GetRequestStream();
                reqStream.Write(bs, 0, bs.Length);
                reqStream.Close();
                webRequest.Timeout = GlobalSetting.TimeOutMilliSecond;

                //2、获取Response
                WebResponse webResponse = webRequest.GetResponse();
                if (webResponse != null)
                {
                    StreamReader rspStream = new StreamReader(webResponse.GetResponseStream());
                    if (rspStream != null)
                    {
                        string backstr = rspStream.ReadToEnd();
                        // The reply object is returned through the out parameter as soon as it is
                        // parsed, whatever its errorCode.
                        aContactUpdateCheckResult = JsonConvert.DeserializeObject<ContactUpdateCheckResult>(backstr);
                        webApiResult.Success = aContactUpdateCheckResult.errorCode == (int)ERRORCODE.SUCCESS;
                        webApiResult.RetCode = aContactUpdateCheckResult.errorCode;
                        webApiResult.RetMsg = aContactUpdateCheckResult.message;
                        webApiResult.RowData = backstr;
                    }
                }
            }
            catch (WebException webEx)
            {
                //Http异常
                if (webEx.Response != null)
                {
                    using (WebResponse response = webEx.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        webApiResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string text = reader.ReadToEnd();
                            webApiResult.RetMsg = text;
                            webApiResult.RetCode = (int)(((HttpWebResponse)webEx.Response) == null ? System.Net.HttpStatusCode.NotImplemented : ((HttpWebResponse)webEx.Response).StatusCode);
                            webApiResult.Success = false;
                        }
                    }
                }
                else // 网络超时，服务器木有启动
                {
                    if (webEx != null)
                    {
                        webApiResult.RetCode = (int)webEx.Status;
                        webApiResult.RetMsg = webEx.Message;
                    }
                    else
                        webApiResult.RetMsg = "Server Not Connection";
                    webApiResult.Success = false;
                }
            }
            finally { }
            return webApiResult;
        }


        #endregion Contact API

        #region Sync API

        public WebApiResult SyncDone(string strToken, out GlobalData globalData)
        {

            // Posts to /api/Sync/SyncDone with only the token header and no body. The server's
            // answer is read into GlobalData.
            globalData = null;
            var webApiResult = new WebApiResult();
            webApiResult.Success = false;
            try
            {
                // Nothing identifies the session in the URL, so whatever the server ties this call
                // to must come from the X-Auth-Token value.
                string strReq = strURL + "/api/Sync/SyncDone";

                //1、创建Request
                WebRequest webRequest = WebRequest.Create(strReq);
                webRequest.ContentType = "application/json";
                webRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                webRequest.Headers.Add("X-Auth-Token:" + strToken);
                // This call writes no request body, so it skips GetRequestStream and the stream
                // close that the body-carrying methods need before GetResponse.
                webRequest.Method = "POST";
                webRequest.Timeout = GlobalSetting.TimeOutMilliSecond;

                //2、获取Response
                WebResponse webResponse = webRequest.GetResponse();
                if (webResponse != null)
                {
                    StreamReader rspStream = new StreamReader(webResponse.GetResponseStream());
                    if (rspStream != null)
                    {
                        string backstr = rspStream.ReadToEnd();
                        // The GlobalData result exposes errorCode and message. Any other reply
                        // fields are reachable through RowData only.
                        globalData = JsonConvert.DeserializeObject<GlobalData>(backstr);
                        webApiResult.Success = globalData.errorCode == (int)ERRORCODE.SUCCESS;
                        webApiResult.RetCode = globalData.errorCode;
                        webApiResult.RetMsg = globalData.message;
                        webApiResult.RowData = backstr;
                    }
                }
            }
            catch (WebException webEx)
            {
                //Http异常
                if (webEx.Response != null)
                {
                    using (WebResponse response = webEx.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        webApiResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string text = reader.ReadToEnd();
                            webApiResult.RetMsg = text;
                            webApiResult.RetCode = (int)(((HttpWebResponse)webEx.Response) == null ? System.Net.HttpStatusCode.NotImplemented : ((HttpWebResponse)webEx.Response).StatusCode);
                            webApiResult.Success = false;
                        }
                    }
                }
                else // 网络超时，服务器木有启动
                {
                    if (webEx != null)
                    {
                        webApiResult.RetCode = (int)webEx.Status;
                        webApiResult.RetMsg = webEx.Message;
                    }
                    else
                        webApiResult.RetMsg = "Server Not Connection";
                    webApiResult.Success = false;
                }
            }
            finally { }
            return webApiResult;

        }

        /// <summary>
        /// 判断指定账户下联系人是否存在
        /// </summary>
        /// <param name="strToken"></param>
        /// <param name="strContactGuid">联系人GUID</param>
        /// <param name="strAccountGuid">用户GUID</param>
        /// <param name="globalData"></param>
        /// <returns></returns>
        public WebApiResult SyncContactIsExist(string strToken, string strContactGuid, string strAccountGuid, out GlobalData globalData)
        {

            // Asks the server about a contact under a given account, sending both GUIDs in the
            // query string of a bodyless POST.
            globalData = null;
            var webApiResult = new WebApiResult();
            webApiResult.Success = false;
            try
            {
                // The account GUID goes out under the query name AccountID, while DeleteContact
                // sends the same kind of value as accountGuid. The server sees each name exactly
                // as written here.
                string strReq = strURL + "/api/Sync/Contact/IsExist?contactGuid=" + strContactGuid + "&AccountID=" + strAccountGuid;

                //1、创建Request
                WebRequest webRequest = WebRequest.Create(strReq);
                webRequest.ContentType = "application/json";
                webRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                webRequest.Headers.Add("X-Auth-Token:" + strToken);
                webRequest.Method = "POST";
                webRequest.Timeout = GlobalSetting.TimeOutMilliSecond;

                //2、获取Response

                WebResponse webResponse = webRequest.GetResponse();
                if (webResponse != null)
                {
                    StreamReader rspStream = new StreamReader(webResponse.GetResponseStream());
                    if (rspStream != null)
                    {
                        string backstr = rspStream.ReadToEnd();
                        // This method does not interpret which errorCode means the contact exists.
                        // Success only reports an errorCode of 200, and callers read RetCode or
                        // globalData for the answer.
                        globalData = JsonConvert.DeserializeObject<GlobalData>(backstr);
                        webApiResult.Success = globalData.errorCode == (int)ERRORCODE.SUCCESS;
                        webApiResult.RetCode = globalData.errorCode;
                        webApiResult.RetMsg = globalData.message;
                        webApiResult.RowData = backstr;
                    }
                }
            }
            catch (WebException webEx)
            {
                //Http异常
                if (webEx.Response != null)
                {
                    using (WebResponse response = webEx.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        webApiResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string text = reader.ReadToEnd();
                            webApiResult.RetMsg = text;
                            webApiResult.RetCode = (int)(((HttpWebResponse)webEx.Response) == null ? System.Net.HttpStatusCode.NotImplemented : ((HttpWebResponse)webEx.Response).StatusCode);
                            webApiResult.Success = false;
                        }
                    }
                }
                else // 网络超时，服务器木有启动
                {
                    if (webEx != null)
                    {
                        webApiResult.RetCode = (int)webEx.Status;
                        webApiResult.RetMsg = webEx.Message;
                    }
                    else
                        webApiResult.RetMsg = "Server Not Connection";
                    webApiResult.Success = false;
                }
            }
            finally { }
            return webApiResult;
        }

        public WebApiResult CheckStatus(string strToken, ContactCheckVo aContactCheckVo, out UpdateActionResponseResult aUpdateActionResponseResult)
        {
            // Posts a ContactCheckVo to /api/Sync/Contact/CheckStatus and reads the reply into
            // UpdateActionResponseResult.
            aUpdateActionResponseResult = null;
            WebApiResult webApiResult = new WebApiResult();
            webApiResult.Success = false;
            // Built before the try block, so the URL is fixed before any network work begins.
            string strReq = strURL + "/api/Sync/Contact/CheckStatus";
            try
            {
                //1、创建Request
                WebRequest webRequest = WebRequest.Create(strReq);
                webRequest.ContentType = "application/json";
                webRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                webRequest.Headers.Add("X-Auth-Token:" + strToken);
                webRequest.Method = "POST";
                // The check object becomes the JSON request body, encoded as UTF-8 on the next
                // line.
                var body = JsonConvert.SerializeObject(aContactCheckVo);
                byte[] bs = UTF8Encoding.UTF8.GetBytes(body);
                Stream reqStream = webRequest.GetRequestStream();
                reqStream.Write(bs, 0, bs.Length);
                reqStream.Close();
                webRequest.Timeout = GlobalSetting.TimeOutMilliSecond;

                //2、获取Response
                WebResponse webResponse = webRequest.GetResponse();
                if (webResponse != null)
                {
                    StreamReader rspStream = new StreamReader(webResponse.GetResponseStream());
                    if (rspStream != null)
                    {
                        string backstr = rspStream.ReadToEnd();
                        // If the reply text is not valid JSON, the parse exception leaves the
                        // method, because only WebException is caught here.
                        aUpdateActionResponseResult = JsonConvert.DeserializeObject<UpdateActionResponseResult>(backstr);
                        webApiResult.Success = aUpdateActionResponseResult.errorCode == (int)ERRORCODE.SUCCESS;
                        webApiResult.RetCode = aUpdateActionResponseResult.errorCode;
                        webApiResult.RetMsg = aUpdateActionResponseResult.message;
                        webApiResult.RowData = backstr;
                    }
                }
            }
            catch (WebException webEx)
            {
                //Http异常
                if (webEx.Response != null)
                {
                    using (WebResponse response = webEx.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        webApiResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string text = reader.ReadToEnd();
                            webApiResult.RetMsg = text;
                            webApiResult.RetCode = (int)(((HttpWebResponse)webEx.Response) == null ? System.Net.HttpStatusCode.NotImplemented : ((HttpWebResponse)webEx.Response).StatusCode);
                            webApiResult.Success = false;
                        }
                    }
                }
                else // 网络超时，服务器木有启动
                {
                    if (webEx != null)
                    {
                        webApiResult.RetCode = (int)webEx.Status;
                        webApiResult.RetMsg = webEx.Message;
                    }
                    else
                        webApiResult.RetMsg = "Server Not Connection";
                    webApiResult.Success = false;
                }
            }
            finally { }
            return webApiResult;
        }
        #endregion Sync API
        #region 恢复Contact数据
        //
        // 摘要:
        //     判断是是否存在比不存在比DBBuildTime更新的数据 这个API是用于备份联系人数据的时候使用的
        //
        //参数:
        //  DBBuildTime:
        //     手机端数据库创建时间
        //  globalData返回值
        // 返回结果:
        //     如果存在则需要恢复字库
        public WebApiResult IsNeedRestore(string strToken, string DBBuildTime, out GlobalData globalData)
        {

            // Sends the client database build time to the restore-check endpoint. The answer comes
            // back through GlobalData and RetCode.
            globalData = null;
            var webApiResult = new WebApiResult();
            webApiResult.Success = false;
            try
            {
                // The endpoint path comes from WebApiUrl.Sync.IsNeedRestore and the encoded time
                // is appended straight after it, so any "?name=" separator must already be in that
                // constant. WebUtility.UrlEncode turns "a b:c" into "a+b%3Ac", and a null time
                // encodes to null, leaving just the path.
                string strReq = strURL + WebApiUrl.Sync.IsNeedRestore + WebUtility.UrlEncode(DBBuildTime);

                //1、创建Request
                WebRequest webRequest = WebRequest.Create(strReq);
                webRequest.ContentType = "application/json";
                webRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                webRequest.Headers.Add("X-Auth-Token:" + strToken);
                webRequest.Method = "POST";
                webRequest.Timeout = GlobalSetting.TimeOutMilliSecond;

                //2、获取Response

                WebResponse webResponse = webRequest.GetResponse();
                if (webResponse != null)
                {
                    StreamReader rspStream = new StreamReader(webResponse.GetResponseStream());
                    if (rspStream != null)
                    {
                        string backstr = rspStream.ReadToEnd();
                        // Success only reports an errorCode of 200. Whether a restore is needed is
                        // told by the code or message the server puts in GlobalData.
                        globalData = JsonConvert.DeserializeObject<GlobalData>(backstr);
                        webApiResult.Success = globalData.errorCode == (int)ERRORCODE.SUCCESS;
                        webApiResult.RetCode = globalData.errorCode;
                        webApiResult.RetMsg = globalData.message;
                        webApiResult.RowData = backstr;
                    }
                }
            }
            catch (WebException webEx)
            {
                //Http异常
                if (webEx.Response != null)
                {
                    using (WebResponse response = webEx.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        webApiResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string text = reader.ReadToEnd();
                            webApiResult.RetMsg = text;
                            webApiResult.RetCode = (int)(((HttpWebResponse)webEx.Response) == null ? System.Net.HttpStatusCode.NotImplemented : ((HttpWebResponse)webEx.Response).StatusCode);
                            webApiResult.Success = false;
                        }
                    }
                }
                else // 网络超时，服务器木有启动
                {
                    if (webEx != null)
                    {
                        webApiResult.RetCode = (int)webEx.Status;
                        webApiResult.RetMsg = webEx.Message;
                    }
                    else
                        webApiResult.RetMsg = "Server Not Connection";

                    webApiResult.Success = false;
                }
            }
            finally { }
            return webApiResult;

        }
        //
        // 摘要:
        //     判断服务器上的联系人是是否被删除完了 用于备份联系人判断是否删除了已经备份到服务器上的联系人
        //
        //参数:
        //    ContactLastRecTime:
        //  globalData返回值
        public WebApiResult IsNeedFullSync(string strToken, string ContactLastRecTime, out GlobalData globalData)
        {

            // Sends the last contact record time to the full-sync check endpoint and returns the
            // server's verdict through GlobalData.
            globalData = null;
            var webApiResult = new WebApiResult();
            webApiResult.Success = false;
            try
            {
                // Built the same way as in IsNeedRestore. The time is URL-encoded, so spaces and
                // colons in it survive as "+" and "%3A" after the path constant.
                string strReq = strURL + WebApiUrl.Sync.IsNeedFullSync + WebUtility.UrlEncode(ContactLastRecTime);

                //1、创建Request
                WebRequest webRequest = WebRequest.Create(strReq);
                webRequest.ContentType = "application/json";
                webRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                webRequest.Headers.Add("X-Auth-Token:" + strToken);
                webRequest.Method = "POST";
                webRequest.Timeout = GlobalSetting.TimeOutMilliSecond;

                //2、获取Response

                WebResponse webResponse = webRequest.GetResponse();
                if (webResponse != null)
                {
                    StreamReader rspStream = new StreamReader(webResponse.GetResponseStream());
                    if (rspStream != null)
                    {
                        string backstr = rspStream.ReadToEnd();
                        // The verdict lives in the errorCode and message of the reply. This method
                        // only maps them onto WebApiResult and does not decide anything itself.
                        globalData = JsonConvert.DeserializeObject<GlobalData>(backstr);
                        webApiResult.Success = globalData.errorCode == (int)ERRORCODE.SUCCESS;
                        webApiResult.RetCode = globalData.errorCode;
                        webApiResult.RetMsg = globalData.message;
                        webApiResult.RowData = backstr;
                    }
                }
            }
            catch (WebException webEx)
            {
                //Http异常
                if (webEx.Response != null)
                {
                    using (WebResponse response = webEx.Response)
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)response;
                        webApiResult.RetCode = (int)httpResponse.StatusCode;
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string text = reader.ReadToEnd();
                            webApiResult.RetMsg = text;
                            webApiResult.RetCode = (int)(((HttpWebResponse)webEx.Response) == null ? System.Net.HttpStatusCode.NotImplemented : ((HttpWebResponse)webEx.Response).StatusCode);
                            webApiResult.Success = false;
                        }
                    }
                }
                else // 网络超时，服务器木有启动
                {
                    if (webEx != null)
                    {
                        webApiResult.RetCode = (int)webEx.Status;
                        webApiResult.RetMsg = webEx.Message;
                    }
                    else
                        webApiResult.RetMsg = "Server Not Connection";
                    webApiResult.Success = false;
                }
            }
            finally { }
            // Both the success path and the WebException path return here. Other exception types
            // reach the caller before this point.
            return webApiResult;
        }
        #endregion 恢复Contact数据
    }
}
