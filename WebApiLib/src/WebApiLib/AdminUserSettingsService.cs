/*
 * Wraps the admin user-settings endpoints of a remote web API in blocking calls, alongside a few
 * plain data classes that carry request and response fields. Each service method joins the base
 * URL given to the constructor with an endpoint path from WebApiUrl.admin_user_settings and passes
 * along the caller's token. It may write a request body, then waits for the reply and deserializes
 * it into GlobalData, which it hands back through an out parameter. The outcome is also folded
 * into a WebApiResult: most methods judge success by the errorCode inside the body, while
 * GetProperty and SetProperty count any parsed body as success. A WebException becomes a failed
 * result carrying either the HTTP status and error body or the transport status; other exceptions
 * reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using System.Net;
using System.IO;
using Newtonsoft.Json.Linq;
using System.Web;
using System.Threading;

namespace WebApiLib
{
    /// <summary>
    /// This class and ResignedAccountListData each wrap a string list in one property named list,
    /// so when Json.NET serializes them each becomes an object with a list member rather than a
    /// bare array.
    /// </summary>
    public class DeleteAccountsData
    {
        public List<string> list { get; set; }
    }

    public class ResignedAccountListData
    {
        public List<string> list { get; set; }
    }

    /// <summary>
    /// Names are lower camel case and, under Json.NET's default settings, serialize under exactly
    /// these names; exportAbility is a non-nullable bool, so an instance whose flag was never
    /// assigned carries false rather than leaving the field out.
    /// </summary>
    public class UpdateAccountData
    {
        public string boss { get; set; }
        public bool exportAbility { get; set; }
        public string guid { get; set; }
        public string logo { get; set; }
        public string name { get; set; }
        public string role { get; set; }
    }

    /// <summary>
    /// Shaped like a response envelope with message, errorCode and exceptionMessage next to a
    /// string list in data; errorCode is a non-nullable int, so a body that lacks it deserializes
    /// to 0 rather than null.
    /// </summary>
    public class UserRolesData
    {
        public string message { get; set; }
        public List<string> data { get; set; }
        public int errorCode { get; set; }
        public string exceptionMessage { get; set; }
    }

    /// <summary>
    /// CreateIpAllowedInfo and UpdateIpAllowedInfo both pass an instance of this class to
    /// CommonMethod.PostDataStream, so one shape serves both calls; the range bounds and the
    /// constraint type are plain strings, and nothing here checks their format or their order.
    /// </summary>
    public class CreateIpAllowedInfoVo
    {
        public string guid { get; set; }

        public string ipBegin { get; set; }

        public string ipConstraintType { get; set; }

        public string ipEnd { get; set; }

        public string note { get; set; }
    }

    //透過這個 property 來取得 host 端所設定的 Const
    public enum SystemProperty
    {
        /// <summary>
        /// SetProperty sends this member's name through ToString, so renaming it changes the text
        /// the host receives, and GetProperty spells the same name out by hand in its query string.
        /// </summary>
        MAX_CONTACT_COUNT_IN_PRIVATE
    }

    /// <summary>
    /// Declared without an access modifier, so the class is internal to this assembly even though
    /// its methods are public; every method blocks the calling thread until a reply arrives or the
    /// request times out.
    /// </summary>
    class AdminUserSettingsService
    {
        /// <summary>
        /// Base address that every call prefixes to its endpoint path by plain string concatenation
        /// with no separator added, so any slash between the two must come from one side or the
        /// other.
        /// </summary>
        private string strURL;

        /// <summary>
        /// CTOR
        /// </summary>
        /// <param name="strURL"></param>
        public AdminUserSettingsService(string strURL)
        {
            // Nothing is checked here; a null or relative base only shows up later, when
            // WebRequest.Create parses the combined URL, and the error that raises is not a
            // WebException, so the catch blocks do not turn it into a result.
            this.strURL = strURL;
        }

        /// <summary>
        /// These codes are compared with the errorCode field inside the response body, not with the
        /// HTTP status; only a body errorCode equal to SUCCESS lets the errorCode-checking methods
        /// report success, so 200 passes while 500 or 0 fails.
        /// </summary>
        enum ERRORCODE
        {
            SUCCESS = 200,
            UNKNOWEXCETION = 500
        }

        /// <summary>
        /// Reads the host value for MAX_CONTACT_COUNT_IN_PRIVATE, which is fixed in the query
        /// string rather than taken as a parameter. Success becomes true with RetCode 200 as soon
        /// as a body is read and parsed, whatever errorCode the body holds, so callers that care
        /// inspect globalData.errorCode themselves.
        /// </summary>
        public WebApiResult GetProperty(string strToken, out GlobalData globalData)
        {

            // Cleared first so that every handled failure leaves globalData null; it is only
            // assigned once a response body has been read.
            globalData = null;
            WebApiResult oWebApiResult = new WebApiResult();
            oWebApiResult.Success = false;

            string strUrl = this.strURL + WebApiUrl.admin_user_settings.GetProperty + "?systemProperty=MAX_CONTACT_COUNT_IN_PRIVATE";

            // The request is built before the try block, so an exception from WebRequest.Create,
            // such as an unparsable URL, goes straight to the caller instead of becoming a failed
            // result.
            WebRequest myReq = WebRequest.Create(strUrl);
            myReq.ContentType = @"application/json";
            myReq.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
            myReq.Headers.Add("X-Auth-Token:" + strToken);
            myReq.Method = "GET";

            try
            {
                // The timeout comes from GlobalSetting in milliseconds; when it runs out,
                // GetResponse throws a WebException with no Response, which the else branch below
                // handles.
                myReq.Timeout = GlobalSetting.TimeOutMilliSecond;
                WebResponse wr = myReq.GetResponse();

                if (wr != null)
                {
                    StreamReader sr = new StreamReader(wr.GetResponseStream());

                    if (sr != null)
                    {

                        string strResult = sr.ReadToEnd();

                        // A body that is not valid JSON makes Json.NET throw, and the WebException
                        // handler does not catch that; a body that deserializes to null makes the
                        // read of globalData.message below throw instead.
                        globalData = JsonConvert.DeserializeObject<GlobalData>(strResult);

                        oWebApiResult.Success = true;
                        oWebApiResult.RetCode = 200;
                        oWebApiResult.RetMsg = globalData.message;
                        // RowData keeps the raw JSON text, so a caller can parse the reply again
                        // with its own types.
                        oWebApiResult.RowData = strResult;


                    }
                }
            }
            catch (WebException ex)
            {
                // A WebException that carries a Response means the server answered with an error
                // status; the HTTP status becomes RetCode and the raw error body becomes RetMsg,
                // so a 401 reply gives RetCode 401 and RetMsg set to whatever text the server
                // sent. RowData is left unset on this path.
                if (ex.Response != null)
                {
                    // Disposing the error response here frees the connection it held once its body
                    // has been read.
                    using (HttpWebResponse response = (HttpWebResponse)ex.Response)
                    {

                        oWebApiResult.RetCode = (int)response.StatusCode;

                        using (Stream resultStream = response.GetResponseStream())
                        {
                            using (var reader = new StreamReader((resultStream)))
                            {
                                string responseMessage = reader.ReadToEnd();

                                oWebApiResult.RetMsg = responseMessage;
                                oWebApiResult.RetCode = (int)(ex.Response as HttpWebResponse == null ? System.Net.HttpStatusCode.NotImplemented : (ex.Response as HttpWebResponse).StatusCode);
                                oWebApiResult.Success = false;
                            }
                        }
                    }
                }
                else
                {
                    // Without a response, as with a timeout, a refused connection or a failed name
                    // lookup, RetCode holds the WebExceptionStatus value instead: a timeout yields
                    // 14 and a refused connection 2, both below 100, so they cannot be taken for
                    // HTTP statuses.
                    oWebApiResult.RetCode = (int)ex.Status;
                    oWebApiResult.RetMsg = ex.Message;
                    oWebApiResult.Success = false;
                }
            }
            finally
            {
            }

            // Returned in every handled case; Success stays false unless a body was read and
            // parsed.
            return oWebApiResult;
        }

        /// <summary>
        /// Asks the share-rule endpoint for its data; unlike GetProperty, Success follows the
        /// errorCode in the body, so an HTTP 200 reply carrying errorCode 500 yields Success false
        /// with RetCode 500.
        /// </summary>
        public WebApiResult GetShareRule(string strToken, out GlobalData globalData)
        {

            globalData = null;
            WebApiResult oWebApiResult = new WebApiResult();
            oWebApiResult.Success = false;

            try
            {
                string strUrl = this.strURL + WebApiUrl.admin_user_settings.GetShareRule;

                WebRequest myReq = WebRequest.Create(strUrl);
                myReq.ContentType = @"application/json;charset=UTF-8";
                myReq.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json");
                myReq.Headers.Add("X-Auth-Token:" + strToken);
                // No request stream is opened, so this POST goes out with an empty body.
                myReq.Method = "POST";

                myReq.Timeout = GlobalSetting.TimeOutMilliSecond;
                WebResponse wr = myReq.GetResponse();

                if (wr != null)
                {
                    StreamReader sr = new StreamReader(wr.GetResponseStream());

                    if (sr != null)
                    {

                        string strResult = sr.ReadToEnd();

                        globalData = JsonConvert.DeserializeObject<GlobalData>(strResult);

                        // Success needs errorCode to equal 200 exactly; RetCode takes the body's
                        // errorCode rather than the HTTP status, so on this path both values are
                        // on the server's own code scale.
                        oWebApiResult.Success = (globalData.errorCode == (int)ERRORCODE.SUCCESS);
                        oWebApiResult.RetCode = globalData.errorCode;
                        // The body's message is used as given; unlike the allowed-IP methods
                        // below, an empty message gets no fallback text here.
                        oWebApiResult.RetMsg = globalData.message;
                        oWebApiResult.RowData = strResult;
                    }
                }
            }
            catch (WebException ex)
            {
                if (ex.Response != null)
                {
                    // RetCode now switches from the body's errorCode scale to the HTTP status
                    // scale, so a RetCode of 500 can come from either one; an unset RowData marks
                    // the HTTP error path.
                    using (HttpWebResponse response = (HttpWebResponse)ex.Response)
                    {

                        oWebApiResult.RetCode = (int)response.StatusCode;

                        using (Stream resultStream = response.GetResponseStream())
                        {
                            using (var reader = new StreamReader((resultStream)))
                            {
                                string responseMessage = reader.ReadToEnd();

                                oWebApiResult.RetMsg = responseMessage;
                                oWebApiResult.RetCode = (int)(ex.Response as HttpWebResponse == null ? System.Net.HttpStatusCode.NotImplemented : (ex.Response as HttpWebResponse).StatusCode);
                                oWebApiResult.Success = false;
                            }
                        }
                    }
                }
                else
                {
                    if (ex != null)
                    {
                        oWebApiResult.RetCode = (int)ex.Status;
                        oWebApiResult.RetMsg = ex.Message;
                    }
                    else
                    {
                        oWebApiResult.RetMsg = "Server Not Connection";
                    }
                    oWebApiResult.Success = false;
                }
            }
            finally
            {
            }

            return oWebApiResult;
        }

        /// <summary>
        /// Sends systemProperty and valueString as query parameters of a POST with no body;
        /// ToString yields the enum member's name, so MAX_CONTACT_COUNT_IN_PRIVATE with valueString
        /// "50" produces ?systemProperty=MAX_CONTACT_COUNT_IN_PRIVATE&amp;valueString=50.
        /// </summary>
        public WebApiResult SetProperty(string strToken, string valueString, SystemProperty systemProperty, out GlobalData globalData)
        {

            globalData = null;
            WebApiResult oWebApiResult = new WebApiResult();
            oWebApiResult.Success = false;

            // valueString goes into the query as given, so a value holding characters that mean
            // something in a URL, such as & or a space, needs to be encoded by the caller before
            // this call.
            string strUrl = this.strURL + WebApiUrl.admin_user_settings.SetProperty +
                string.Format("?systemProperty={0}&valueString={1}", systemProperty.ToString(), valueString);

            WebRequest myReq = WebRequest.Create(strUrl);
            myReq.ContentType = "application/json";
            myReq.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
            myReq.Headers.Add("X-Auth-Token:" + strToken);
            myReq.Method = "POST";

            try
            {
                myReq.Timeout = GlobalSetting.TimeOutMilliSecond;
                WebResponse wr = myReq.GetResponse();

                if (wr != null)
                {
                    StreamReader sr = new StreamReader(wr.GetResponseStream());

                    if (sr != null)
                    {

                        string strResult = sr.ReadToEnd();

                        globalData = JsonConvert.DeserializeObject<GlobalData>(strResult);

                        // As in GetProperty, any parsed body counts as success with RetCode 200;
                        // the body's own errorCode is left for the caller to read through
                        // globalData.
                        oWebApiResult.Success = true;
                        oWebApiResult.RetCode = 200;
                        oWebApiResult.RetMsg = globalData.message;
                        oWebApiResult.RowData = strResult;
                    }
                }
            }
            catch (WebException ex)
            {
                if (ex.Response != null)
                {
                    using (HttpWebResponse response = (HttpWebResponse)ex.Response)
                    {

                        oWebApiResult.RetCode = (int)response.StatusCode;

                        using (Stream resultStream = response.GetResponseStream())
                        {
                            using (var reader = new StreamReader((resultStream)))
                            {
                                string responseMessage = reader.ReadToEnd();

                                oWebApiResult.RetMsg = responseMessage;
                                oWebApiResult.RetCode = (int)(ex.Response as HttpWebResponse == null ? System.Net.HttpStatusCode.NotImplemented : (ex.Response as HttpWebResponse).StatusCode);
                                oWebApiResult.Success = false;
                            }
                        }
                    }
                }
                else
                {
                    oWebApiResult.RetCode = (int)ex.Status;
                    oWebApiResult.RetMsg = ex.Message;
                    oWebApiResult.Success = false;
                }
            }
            finally
            {
            }

            return oWebApiResult;
        }

        /// <summary>
        /// Fetches one allowed-IP entry by its guid, sent as a form-encoded POST body; Success and
        /// RetCode come from the errorCode in the body.
        /// </summary>
        public WebApiResult GetIpAllowedInfo(string strToken, string strGuid, out GlobalData globalData)
        {
            globalData = null;
            WebApiResult oWebApiResult = new WebApiResult();
            oWebApiResult.Success = false;

            try
            {
                string strHost = this.strURL + WebApiUrl.admin_user_settings.GetIpAllowedInfo;
                WebRequest oRequest = WebRequest.Create(strHost);
                oRequest.ContentType = @"application/x-www-form-urlencoded";
                oRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                oRequest.Headers.Add("X-Auth-Token:" + strToken);
                oRequest.Method = "POST";

                // Only the guid is sent, joined straight onto the field name, so a guid of abc-123
                // gives the body guid=abc-123, which is then written as UTF-8 bytes.
                string postData = "guid=" + strGuid;
                var bytes = Encoding.UTF8.GetBytes(postData);
                // The body is written and its stream closed before GetResponse, so the request is
                // complete when the reply is awaited.
                var postStream = oRequest.GetRequestStream();
                postStream.Write(bytes, 0, bytes.Length);
                postStream.Close();


                // Assigned after the body has been written, so this timeout covers the GetResponse
                // wait that follows.
                oRequest.Timeout = GlobalSetting.TimeOutMilliSecond;
                WebResponse wr = oRequest.GetResponse();

                if (wr != null)
                {
                    StreamReader sr = new StreamReader(wr.GetResponseStream());

                    if (sr != null)
                    {

                        string strResult = sr.ReadToEnd();

                        globalData = JsonConvert.DeserializeObject<GlobalData>(strResult);

                        oWebApiResult.Success = (globalData.errorCode == (int)ERRORCODE.SUCCESS);
                        oWebApiResult.RetCode = globalData.errorCode;
                        // An empty message is replaced by ErrorProc.GetErrorMsg for the errorCode
                        // so that callers still get text; a null message does not equal "" and
                        // passes through as null.
                        oWebApiResult.RetMsg = globalData.message == "" ? ErrorProc.GetErrorMsg(globalData.errorCode) : globalData.message;
                        oWebApiResult.RowData = strResult;
                    }
                }
            }
            catch (WebException ex)
            {
                // Same handling as the other methods: an HTTP error reply becomes its status code
                // plus raw body, and no JSON parsing is tried on that body.
                if (ex.Response != null)
                {
                    using (HttpWebResponse response = (HttpWebResponse)ex.Response)
                    {

                        oWebApiResult.RetCode = (int)response.StatusCode;

                        using (Stream resultStream = response.GetResponseStream())
                        {
                            using (var reader = new StreamReader((resultStream)))
                            {
                                string responseMessage = reader.ReadToEnd();

                                oWebApiResult.RetMsg = responseMessage;
                                oWebApiResult.RetCode = (int)(ex.Response as HttpWebResponse == null ? System.Net.HttpStatusCode.NotImplemented : (ex.Response as HttpWebResponse).StatusCode);
                                oWebApiResult.Success = false;
                            }
                        }
                    }
                }
                else
                {
                    if (ex != null)
                    {
                        oWebApiResult.RetCode = (int)ex.Status;
                        oWebApiResult.RetMsg = ex.Message;
                    }
                    else
                    {
                        oWebApiResult.RetMsg = "Server Not Connection";
                    }
                    oWebApiResult.Success = false;
                }
            }
            finally
            {
            }

            return oWebApiResult;
        }


        /// <summary>
        /// Requests the allowed-IP entries with a POST that carries no body; apart from the
        /// endpoint, the reply is read exactly as GetIpAllowedInfo reads it.
        /// </summary>
        public WebApiResult GetIpAllowedInfos(string strToken, out GlobalData globalData)
        {
            globalData = null;
            WebApiResult oWebApiResult = new WebApiResult();
            oWebApiResult.Success = false;

            try
            {
                string strHost = this.strURL + WebApiUrl.admin_user_settings.GetIpAllowedInfos;
                WebRequest oRequest = WebRequest.Create(strHost);
                oRequest.ContentType = @"application/json;charset=UTF-8";
                oRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                oRequest.Headers.Add("X-Auth-Token:" + strToken);
                oRequest.Method = "POST";

                oRequest.Timeout = GlobalSetting.TimeOutMilliSecond;
                WebResponse wr = oRequest.GetResponse();

                if (wr != null)
                {
                    StreamReader sr = new StreamReader(wr.GetResponseStream());

                    if (sr != null)
                    {

                        string strResult = sr.ReadToEnd();

                        // The entries stay in globalData and RowData; WebApiResult records only
                        // the code and the message.
                        globalData = JsonConvert.DeserializeObject<GlobalData>(strResult);

                        oWebApiResult.Success = (globalData.errorCode == (int)ERRORCODE.SUCCESS);
                        oWebApiResult.RetCode = globalData.errorCode;
                        oWebApiResult.RetMsg = globalData.message == "" ? ErrorProc.GetErrorMsg(globalData.errorCode) : globalData.message;
                        oWebApiResult.RowData = strResult;
                    }
                }
            }
            catch (WebException ex)
            {
                if (ex.Response != null)
                {
                    using (HttpWebResponse response = (HttpWebResponse)ex.Response)
                    {

                        oWebApiResult.RetCode = (int)response.StatusCode;

                        using (Stream resultStream = response.GetResponseStream())
                        {
                            using (var reader = new StreamReader((resultStream)))
                            {
                                string responseMessage = reader.ReadToEnd();

                                oWebApiResult.RetMsg = responseMessage;
                                oWebApiResult.RetCode = (int)(ex.Response as HttpWebResponse == null ? System.Net.HttpStatusCode.NotImplemented : (ex.Response as HttpWebResponse).StatusCode);
                                oWebApiResult.Success = false;
                            }
                        }
                    }
                }
                else
                {
                    if (ex != null)
                    {
                        oWebApiResult.RetCode = (int)ex.Status;
                        oWebApiResult.RetMsg = ex.Message;
                    }
                    else
                    {
                        oWebApiResult.RetMsg = "Server Not Connection";
                    }
                    oWebApiResult.Success = false;
                }
            }
            finally
            {
            }

            return oWebApiResult;
        }

        /// <summary>
        /// Adds an allowed-IP entry described by aCreateIpAllowedInfoVo; CommonMethod helpers build
        /// the request and write the body, handing back the request and the open body stream
        /// through ref parameters.
        /// </summary>
        public WebApiResult CreateIpAllowedInfo(string strToken, CreateIpAllowedInfoVo aCreateIpAllowedInfoVo, out GlobalData globalData)
        {
            globalData = null;
            WebApiResult oWebApiResult = new WebApiResult();
            oWebApiResult.Success = false;

            try
            {
                string strHost = this.strURL + WebApiUrl.admin_user_settings.CreateIpAllowedInfo;
                WebRequest oRequest = null;
                // oRequest is filled through the ref argument; the token and the POST method are
                // passed in here instead of being set on the request in this method.
                CommonMethod.CreateRequest(strHost, strToken, CommonMethod.MethodType.POST, ref oRequest);

                Stream postStream = null;
                CommonMethod.PostDataStream(oRequest, aCreateIpAllowedInfoVo, ref postStream);

                // The body stream that PostDataStream hands back is closed here, before
                // GetResponse, so the request body is finished before the reply is awaited.
                postStream.Close();

                oRequest.Timeout = GlobalSetting.TimeOutMilliSecond;
                WebResponse wr = oRequest.GetResponse();

                if (wr != null)
                {
                    StreamReader sr = new StreamReader(wr.GetResponseStream());

                    if (sr != null)
                    {

                        string strResult = sr.ReadToEnd();

                        globalData = JsonConvert.DeserializeObject<GlobalData>(strResult);

                        // The reply is read as in the other allowed-IP methods: errorCode 200
                        // means success, and an empty message is swapped for ErrorProc text.
                        oWebApiResult.Success = (globalData.errorCode == (int)ERRORCODE.SUCCESS);
                        oWebApiResult.RetCode = globalData.errorCode;
                        oWebApiResult.RetMsg = globalData.message == "" ? ErrorProc.GetErrorMsg(globalData.errorCode) : globalData.message;
                        oWebApiResult.RowData = strResult;
                    }
                }
            }
            catch (WebException ex)
            {
                // Transport failures and HTTP error replies land here; the entry may or may not
                // have been stored on the server, and this result alone cannot tell which.
                if (ex.Response != null)
                {
                    using (HttpWebResponse response = (HttpWebResponse)ex.Response)
                    {

                        oWebApiResult.RetCode = (int)response.StatusCode;

                        using (Stream resultStream = response.GetResponseStream())
                        {
                            using (var reader = new StreamReader((resultStream)))
                            {
                                string responseMessage = reader.ReadToEnd();

                                oWebApiResult.RetMsg = responseMessage;
                                oWebApiResult.RetCode = (int)(ex.Response as HttpWebResponse == null ? System.Net.HttpStatusCode.NotImplemented : (ex.Response as HttpWebResponse).StatusCode);
                                oWebApiResult.Success = false;
                            }
                        }
                    }
                }
                else
                {
                    if (ex != null)
                    {
                        oWebApiResult.RetCode = (int)ex.Status;
                        oWebApiResult.RetMsg = ex.Message;
                    }
                    else
                    {
                        oWebApiResult.RetMsg = "Server Not Connection";
                    }
                    oWebApiResult.Success = false;
                }
            }
            finally
            {
            }

            return oWebApiResult;
        }

        /// <summary>
        /// Same request shape as CreateIpAllowedInfo, sent to the update endpoint; the whole
        /// CreateIpAllowedInfoVo, guid included, goes in the body.
        /// </summary>
        public WebApiResult UpdateIpAllowedInfo(string strToken, CreateIpAllowedInfoVo aCreateIpAllowedInfoVo, out GlobalData globalData)
        {
            globalData = null;
            WebApiResult oWebApiResult = new WebApiResult();
            oWebApiResult.Success = false;

            try
            {
                string strHost = this.strURL + WebApiUrl.admin_user_settings.UpdateIpAllowedInfo;
                WebRequest oRequest = null;
                CommonMethod.CreateRequest(strHost, strToken, CommonMethod.MethodType.POST, ref oRequest);

                Stream postStream = null;

                // Written through the same helper as in CreateIpAllowedInfo, and the stream is
                // closed before GetResponse for the same reason.
                CommonMethod.PostDataStream(oRequest, aCreateIpAllowedInfoVo, ref postStream);
                postStream.Close();

                oRequest.Timeout = GlobalSetting.TimeOutMilliSecond;
                WebResponse wr = oRequest.GetResponse();

                if (wr != null)
                {
                    StreamReader sr = new StreamReader(wr.GetResponseStream());

                    if (sr != null)
                    {
                        string strResult = sr.ReadToEnd();

                        globalData = JsonConvert.DeserializeObject<GlobalData>(strResult);

                        oWebApiResult.Success = (globalData.errorCode == (int)ERRORCODE.SUCCESS);
                        oWebApiResult.RetCode = globalData.errorCode;
                        oWebApiResult.RetMsg = globalData.message == "" ? ErrorProc.GetErrorMsg(globalData.errorCode) : globalData.message;
                        oWebApiResult.RowData = strResult;
                    }
                }
            }
            catch (WebException ex)
            {
                if (ex.Response != null)
                {
                    using (HttpWebResponse response = (HttpWebResponse)ex.Response)
                    {

                        oWebApiResult.RetCode = (int)response.StatusCode;

                        using (Stream resultStream = response.GetResponseStream())
                        {
                            using (var reader = new StreamReader((resultStream)))
                            {
                                string responseMessage = reader.ReadToEnd();

                                oWebApiResult.RetMsg = responseMessage;
                                oWebApiResult.RetCode = (int)(ex.Response as HttpWebResponse == null ? System.Net.HttpStatusCode.NotImplemented : (ex.Response as HttpWebResponse).StatusCode);
                                oWebApiResult.Success = false;
                            }
                        }
                    }
                }
                else
                {
                    if (ex != null)
                    {
                        oWebApiResult.RetCode = (int)ex.Status;
                        oWebApiResult.RetMsg = ex.Message;
                    }
                    else
                    {
                        oWebApiResult.RetMsg = "Server Not Connection";
                    }
                    oWebApiResult.Success = false;
                }
            }
            finally
            {
            }

            return oWebApiResult;
        }

        /// <summary>
        /// Deletes an allowed-IP entry by guid; the form field here is spelled Guid with a capital
        /// G, while GetIpAllowedInfo sends guid, so each spelling is kept as it stands when either
        /// method changes.
        /// </summary>
        public WebApiResult DeleteIpAllowedInfo(string strToken, string strGuid, out GlobalData globalData)
        {
            globalData = null;
            WebApiResult oWebApiResult = new WebApiResult();
            oWebApiResult.Success = false;

            try
            {
                string strHost = this.strURL + WebApiUrl.admin_user_settings.DeleteIpAllowedInfo;
                WebRequest oRequest = null;
                CommonMethod.CreateRequest(strHost, strToken, CommonMethod.MethodType.POST, ref oRequest);

                // A strGuid of abc gives the body Guid=abc, passed to PostDataStream as a
                // ready-made string rather than as an object.
                string strPostData = string.Format("Guid={0}", strGuid);
                Stream postStream = null;

                CommonMethod.PostDataStream(oRequest, strPostData, ref postStream);
                postStream.Close();

                oRequest.Timeout = GlobalSetting.TimeOutMilliSecond;
                WebResponse wr = oRequest.GetResponse();

                if (wr != null)
                {
                    StreamReader sr = new StreamReader(wr.GetResponseStream());

                    if (sr != null)
                    {
                        string strResult = sr.ReadToEnd();

                        globalData = JsonConvert.DeserializeObject<GlobalData>(strResult);

                        // A reply with errorCode other than 200 reports failure even when the HTTP
                        // exchange itself succeeded.
                        oWebApiResult.Success = (globalData.errorCode == (int)ERRORCODE.SUCCESS);
                        oWebApiResult.RetCode = globalData.errorCode;
                        oWebApiResult.RetMsg = globalData.message == "" ? ErrorProc.GetErrorMsg(globalData.errorCode) : globalData.message;
                        oWebApiResult.RowData = strResult;
                    }
                }
            }
            catch (WebException ex)
            {
                if (ex.Response != null)
                {
                    using (HttpWebResponse response = (HttpWebResponse)ex.Response)
                    {

                        oWebApiResult.RetCode = (int)response.StatusCode;

                        using (Stream resultStream = response.GetResponseStream())
                        {
                            using (var reader = new StreamReader((resultStream)))
                            {
                                string responseMessage = reader.ReadToEnd();

                                oWebApiResult.RetMsg = responseMessage;
                                oWebApiResult.RetCode = (int)(ex.Response as HttpWebResponse == null ? System.Net.HttpStatusCode.NotImplemented : (ex.Response as HttpWebResponse).StatusCode);
                                oWebApiResult.Success = false;
                            }
                        }
                    }
                }
                else
                {
                    if (ex != null)
                    {
                        oWebApiResult.RetCode = (int)ex.Status;
                        oWebApiResult.RetMsg = ex.Message;
                    }
                    else
                    {
                        oWebApiResult.RetMsg = "Server Not Connection";
                    }
                    oWebApiResult.Success = false;
                }
            }
            finally
            {
            }

            return oWebApiResult;
        }

        /// <summary>
        /// Queries the ip-need-to-constraint endpoint with a bodiless POST built by
        /// CommonMethod.CreateRequest; whatever value the server returns stays in globalData and
        /// RowData, since the result records only errorCode and message.
        /// </summary>
        public WebApiResult GetIpNeedToConstraint(string strToken, out GlobalData globalData)
        {
            globalData = null;
            WebApiResult oWebApiResult = new WebApiResult();
            oWebApiResult.Success = false;

            try
            {
                string strHost = this.strURL + WebApiUrl.admin_user_settings.GetIpNeedToConstraint;
                WebRequest oRequest = null;
                CommonMethod.CreateRequest(strHost, strToken, CommonMethod.MethodType.POST, ref oRequest);

                oRequest.Timeout = GlobalSetting.TimeOutMilliSecond;
                WebResponse wr = oRequest.GetResponse();

                if (wr != null)
                {
                    StreamReader sr = new StreamReader(wr.GetResponseStream());

                    if (sr != null)
                    {

                        string strResult = sr.ReadToEnd();

                        globalData = JsonConvert.DeserializeObject<GlobalData>(strResult);

                        oWebApiResult.Success = (globalData.errorCode == (int)ERRORCODE.SUCCESS);
                        oWebApiResult.RetCode = globalData.errorCode;
                        oWebApiResult.RetMsg = globalData.message == "" ? ErrorProc.GetErrorMsg(globalData.errorCode) : globalData.message;
                        oWebApiResult.RowData = strResult;
                    }
                }
            }
            catch (WebException ex)
            {
                // HTTP error replies and transport failures both leave globalData null, so a
                // caller can test it before reading the value.
                if (ex.Response != null)
                {
                    using (HttpWebResponse response = (HttpWebResponse)ex.Response)
                    {

                        oWebApiResult.RetCode = (int)response.StatusCode;

                        using (Stream resultStream = response.GetResponseStream())
                        {
                            using (var reader = new StreamReader((resultStream)))
                            {
                                string responseMessage = reader.ReadToEnd();

                                oWebApiResult.RetMsg = responseMessage;
                                oWebApiResult.RetCode = (int)(ex.Response as HttpWebResponse == null ? System.Net.HttpStatusCode.NotImplemented : (ex.Response as HttpWebResponse).StatusCode);
                                oWebApiResult.Success = false;
                            }
                        }
                    }
                }
                else
                {
                    if (ex != null)
                    {
                        oWebApiResult.RetCode = (int)ex.Status;
                        oWebApiResult.RetMsg = ex.Message;
                    }
                    else
                    {
                        oWebApiResult.RetMsg = "Server Not Connection";
                    }
                    oWebApiResult.Success = false;
                }
            }
            finally
            {
            }

            return oWebApiResult;
        }

        /// <summary>
        /// Sends the ipNeedToConstraint flag as a form field; it is the one method here that passes
        /// CommonMethod.ContentTypeforUTF8 to CreateRequest.
        /// </summary>
        public WebApiResult UpdateIpNeedToConstraint(string strToken, bool ipNeedToConstraint, out GlobalData globalData)
        {
            globalData = null;
            WebApiResult oWebApiResult = new WebApiResult();
            oWebApiResult.Success = false;

            try
            {
                string strHost = this.strURL + WebApiUrl.admin_user_settings.UpdateIpNeedToConstraint;
                WebRequest oRequest = null;
                CommonMethod.CreateRequest(strHost, strToken, CommonMethod.MethodType.POST, CommonMethod.ContentTypeforUTF8, ref oRequest);

                // bool.ToString gives True or False with a capital first letter, so true produces
                // the body ipNeedToConstraint=True.
                string postData = string.Format("ipNeedToConstraint={0}", ipNeedToConstraint.ToString());
                Stream postStream = null;

                CommonMethod.PostDataStream(oRequest, postData, ref postStream);
                postStream.Close();

                oRequest.Timeout = GlobalSetting.TimeOutMilliSecond;
                WebResponse wr = oRequest.GetResponse();

                if (wr != null)
                {
                    StreamReader sr = new StreamReader(wr.GetResponseStream());

                    if (sr != null)
                    {

                        string strResult = sr.ReadToEnd();

                        globalData = JsonConvert.DeserializeObject<GlobalData>(strResult);

                        // The flag counts as updated only when the body's errorCode is 200; RetMsg
                        // falls back to ErrorProc text if the message is empty.
                        oWebApiResult.Success = (globalData.errorCode == (int)ERRORCODE.SUCCESS);
                        oWebApiResult.RetCode = globalData.errorCode;
                        oWebApiResult.RetMsg = globalData.message == "" ? ErrorProc.GetErrorMsg(globalData.errorCode) : globalData.message;
                        oWebApiResult.RowData = strResult;
                    }
                }
            }
            catch (WebException ex)
            {
                if (ex.Response != null)
                {
                    using (HttpWebResponse response = (HttpWebResponse)ex.Response)
                    {

                        oWebApiResult.RetCode = (int)response.StatusCode;

                        using (Stream resultStream = response.GetResponseStream())
                        {
                            using (var reader = new StreamReader((resultStream)))
                            {
                                string responseMessage = reader.ReadToEnd();

                                oWebApiResult.RetMsg = responseMessage;
                                oWebApiResult.RetCode = (int)(ex.Response as HttpWebResponse == null ? System.Net.HttpStatusCode.NotImplemented : (ex.Response as HttpWebResponse).StatusCode);
                                oWebApiResult.Success = false;
                            }
                        }
                    }
                }
                else
                {
                    if (ex != null)
                    {
                        oWebApiResult.RetCode = (int)ex.Status;
                        oWebApiResult.RetMsg = ex.Message;
                    }
                    else
                    {
                        oWebApiResult.RetMsg = "Server Not Connection";
                    }
                    oWebApiResult.Success = false;
                }
            }
            finally
            {
            }

            // The result says only whether the server accepted the change; the stored flag can be
            // read back with GetIpNeedToConstraint.
            return oWebApiResult;
        }

    }
}
