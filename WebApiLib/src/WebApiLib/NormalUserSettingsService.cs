using Newtonsoft.Json;
using System;
using System.IO;
using System.Collections.Generic;
using System.Net;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using static WebApiLib.NormalUserSettingsService;

namespace WebApiLib
{
    class NormalUserSettingsService
    {
        private string strURL = null;

        /// <summary>
        /// Keeps the base address as given, with no check. A null base concatenates as an empty
        /// string, which leaves only the relative path; WebRequest.Create rejects that with
        /// UriFormatException. That is not a WebException, so it escapes every handler in this
        /// class.
        /// </summary>
        public NormalUserSettingsService(string strURL)
        {
            this.strURL = strURL;
        }

        /// <summary>
        /// Reply-body codes the methods compare against. A reply counts as successful when its body
        /// errorCode equals SUCCESS (200). In most methods the HTTP status line plays no part in
        /// that test, and a 4xx or 5xx status never reaches the parsing code because GetResponse
        /// throws first.
        /// </summary>
        enum ERRORCODE
        {
            SUCCESS = 200,
            UNKNOWEXCETION = 500,
        }

        /// <summary>
        /// Adds one share target by posting a ShareSettingData as JSON. globalData stays null
        /// unless a reply body is read and parsed. Once parsed, it is returned even when its
        /// errorCode reports failure, so callers must test the returned Success rather than rely on
        /// a non-null out value. WebException is decoded inline here rather than through
        /// ExceptionResponse.
        /// </summary>
        public WebApiResult AddAccountShareTarget(string strToken, ShareSettingData shareSettingData, out GlobalData globalData)
        {
            // An out parameter must be assigned on every path; null is what the caller sees when a
            // WebException ends the call before a reply is parsed.
            globalData = null;

            WebApiResult wResult = new WebApiResult();

            // Starting at false means any path that never parses a reply body, such as either
            // WebException branch, reports failure.
            wResult.Success = false;
            try
            {

                // 建立要連線的 URL
                string strCreateURL = strURL + "/api/account/normal/setting/add_account_share_target";

                // 建立 Request
                WebRequest req = WebRequest.Create(strCreateURL);
                req.ContentType = "application/json";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                // WebHeaderCollection.Add with a single string splits it at the first colon, so a
                // token abc yields the header X-Auth-Token: abc. Method and headers have to be set
                // before GetRequestStream, after which the request no longer accepts header
                // changes.
                req.Headers.Add("X-Auth-Token:" + strToken);
                req.Method = "POST";


                // 注意 Post 並非是把 Request 丟到 Request Header 裡面, 而是有另一個 Stream.
                // http://www.c-sharpcorner.com/UploadFile/rmcochran/how-to-http-post-in-C-Sharp/
                string postdata = JsonConvert.SerializeObject(shareSettingData);

                // convert string to byte 
                byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(postdata);

                // 取得 RequestStream 並寫入post data
                Stream stream = req.GetRequestStream();
                // UTF-8 gives one byte per ASCII character and more for others: a 40-character
                // ASCII JSON text becomes 40 bytes, while é alone takes 2. The whole array is
                // written in one call.
                stream.Write(byteArray, 0, byteArray.Length);
                // Closing the request stream marks the body as complete before the reply is
                // requested.
                stream.Close();

                // TimeOutMilliSecond is counted in milliseconds, so 30000 lets GetResponse wait
                // thirty seconds. Running out raises a WebException whose Status is Timeout and
                // which carries no Response.
                req.Timeout = GlobalSetting.TimeOutMilliSecond;


                // 傳送並取得回應
                using (WebResponse resp = req.GetResponse())
                {
                    if (resp != null)
                    {
                        using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                        {
                            if (sr != null)
                            {
                                string result = sr.ReadToEnd();
                                // Invalid JSON throws a Json.NET exception here, and an empty body
                                // parses to null, so the next line throws NullReferenceException.
                                // Neither is a WebException, so both propagate to the caller.
                                globalData = JsonConvert.DeserializeObject<GlobalData>(result);
                                // Success comes from the body, not the HTTP status. An HTTP 200
                                // reply whose body holds errorCode 403 gives Success false,
                                // RetCode 403 and RetMsg equal to the body's message.
                                wResult.Success = (globalData.errorCode == (int)ERRORCODE.SUCCESS);
                                wResult.RetCode = globalData.errorCode;
                                wResult.RetMsg = globalData.message;
                                // RowData keeps the unparsed reply so callers can read fields
                                // beyond the two copied into the result.
                                wResult.RowData = result;
                            }
                        }
                    }
                }

            }

            catch (System.Net.WebException wex)
            {
                // GetResponse throws for 4xx and 5xx statuses, and that WebException carries the
                // server's reply. A 401 answer, for example, ends with RetCode 401 and RetMsg set
                // to the reply body text.
                if (wex.Response != null)
                {
                    // Disposing the error response releases its connection. The cast to
                    // HttpWebResponse holds for http and https addresses.
                    using (System.Net.WebResponse errorResponse = wex.Response)
                    {
                        System.Net.HttpWebResponse httpResponse = (System.Net.HttpWebResponse)errorResponse;
                        wResult.RetCode = (Int32)httpResponse.StatusCode;
                        using (Stream dataStream = errorResponse.GetResponseStream())
                        using (StreamReader reader = new StreamReader(dataStream))
                        {
                            // The whole error body becomes RetMsg as raw text, whatever format the
                            // server used for it.
                            string text = reader.ReadToEnd();
                            wResult.RetMsg = text;
                            wResult.RetCode = (Int32)((HttpWebResponse)wex.Response == null ?
                                            HttpStatusCode.NotImplemented : ((HttpWebResponse)wex.Response).StatusCode);
                            wResult.Success = false;
                        }
                    }
                }
                else
                {
                    // Without a Response the request failed before any HTTP reply arrived, for
                    // example through name resolution, a refused connection or a timeout.
                    if (wex != null)
                    {
                        // RetCode then holds the WebExceptionStatus number, not an HTTP code:
                        // Timeout gives 14, ConnectFailure 2 and NameResolutionFailure 1. Values
                        // below 100 therefore mark transport failures rather than server answers.
                        wResult.RetCode = (Int32)wex.Status;
                        wResult.RetMsg = wex.Message;
                    }
                    else
                    {
                        wResult.RetMsg = "Server Not Connection";
                    }
                    wResult.Success = false;

                }
            }


            // The result object is never null when the method returns; only the out parameter can
            // be.
            return wResult;
        }

        /// <summary>
        /// Posts a whole ShareAccountList as one JSON body, so the server answers once for the
        /// batch. The result holds a single errorCode for all targets, not one per entry. Errors
        /// are decoded by the same inline scheme as AddAccountShareTarget.
        /// </summary>
        public WebApiResult AddAccountShareTargets(string strToken, ShareAccountList shareSettingDatas, out GlobalData globalData)
        {
            globalData = null;


            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;
            try
            {

                // 建立要連線的 URL
                string strCreateURL = strURL + "/api/account/normal/setting/add_account_share_targets";

                // 建立 Request
                WebRequest req = WebRequest.Create(strCreateURL);
                req.ContentType = "application/json";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                req.Method = "POST";


                // 注意 Post 並非是把 Request 丟到 Request Header 裡面, 而是有另一個 Stream.
                // http://www.c-sharpcorner.com/UploadFile/rmcochran/how-to-http-post-in-C-Sharp/
                string postdata = JsonConvert.SerializeObject(shareSettingDatas);

                // convert string to byte 
                byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(postdata);

                // 取得 RequestStream 並寫入post data
                Stream stream = req.GetRequestStream();
                // Json.NET writes public members under their own names unless the types specify
                // otherwise, so renaming a member of ShareAccountList changes the field names the
                // server receives.
                stream.Write(byteArray, 0, byteArray.Length);
                stream.Close();

                req.Timeout = GlobalSetting.TimeOutMilliSecond;


                // 傳送並取得回應
                using (WebResponse resp = req.GetResponse())
                {
                    if (resp != null)
                    {
                        using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                        {
                            if (sr != null)
                            {
                                string result = sr.ReadToEnd();
                                globalData = JsonConvert.DeserializeObject<GlobalData>(result);
                                // A batch refusal shows up only through this one errorCode. No
                                // per-item outcome is extracted, though RowData still holds the
                                // full reply for callers that need it.
                                wResult.Success = (globalData.errorCode == (int)ERRORCODE.SUCCESS);
                                wResult.RetCode = globalData.errorCode;
                                wResult.RetMsg = globalData.message;
                                wResult.RowData = result;
                            }
                        }
                    }
                }

            }

            catch (System.Net.WebException wex)
            {
                // Same split as in the single-target version: a Response present means the server
                // sent an HTTP error status, and an absent one means a transport failure.
                if (wex.Response != null)
                {
                    using (System.Net.WebResponse errorResponse = wex.Response)
                    {
                        System.Net.HttpWebResponse httpResponse = (System.Net.HttpWebResponse)errorResponse;
                        wResult.RetCode = (Int32)httpResponse.StatusCode;
                        using (Stream dataStream = errorResponse.GetResponseStream())
                        using (StreamReader reader = new StreamReader(dataStream))
                        {
                            string text = reader.ReadToEnd();
                            wResult.RetMsg = text;
                            wResult.RetCode = (Int32)((HttpWebResponse)wex.Response == null ?
                                            HttpStatusCode.NotImplemented : ((HttpWebResponse)wex.Response).StatusCode);
                            wResult.Success = false;
                        }
                    }
                }
                else
                {
                    if (wex != null)
                    {
                        wResult.RetCode = (Int32)wex.Status;
                        wResult.RetMsg = wex.Message;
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
        /// Asks for the share targets of one item. The item goes out as the text shareItem=
        /// followed by the value unchanged, so abc gives shareItem=abc. The reply is parsed as
        /// GetShareSettingData, whose errorCode and message fill the result the same way GlobalData
        /// does elsewhere.
        /// </summary>
        public WebApiResult GetAccountShareTargets(string strToken, string strShareItem, out GetShareSettingData getShareSettingData)
        {
            getShareSettingData = null;


            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;
            try
            {

                // 建立要連線的 URL
                string strCreateURL = strURL + "/api/account/normal/setting/get_account_share_targets";

                // 建立 Request
                WebRequest req = WebRequest.Create(strCreateURL);
                req.ContentType = "application/json";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                req.Method = "POST";


                // 注意 Post 並非是把 Request 丟到 Request Header 裡面, 而是有另一個 Stream.
                // http://www.c-sharpcorner.com/UploadFile/rmcochran/how-to-http-post-in-C-Sharp/
                string postdata = "shareItem=" + strShareItem;

                // convert string to byte 
                byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(postdata);

                // 取得 RequestStream 並寫入post data
                Stream stream = req.GetRequestStream();
                // A null strShareItem concatenates as empty, so the body is just shareItem= and
                // the server decides what that means.
                stream.Write(byteArray, 0, byteArray.Length);
                stream.Close();

                req.Timeout = GlobalSetting.TimeOutMilliSecond;


                // 傳送並取得回應
                using (WebResponse resp = req.GetResponse())
                {
                    if (resp != null)
                    {
                        using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                        {
                            if (sr != null)
                            {
                                string result = sr.ReadToEnd();                                
                                // The target list stays inside getShareSettingData; only errorCode
                                // and message are copied into the result.
                                getShareSettingData = JsonConvert.DeserializeObject<GetShareSettingData>(result);
                                wResult.Success = (getShareSettingData.errorCode == (int)ERRORCODE.SUCCESS);
                                wResult.RetCode = getShareSettingData.errorCode;
                                wResult.RetMsg = getShareSettingData.message;
                                wResult.RowData = result;
                            }
                        }
                    }
                }

            }
            catch (System.Net.WebException wex)
            {
                // Inline decoding identical to AddAccountShareTarget: HTTP status and body text
                // when the server replied, WebExceptionStatus number and exception message
                // otherwise.
                if (wex.Response != null)
                {
                    using (System.Net.WebResponse errorResponse = wex.Response)
                    {
                        System.Net.HttpWebResponse httpResponse = (System.Net.HttpWebResponse)errorResponse;
                        wResult.RetCode = (Int32)httpResponse.StatusCode;
                        using (Stream dataStream = errorResponse.GetResponseStream())
                        using (StreamReader reader = new StreamReader(dataStream))
                        {
                            string text = reader.ReadToEnd();
                            wResult.RetMsg = text;
                            wResult.RetCode = (Int32)((HttpWebResponse)wex.Response == null ?
                                            HttpStatusCode.NotImplemented : ((HttpWebResponse)wex.Response).StatusCode);
                            wResult.Success = false;
                        }
                    }
                }
                else
                {
                    if (wex != null)
                    {
                        wResult.RetCode = (Int32)wex.Status;
                        wResult.RetMsg = wex.Message;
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
        /// Reads the stored surname-order setting for Asian names. No body is written, so the POST
        /// carries only headers. The setting itself is not extracted here and must be read from
        /// globalData or RowData.
        /// </summary>
        public WebApiResult GetAsignSurnameOrderSetting(string strToken, out GlobalData globalData)
        {
            globalData = null;


            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;
            try
            {

                // 建立要連線的 URL
                string strCreateURL = strURL + "/api/account/normal/setting/get_asian_surname_order_setting";

                // 建立 Request
                WebRequest req = WebRequest.Create(strCreateURL);
                req.ContentType = "application/x-www-form-urlencoded";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                req.Method = "POST";
                // With no request stream, every setting including the timeout is in place before
                // the single GetResponse call, which both sends the POST and waits for the reply.
                req.Timeout = GlobalSetting.TimeOutMilliSecond;


                // 傳送並取得回應
                using (WebResponse resp = req.GetResponse())
                {
                    if (resp != null)
                    {
                        using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                        {
                            if (sr != null)
                            {
                                string result = sr.ReadToEnd();
                                globalData = JsonConvert.DeserializeObject<GlobalData>(result);
                                // A refusal reported in the body still leaves globalData filled,
                                // with Success false and RetCode holding the body's code.
                                wResult.Success = (globalData.errorCode == (int)ERRORCODE.SUCCESS);
                                wResult.RetCode = globalData.errorCode;
                                wResult.RetMsg = globalData.message;
                                wResult.RowData = result;
                            }
                        }
                    }
                }

            }

            catch (System.Net.WebException wex)
            {
                // Same inline split between HTTP error replies and transport failures as in
                // AddAccountShareTarget.
                if (wex.Response != null)
                {
                    using (System.Net.WebResponse errorResponse = wex.Response)
                    {
                        System.Net.HttpWebResponse httpResponse = (System.Net.HttpWebResponse)errorResponse;
                        wResult.RetCode = (Int32)httpResponse.StatusCode;
                        using (Stream dataStream = errorResponse.GetResponseStream())
                        using (StreamReader reader = new StreamReader(dataStream))
                        {
                            string text = reader.ReadToEnd();
                            wResult.RetMsg = text;
                            wResult.RetCode = (Int32)((HttpWebResponse)wex.Response == null ?
                                            HttpStatusCode.NotImplemented : ((HttpWebResponse)wex.Response).StatusCode);
                            wResult.Success = false;
                        }
                    }
                }
                else
                {
                    if (wex != null)
                    {
                        wResult.RetCode = (Int32)wex.Status;
                        wResult.RetMsg = wex.Message;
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
        /// Reads the automatic-sharing setting with a header-only POST; the declared JSON content
        /// type has no body behind it. The value stays in globalData and RowData for the caller to
        /// interpret.
        /// </summary>
        public WebApiResult GetAutoShareSetting(string strToken, out GlobalData globalData)
        {
            globalData = null;


            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;
            try
            {

                // 建立要連線的 URL
                string strCreateURL = strURL + "/api/account/normal/setting/get_auto_share_setting";

                // 建立 Request
                WebRequest req = WebRequest.Create(strCreateURL);
                req.ContentType = "application/json";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                req.Method = "POST";
                req.Timeout = GlobalSetting.TimeOutMilliSecond;


                // 傳送並取得回應
                using (WebResponse resp = req.GetResponse())
                {
                    if (resp != null)
                    {
                        using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                        {
                            if (sr != null)
                            {
                                string result = sr.ReadToEnd();
                                globalData = JsonConvert.DeserializeObject<GlobalData>(result);
                                wResult.Success = (globalData.errorCode == (int)ERRORCODE.SUCCESS);
                                wResult.RetCode = globalData.errorCode;
                                wResult.RetMsg = globalData.message;
                                wResult.RowData = result;
                            }
                        }
                    }
                }

            }
            catch (System.Net.WebException wex)
            {
                // RetCode ends up as an HTTP status when the server replied and as a
                // WebExceptionStatus number otherwise, for example 14 on timeout.
                if (wex.Response != null)
                {
                    using (System.Net.WebResponse errorResponse = wex.Response)
                    {
                        System.Net.HttpWebResponse httpResponse = (System.Net.HttpWebResponse)errorResponse;
                        wResult.RetCode = (Int32)httpResponse.StatusCode;
                        using (Stream dataStream = errorResponse.GetResponseStream())
                        using (StreamReader reader = new StreamReader(dataStream))
                        {
                            string text = reader.ReadToEnd();
                            wResult.RetMsg = text;
                            wResult.RetCode = (Int32)((HttpWebResponse)wex.Response == null ?
                                            HttpStatusCode.NotImplemented : ((HttpWebResponse)wex.Response).StatusCode);
                            wResult.Success = false;
                        }
                    }
                }
                else
                {
                    if (wex != null)
                    {
                        wResult.RetCode = (Int32)wex.Status;
                        wResult.RetMsg = wex.Message;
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
        /// Reads the chosen map engine with a header-only POST. From here on most methods hand a
        /// WebException to ExceptionResponse.ReturnException instead of decoding it inline.
        /// </summary>
        public WebApiResult GetMapEngineSetting(string strToken, out GlobalData globalData)
        {
            globalData = null;

            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;
            try
            {
                // 建立要連線的 URL
                string strCreateURL = strURL + "/api/account/normal/setting/get_map_engine_setting";

                // 建立 Request
                WebRequest req = WebRequest.Create(strCreateURL);
                req.ContentType = "application/json";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                req.Method = "POST";
                req.Timeout = GlobalSetting.TimeOutMilliSecond;


                // 傳送並取得回應
                using (WebResponse resp = req.GetResponse())
                {
                    if (resp != null)
                    {
                        using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                        {
                            if (sr != null)
                            {
                                string result = sr.ReadToEnd();
                                globalData = JsonConvert.DeserializeObject<GlobalData>(result);
                                wResult.Success = (globalData.errorCode == (int)ERRORCODE.SUCCESS);
                                wResult.RetCode = globalData.errorCode;
                                wResult.RetMsg = globalData.message;
                                wResult.RowData = result;
                            }
                        }
                    }
                }

            }
            catch (System.Net.WebException wex)
            {
                // The helper receives the result built so far, and its return value replaces
                // wResult. How failed calls are reported for this and the later methods is
                // therefore decided in ExceptionResponse, not in this class.
                wResult = ExceptionResponse.ReturnException(wex, wResult);
            }


            return wResult;
        }

        /// <summary>
        /// Fetches all user settings in one reply, parsed as GetAllUserSettingsData. The out value
        /// is null after a WebException and otherwise holds the parsed reply, whatever its
        /// errorCode.
        /// </summary>
        public WebApiResult GetAllUserSettings(string strToken, out GetAllUserSettingsData getAllUserSettingsData)
        {
            getAllUserSettingsData = null;

            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;
            try
            {
                // 建立要連線的 URL
                string strCreateURL = strURL + "/api/account/normal/setting/get_all_user_settings";

                // 建立 Request
                WebRequest req = WebRequest.Create(strCreateURL);
                req.ContentType = "application/json";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                req.Method = "POST";
                req.Timeout = GlobalSetting.TimeOutMilliSecond;


                // 傳送並取得回應
                using (WebResponse resp = req.GetResponse())
                {
                    if (resp != null)
                    {
                        using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                        {
                            if (sr != null)
                            {
                                string result = sr.ReadToEnd();
                                // A reply whose JSON does not fit GetAllUserSettingsData throws
                                // here, outside the WebException handler.
                                getAllUserSettingsData = JsonConvert.DeserializeObject<GetAllUserSettingsData>(result);
                                wResult.Success = (getAllUserSettingsData.errorCode == (int)ERRORCODE.SUCCESS);
                                wResult.RetCode = getAllUserSettingsData.errorCode;
                                wResult.RetMsg = getAllUserSettingsData.message;
                                wResult.RowData = result;
                            }
                        }
                    }
                }

            }
            catch (System.Net.WebException wex)
            {
                wResult = ExceptionResponse.ReturnException(wex, wResult);
            }


            return wResult;
        }

        /// <summary>
        /// Lists the map engines the server supports, parsed as MapEnginesData. Like the other
        /// getters, it sends no body and only the token identifies the account.
        /// </summary>
        public WebApiResult GetSupportMapEngines(string strToken, out MapEnginesData mapEnginesData)
        {
            mapEnginesData = null;

            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;
            try
            {
                // 建立要連線的 URL
                string strCreateURL = strURL + "/api/account/normal/setting/get_support_map_engines";

                // 建立 Request
                WebRequest req = WebRequest.Create(strCreateURL);
                req.ContentType = "application/json";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                req.Method = "POST";
                req.Timeout = GlobalSetting.TimeOutMilliSecond;


                // 傳送並取得回應
                using (WebResponse resp = req.GetResponse())
                {
                    if (resp != null)
                    {
                        using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                        {
                            if (sr != null)
                            {
                                string result = sr.ReadToEnd();
                                mapEnginesData = JsonConvert.DeserializeObject<MapEnginesData>(result);
                                wResult.Success = (mapEnginesData.errorCode == (int)ERRORCODE.SUCCESS);
                                wResult.RetCode = mapEnginesData.errorCode;
                                wResult.RetMsg = mapEnginesData.message;
                                wResult.RowData = result;

                            }
                        }
                    }
                }

            }
            catch (System.Net.WebException wex)
            {
                wResult = ExceptionResponse.ReturnException(wex, wResult);
            }


            return wResult;
        }

        /// <summary>
        /// Counterpart of the Asian surname-order getter for Western names. It uses the same
        /// header-only form POST, but passes a WebException to ExceptionResponse instead of the
        /// inline handler.
        /// </summary>
        public WebApiResult GetWesternSurnameOrderSetting(string strToken, out GlobalData globalData)
        {
            globalData = null;

            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;
            try
            {
                // 建立要連線的 URL
                string strCreateURL = strURL + "/api/account/normal/setting/get_western_surname_order_setting";

                // 建立 Request
                WebRequest req = WebRequest.Create(strCreateURL);
                req.ContentType = "application/x-www-form-urlencoded";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                req.Method = "POST";
                req.Timeout = GlobalSetting.TimeOutMilliSecond;


                // 傳送並取得回應
                using (WebResponse resp = req.GetResponse())
                {
                    if (resp != null)
                    {
                        using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                        {
                            if (sr != null)
                            {
                                string result = sr.ReadToEnd();
                                globalData = JsonConvert.DeserializeObject<GlobalData>(result);
                                wResult.Success = (globalData.errorCode == (int)ERRORCODE.SUCCESS);
                                wResult.RetCode = globalData.errorCode;
                                wResult.RetMsg = globalData.message;
                                wResult.RowData = result;
                            }
                        }
                    }
                }

            }
            catch (System.Net.WebException wex)
            {
                wResult = ExceptionResponse.ReturnException(wex, wResult);
            }


            return wResult;
        }

        /// <summary>
        /// Removes a share target. It takes the same ShareSettingData type and serializes it the
        /// same way as AddAccountShareTarget; only the endpoint path and the route for WebException
        /// differ.
        /// </summary>
        public WebApiResult RemoveAccountShareTarget(string strToken, ShareSettingData shareSettingData, out GlobalData globalData)
        {
            globalData = null;

            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;
            try
            {

                // 建立要連線的 URL
                string strCreateURL = strURL + "/api/account/normal/setting/remove_account_share_target";

                // 建立 Request
                WebRequest req = WebRequest.Create(strCreateURL);
                req.ContentType = "application/json";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                req.Method = "POST";


                // 注意 Post 並非是把 Request 丟到 Request Header 裡面, 而是有另一個 Stream.
                // http://www.c-sharpcorner.com/UploadFile/rmcochran/how-to-http-post-in-C-Sharp/
                string postdata = JsonConvert.SerializeObject(shareSettingData);

                // convert string to byte 
                byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(postdata);

                // 取得 RequestStream 並寫入post data
                Stream stream = req.GetRequestStream();
                stream.Write(byteArray, 0, byteArray.Length);
                stream.Close();

                req.Timeout = GlobalSetting.TimeOutMilliSecond;


                // 傳送並取得回應
                using (WebResponse resp = req.GetResponse())
                {
                    if (resp != null)
                    {
                        using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                        {
                            if (sr != null)
                            {
                                string result = sr.ReadToEnd();
                                globalData = JsonConvert.DeserializeObject<GlobalData>(result);
                                // As with adding, a rejected removal is reported only through the
                                // body's errorCode, and globalData is still returned.
                                wResult.Success = (globalData.errorCode == (int)ERRORCODE.SUCCESS);
                                wResult.RetCode = globalData.errorCode;
                                wResult.RetMsg = globalData.message;
                                wResult.RowData = result;
                            }
                        }
                    }
                }

            }
            catch (System.Net.WebException wex)
            {
                wResult = ExceptionResponse.ReturnException(wex, wResult);
            }


            return wResult;
        }

        /// <summary>
        /// Stores three CRM export choices in one form-encoded POST. string.Format calls ToString
        /// on each enum, so member names, not numbers, go on the wire: members named A, B and C
        /// give supportCRM=A&amp;CRMExportMode=B&amp;CRMCompanyAssignmentOption=C. A value with no
        /// named member formats as its number, so (SURPORTCRM)99 gives supportCRM=99.
        /// </summary>
        public WebApiResult SetCRMExportMode(string strToken, SURPORTCRM supportCRM, GetCRMsettingsVo.CRMExportMode crmExportMode, GetCRMsettingsVo.CompanyAssignOption companyOption, out GlobalData globalData)
        {
            globalData = null;

            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;
            try
            {

                // 建立要連線的 URL
                string strCreateURL = strURL + WebApiUrl.normal_user_settings.SetCRMExportMode;

                // 建立 Request
                WebRequest req = WebRequest.Create(strCreateURL);
                req.ContentType = "application/x-www-form-urlencoded";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                req.Method = "POST";
                // Unlike the JSON-body methods, this one sets the timeout before the request
                // stream is opened.
                req.Timeout = GlobalSetting.TimeOutMilliSecond;

                // 注意 Post 並非是把 Request 丟到 Request Header 裡面, 而是有另一個 Stream.
                // http://www.c-sharpcorner.com/UploadFile/rmcochran/how-to-http-post-in-C-Sharp/
                string postdata = string.Format("supportCRM={0}&CRMExportMode={1}&CRMCompanyAssignmentOption={2}", supportCRM, crmExportMode, companyOption);

                // convert string to byte 
                byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(postdata);

                // 取得 RequestStream 並寫入post data
                Stream stream = req.GetRequestStream();
                stream.Write(byteArray, 0, byteArray.Length);
                stream.Close();
                stream.Dispose();

                // 傳送並取得回應
                using (WebResponse resp = req.GetResponse())
                {
                    // GetResponse either returns a response or throws, so the reply is read
                    // without the null checks the other methods keep.
                    using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                    {
                        string result = sr.ReadToEnd();
                        globalData = JsonConvert.DeserializeObject<GlobalData>(result);
                        // Success still follows the body's errorCode, so an HTTP 200 reply can
                        // report failure.
                        wResult.Success = globalData.errorCode == (int)ERRORCODE.SUCCESS;
                        wResult.RetCode = globalData.errorCode;
                        wResult.RetMsg = globalData.message;
                        wResult.RowData = result;
                    }
                }
            }
            catch (System.Net.WebException wex)
            {
                wResult = ExceptionResponse.ReturnException(wex, wResult);
            }

            return wResult;
        }

        /// <summary>
        /// Posts a CRMSettingsDto serialized as JSON and returns the server's verdict in
        /// globalData. The body's field names follow the DTO's member names as Json.NET writes
        /// them.
        /// </summary>
        public WebApiResult SetCRMSettings(string strToken, CRMSettingsDto aCRMSettingsDto, out GlobalData globalData)
        {
            globalData = null;

            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;
            try
            {

                // 建立要連線的 URL
                string strCreateURL = strURL + WebApiUrl.normal_user_settings.SetCRMSettings;

                // 建立 Request
                WebRequest req = WebRequest.Create(strCreateURL);
                req.ContentType = "application/json";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                req.Method = "POST";


                // 注意 Post 並非是把 Request 丟到 Request Header 裡面, 而是有另一個 Stream.
                // http://www.c-sharpcorner.com/UploadFile/rmcochran/how-to-http-post-in-C-Sharp/
                string postdata = JsonConvert.SerializeObject(aCRMSettingsDto);

                // convert string to byte 
                byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(postdata);

                // 取得 RequestStream 並寫入post data
                Stream stream = req.GetRequestStream();
                stream.Write(byteArray, 0, byteArray.Length);
                stream.Close();
                req.Timeout = GlobalSetting.TimeOutMilliSecond;


                // 傳送並取得回應
                using (WebResponse resp = req.GetResponse())
                {
                    if (resp != null)
                    {
                        using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                        {
                            if (sr != null)
                            {
                                string result = sr.ReadToEnd();
                                globalData = JsonConvert.DeserializeObject<GlobalData>(result);
                                wResult.Success = (globalData.errorCode == (int)ERRORCODE.SUCCESS);
                                wResult.RetCode = globalData.errorCode;
                                wResult.RetMsg = globalData.message;
                                wResult.RowData = result;
                            }
                        }
                    }
                }

            }
            catch (System.Net.WebException wex)
            {
                wResult = ExceptionResponse.ReturnException(wex, wResult);
            }


            return wResult;
        }

        /// <summary>
        /// Sends supportCRM= followed by the enum's member name as a form body to the LogoutCRM
        /// endpoint; a member named A sends supportCRM=A.
        /// </summary>
        public WebApiResult LogoutCRM(string strToken, SURPORTCRM supportCRM, out GlobalData globalData)
        {
            globalData = null;

            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;
            try
            {

                // 建立要連線的 URL
                string strCreateURL = strURL + WebApiUrl.normal_user_settings.LogoutCRM;

                // 建立 Request
                WebRequest req = WebRequest.Create(strCreateURL);
                req.ContentType = "application/x-www-form-urlencoded";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                req.Method = "POST";


                // 注意 Post 並非是把 Request 丟到 Request Header 裡面, 而是有另一個 Stream.
                // http://www.c-sharpcorner.com/UploadFile/rmcochran/how-to-http-post-in-C-Sharp/
                string postdata = string.Format("supportCRM={0}",supportCRM.ToString());

                // convert string to byte 
                byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(postdata);

                // 取得 RequestStream 並寫入post data
                Stream stream = req.GetRequestStream();
                stream.Write(byteArray, 0, byteArray.Length);
                stream.Close();
                req.Timeout = GlobalSetting.TimeOutMilliSecond;


                // 傳送並取得回應
                using (WebResponse resp = req.GetResponse())
                {
                    if (resp != null)
                    {
                        using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                        {
                            if (sr != null)
                            {
                                string result = sr.ReadToEnd();
                                globalData = JsonConvert.DeserializeObject<GlobalData>(result);
                                wResult.Success = (globalData.errorCode == (int)ERRORCODE.SUCCESS);
                                wResult.RetCode = globalData.errorCode;
                                wResult.RetMsg = globalData.message;
                                wResult.RowData = result;
                            }
                        }
                    }
                }

            }
            catch (System.Net.WebException wex)
            {
                wResult = ExceptionResponse.ReturnException(wex, wResult);
            }


            return wResult;
        }

        /// <summary>
        /// Posts a ShareAccountList as JSON like AddAccountShareTargets, but to the path in
        /// WebApiUrl.normal_user_settings.UpdateAccountShareList. How the list is applied is left
        /// to the server.
        /// </summary>
        public WebApiResult UpdateAccountShareList(string strToken, ShareAccountList shareAccountList, out GlobalData globalData)
        {
            globalData = null;

            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;
            try
            {

                // 建立要連線的 URL
                string strCreateURL = strURL + WebApiUrl.normal_user_settings.UpdateAccountShareList;

                // 建立 Request
                WebRequest req = WebRequest.Create(strCreateURL);
                req.ContentType = "application/json";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                req.Method = "POST";


                // 注意 Post 並非是把 Request 丟到 Request Header 裡面, 而是有另一個 Stream.
                // http://www.c-sharpcorner.com/UploadFile/rmcochran/how-to-http-post-in-C-Sharp/
                string postdata = JsonConvert.SerializeObject(shareAccountList);

                // convert string to byte 
                byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(postdata);

                // 取得 RequestStream 並寫入post data
                Stream stream = req.GetRequestStream();
                stream.Write(byteArray, 0, byteArray.Length);
                stream.Close();
                req.Timeout = GlobalSetting.TimeOutMilliSecond;


                // 傳送並取得回應
                using (WebResponse resp = req.GetResponse())
                {
                    if (resp != null)
                    {
                        using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                        {
                            if (sr != null)
                            {
                                string result = sr.ReadToEnd();
                                globalData = JsonConvert.DeserializeObject<GlobalData>(result);
                                wResult.Success = (globalData.errorCode == (int)ERRORCODE.SUCCESS);
                                wResult.RetCode = globalData.errorCode;
                                wResult.RetMsg = globalData.message;
                                wResult.RowData = result;
                            }
                        }
                    }
                }

            }
            catch (System.Net.WebException wex)
            {
                wResult = ExceptionResponse.ReturnException(wex, wResult);
            }


            return wResult;
        }

        /// <summary>
        /// Stores the sort order as the form body sortingOrder= followed by the SORTINGORDER member
        /// name; a member named A sends sortingOrder=A.
        /// </summary>
        public WebApiResult SetSortingOrderSetting(string strToken, SORTINGORDER sortingOrder, out GlobalData globalData)
        {
            globalData = null;

            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;
            try
            {

                // 建立要連線的 URL
                string strCreateURL = strURL + WebApiUrl.normal_user_settings.SetSortingOrderSetting;

                // 建立 Request
                WebRequest req = WebRequest.Create(strCreateURL);
                req.ContentType = "application/x-www-form-urlencoded";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                req.Method = "POST";


                // 注意 Post 並非是把 Request 丟到 Request Header 裡面, 而是有另一個 Stream.
                // http://www.c-sharpcorner.com/UploadFile/rmcochran/how-to-http-post-in-C-Sharp/
                string postdata = string.Format("sortingOrder={0}", sortingOrder.ToString());

                // convert string to byte 
                byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(postdata);

                // 取得 RequestStream 並寫入post data
                Stream stream = req.GetRequestStream();
                stream.Write(byteArray, 0, byteArray.Length);
                stream.Close();
                req.Timeout = GlobalSetting.TimeOutMilliSecond;


                // 傳送並取得回應
                using (WebResponse resp = req.GetResponse())
                {
                    if (resp != null)
                    {
                        using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                        {
                            if (sr != null)
                            {
                                string result = sr.ReadToEnd();
                                globalData = JsonConvert.DeserializeObject<GlobalData>(result);
                                wResult.Success = (globalData.errorCode == (int)ERRORCODE.SUCCESS);
                                wResult.RetCode = globalData.errorCode;
                                wResult.RetMsg = globalData.message;
                                wResult.RowData = result;
                            }
                        }
                    }
                }

            }
            catch (System.Net.WebException wex)
            {
                wResult = ExceptionResponse.ReturnException(wex, wResult);
            }


            return wResult;
        }


        /// <summary>
        /// Posts an UpdateCRMTokenVo as JSON. It differs from the neighbouring setters in the
        /// message it reports, because a non-empty exceptionMessage in the reply replaces the plain
        /// message.
        /// </summary>
        public WebApiResult UpdateCRMToken(string strToken, UpdateCRMTokenVo updateCRMTokenVo, out GlobalData globalData)
        {
            globalData = null;

            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;
            try
            {

                // 建立要連線的 URL
                string strCreateURL = strURL + WebApiUrl.normal_user_settings.UpdateCRMToken;

                // 建立 Request
                WebRequest req = WebRequest.Create(strCreateURL);
                req.ContentType = "application/json";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                req.Method = "POST";
                
                // 注意 Post 並非是把 Request 丟到 Request Header 裡面, 而是有另一個 Stream.
                // http://www.c-sharpcorner.com/UploadFile/rmcochran/how-to-http-post-in-C-Sharp/
                string postdata = JsonConvert.SerializeObject(updateCRMTokenVo);

                // convert string to byte 
                byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(postdata);

                // 取得 RequestStream 並寫入post data
                Stream stream = req.GetRequestStream();
                stream.Write(byteArray, 0, byteArray.Length);
                stream.Close();
                req.Timeout = GlobalSetting.TimeOutMilliSecond;


                // 傳送並取得回應
                using (WebResponse resp = req.GetResponse())
                {
                    if (resp != null)
                    {
                        using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                        {
                            if (sr != null)
                            {
                                string result = sr.ReadToEnd();
                                globalData = JsonConvert.DeserializeObject<GlobalData>(result);
                                wResult.Success = (globalData.errorCode == (int)ERRORCODE.SUCCESS);
                                wResult.RetCode = globalData.errorCode;
                                wResult.RetMsg = globalData.message;
                                wResult.RowData = result;
                                // If the reply has message failed and exceptionMessage token
                                // expired, RetMsg ends as token expired. Success and RetCode still
                                // come from errorCode only.
                                if(!string.IsNullOrEmpty(globalData.exceptionMessage))
                                    wResult.RetMsg = globalData.exceptionMessage;
                            }
                        }
                    }
                }

            }
            catch (System.Net.WebException wex)
            {
                wResult = ExceptionResponse.ReturnException(wex, wResult);
            }
            

            return wResult;
        }

        /// <summary>
        /// Stores the Asian surname order as the form body nameOrder= followed by strNameOrder
        /// unchanged. A null value concatenates as empty and sends nameOrder= alone.
        /// </summary>
        public WebApiResult SetAsianSurnameOrderSetting(string strToken, string strNameOrder, out GlobalData globalData)
        {
            globalData = null;

            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;
            try
            {

                // 建立要連線的 URL
                string strCreateURL = strURL + "/api/account/normal/setting/set_asian_surname_order_setting";

                // 建立 Request
                WebRequest req = WebRequest.Create(strCreateURL);
                req.ContentType = "application/x-www-form-urlencoded";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                req.Method = "POST";


                // 注意 Post 並非是把 Request 丟到 Request Header 裡面, 而是有另一個 Stream.
                // http://www.c-sharpcorner.com/UploadFile/rmcochran/how-to-http-post-in-C-Sharp/
                string postdata = "nameOrder=" + strNameOrder;

                // convert string to byte 
                byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(postdata);

                // 取得 RequestStream 並寫入post data
                Stream stream = req.GetRequestStream();
                stream.Write(byteArray, 0, byteArray.Length);
                stream.Close();
                req.Timeout = GlobalSetting.TimeOutMilliSecond;


                // 傳送並取得回應
                using (WebResponse resp = req.GetResponse())
                {
                    if (resp != null)
                    {
                        using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                        {
                            if (sr != null)
                            {
                                string result = sr.ReadToEnd();
                                globalData = JsonConvert.DeserializeObject<GlobalData>(result);
                                // The server's acceptance or refusal of the given order arrives
                                // only as errorCode; nothing on the client side checks the value.
                                wResult.Success = (globalData.errorCode == (int)ERRORCODE.SUCCESS);
                                wResult.RetCode = globalData.errorCode;
                                wResult.RetMsg = globalData.message;
                                wResult.RowData = result;
                            }
                        }
                    }
                }

            }
            catch (System.Net.WebException wex)
            {
                wResult = ExceptionResponse.ReturnException(wex, wResult);
            }


            return wResult;
        }


        /// <summary>
        /// Posts enable= followed by strEnable as given, so true gives enable=true. Nothing here
        /// checks that the text is one the server accepts.
        /// </summary>
        public WebApiResult SetAutoShareSetting(string strToken, string strEnable, out GlobalData globalData)
        {
            globalData = null;

            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;
            try
            {

                // 建立要連線的 URL
                string strCreateURL = strURL + "/api/account/normal/setting/set_auto_share_setting";

                // 建立 Request
                WebRequest req = WebRequest.Create(strCreateURL);
                req.ContentType = "application/x-www-form-urlencoded";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                req.Method = "POST";


                // 注意 Post 並非是把 Request 丟到 Request Header 裡面, 而是有另一個 Stream.
                // http://www.c-sharpcorner.com/UploadFile/rmcochran/how-to-http-post-in-C-Sharp/
                string postdata = "enable=" + strEnable;

                // convert string to byte 
                byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(postdata);

                // 取得 RequestStream 並寫入post data
                Stream stream = req.GetRequestStream();
                stream.Write(byteArray, 0, byteArray.Length);
                stream.Close();
                req.Timeout = GlobalSetting.TimeOutMilliSecond;


                // 傳送並取得回應
                using (WebResponse resp = req.GetResponse())
                {
                    if (resp != null)
                    {
                        using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                        {
                            if (sr != null)
                            {
                                string result = sr.ReadToEnd();
                                globalData = JsonConvert.DeserializeObject<GlobalData>(result);
                                wResult.Success = (globalData.errorCode == (int)ERRORCODE.SUCCESS);
                                wResult.RetCode = globalData.errorCode;
                                wResult.RetMsg = globalData.message;
                                wResult.RowData = result;

                            }
                        }
                    }
                }

            }
            catch (System.Net.WebException wex)
            {
                wResult = ExceptionResponse.ReturnException(wex, wResult);
            }


            return wResult;
        }

        /// <summary>
        /// Passes the engine in the query string instead of a body: path plus ?mapEngine= plus
        /// strMapEngine, so X gives ?mapEngine=X at the end of the URL. No request stream is
        /// opened, so the POST carries headers only.
        /// </summary>
        public WebApiResult SetMapEngineSetting(string strToken, string strMapEngine, out GlobalData globalData)
        {
            globalData = null;

            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;
            try
            {
                // 建立要連線的 URL
                string strCreateURL = strURL + "/api/account/normal/setting/set_map_engine_setting?mapEngine=" + strMapEngine;

                // 建立 Request
                WebRequest req = WebRequest.Create(strCreateURL);
                req.ContentType = "application/x-www-form-urlencoded";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                req.Method = "POST";
                req.Timeout = GlobalSetting.TimeOutMilliSecond;


                // 傳送並取得回應
                using (WebResponse resp = req.GetResponse())
                {
                    if (resp != null)
                    {
                        using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                        {
                            if (sr != null)
                            {
                                string result = sr.ReadToEnd();
                                globalData = JsonConvert.DeserializeObject<GlobalData>(result);
                                wResult.Success = (globalData.errorCode == (int)ERRORCODE.SUCCESS);
                                wResult.RetCode = globalData.errorCode;
                                wResult.RetMsg = globalData.message;
                                wResult.RowData = result;
                            }
                        }
                    }
                }

            }
            catch (System.Net.WebException wex)
            {
                wResult = ExceptionResponse.ReturnException(wex, wResult);
            }


            return wResult;
        }

        /// <summary>
        /// Fetches the custom fields of one category by posting customFieldCategory= followed by
        /// the CUSTOMFIELDCATEGORY member name. Unlike its neighbours, it sets no Accept-Language
        /// header, and it parses the reply as CustomFields.
        /// </summary>
        public WebApiResult GetAllCustomFieldsbyCategory(string strToken, CUSTOMFIELDCATEGORY customFieldCategory, out CustomFields customFields)
        {
            customFields = null;

            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;
            try
            {
                // 建立要連線的 URL
                string strCreateURL = strURL + WebApiUrl.normal_user_settings.GetallCustomFieldsbyCategory;

                // 建立 Request
                WebRequest req = WebRequest.Create(strCreateURL);
                req.ContentType = "application/x-www-form-urlencoded";
                req.Headers.Add("X-Auth-Token:" + strToken);
                req.Method = "POST";
                
                // 注意 Post 並非是把 Request 丟到 Request Header 裡面, 而是有另一個 Stream.
                // http://www.c-sharpcorner.com/UploadFile/rmcochran/how-to-http-post-in-C-Sharp/
                string postdata = string.Format("customFieldCategory={0}",customFieldCategory.ToString());

                // convert string to byte 
                byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(postdata);

                // 取得 RequestStream 並寫入post data
                Stream stream = req.GetRequestStream();
                stream.Write(byteArray, 0, byteArray.Length);
                stream.Close();
                req.Timeout = GlobalSetting.TimeOutMilliSecond;


                // 傳送並取得回應
                using (WebResponse resp = req.GetResponse())
                {
                    if (resp != null)
                    {
                        using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                        {
                            if (sr != null)
                            {
                                string result = sr.ReadToEnd();
                                customFields = JsonConvert.DeserializeObject<CustomFields>(result);
                                // The field list stays inside customFields; only errorCode and
                                // message are lifted into the result.
                                wResult.Success = (customFields.errorCode == (int)ERRORCODE.SUCCESS);
                                wResult.RetCode = customFields.errorCode;
                                wResult.RetMsg = customFields.message;
                                wResult.RowData = result;

                            }
                        }
                    }
                }
            }
            catch (System.Net.WebException wex)
            {
                wResult = ExceptionResponse.ReturnException(wex, wResult);
            }

            return wResult;
        }

        /// <summary>
        /// Western counterpart of SetAsianSurnameOrderSetting with the same nameOrder= body. The
        /// URL is joined before the try, which is only string concatenation and cannot raise a
        /// WebException.
        /// </summary>
        public WebApiResult SetWesternSurnameOrderSetting(string strToken,string strNameOrder, out GlobalData globalData)
        {
            globalData = null;


            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;

            // 建立要連線的 URL
            string strCreateURL = strURL + "/api/account/normal/setting/set_western_surname_order_setting";

            try
            {
                // 建立 Request
                WebRequest req = WebRequest.Create(strCreateURL);
                req.ContentType = "application/x-www-form-urlencoded";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                req.Method = "POST";


                // 注意 Post 並非是把 Request 丟到 Request Header 裡面, 而是有另一個 Stream.
                // http://www.c-sharpcorner.com/UploadFile/rmcochran/how-to-http-post-in-C-Sharp/
                string postdata = "nameOrder=" + strNameOrder;

                // convert string to byte 
                byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(postdata);

                // 取得 RequestStream 並寫入post data
                Stream stream = req.GetRequestStream();
                stream.Write(byteArray, 0, byteArray.Length);
                stream.Close();
                req.Timeout = GlobalSetting.TimeOutMilliSecond;


                // 傳送並取得回應
                using (WebResponse resp = req.GetResponse())
                {
                    if (resp != null)
                    {
                        using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                        {
                            if (sr != null)
                            {
                                string result = sr.ReadToEnd();
                                globalData = JsonConvert.DeserializeObject<GlobalData>(result);
                                wResult.Success = (globalData.errorCode == (int)ERRORCODE.SUCCESS);
                                wResult.RetCode = globalData.errorCode;
                                wResult.RetMsg = globalData.message;
                                wResult.RowData = result;
                            }
                        }
                    }
                }

            }
            catch (System.Net.WebException wex)
            {
                wResult = ExceptionResponse.ReturnException(wex, wResult);
            }


            return wResult;
        }

        /// <summary>
        /// Reads the identification-result setting with a header-only form POST to the path in
        /// WebApiUrl.normal_user_settings.
        /// </summary>
        public WebApiResult Getidentificationresultsetting(string strToken, out GlobalData globalData)
        {
            globalData = null;

            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;
            try
            {
                // 建立要連線的 URL
                string strCreateURL = strURL + WebApiUrl.normal_user_settings.Getidentificationresultsetting;

                // 建立 Request
                WebRequest req = WebRequest.Create(strCreateURL);
                req.ContentType = "application/x-www-form-urlencoded";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                req.Method = "POST";
                req.Timeout = GlobalSetting.TimeOutMilliSecond;


                // 傳送並取得回應
                using (WebResponse resp = req.GetResponse())
                {
                    if (resp != null)
                    {
                        using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                        {
                            if (sr != null)
                            {
                                string result = sr.ReadToEnd();
                                globalData = JsonConvert.DeserializeObject<GlobalData>(result);
                                wResult.Success = (globalData.errorCode == (int)ERRORCODE.SUCCESS);
                                wResult.RetCode = globalData.errorCode;
                                wResult.RetMsg = globalData.message;
                                wResult.RowData = result;
                            }
                        }
                    }
                }

            }
            catch (System.Net.WebException wex)
            {
                wResult = ExceptionResponse.ReturnException(wex, wResult);
            }


            return wResult;
        }

        /// <summary>
        /// Posts identificationResult= followed by the given text. The request is created and
        /// configured before the try, but WebRequest.Create raises no WebException, so the handler
        /// below covers the same errors either way.
        /// </summary>
        public WebApiResult Setidentificationresultsetting(string strToken, string stridentificationResult, out GlobalData globalData)
        {
            globalData = null;

            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;

            // 建立要連線的 URL
            string strCreateURL = strURL + WebApiUrl.normal_user_settings.setidentificationresultsetting;

            // 建立 Request
            WebRequest req = WebRequest.Create(strCreateURL);
            req.ContentType = "application/x-www-form-urlencoded";
            req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
            req.Headers.Add("X-Auth-Token:" + strToken);
            req.Method = "POST";
            

            try {
                // 注意 Post 並非是把 Request 丟到 Request Header 裡面, 而是有另一個 Stream.
                // http://www.c-sharpcorner.com/UploadFile/rmcochran/how-to-http-post-in-C-Sharp/
                string postdata = "identificationResult=" + stridentificationResult;

                // convert string to byte 
                byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(postdata);

                // 取得 RequestStream 並寫入post data
                Stream stream = req.GetRequestStream();
                // Writing the body is the first network step here, so a refused connection
                // surfaces at this point and is caught below.
                stream.Write(byteArray, 0, byteArray.Length);
                stream.Close();
                req.Timeout = GlobalSetting.TimeOutMilliSecond;


                // 傳送並取得回應
                using (WebResponse resp = req.GetResponse())
                {
                    if (resp != null)
                    {
                        using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                        {
                            if (sr != null)
                            {
                                string result = sr.ReadToEnd();
                                globalData = JsonConvert.DeserializeObject<GlobalData>(result);
                                wResult.Success = (globalData.errorCode == (int)ERRORCODE.SUCCESS);
                                wResult.RetCode = globalData.errorCode;
                                wResult.RetMsg = globalData.message;
                                wResult.RowData = result;
                            }
                        }
                    }
                }

            }
            catch (System.Net.WebException wex)
            {
                wResult = ExceptionResponse.ReturnException(wex, wResult);
            }


            return wResult;
        }

        /// <summary>
        /// Reads one system property with a GET whose URL ends in the enum's name: the GetProperty
        /// path followed by systemProperty.ToString(), so a member named A gives that path with A
        /// appended. The reply's errorCode is not consulted for the outcome.
        /// </summary>
        public WebApiResult GetProperty(string strToken, SystemProperty systemProperty, out GlobalData globalData)
        {
            globalData = null;


            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;
            try
            {

                // 建立要連線的 URL
                string strGetURL = strURL + WebApiUrl.normal_user_settings.GetProperty + systemProperty.ToString();

                // 建立 Request
                WebRequest req = WebRequest.Create(strGetURL);
                req.ContentType = "application/json";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                req.Method = "GET";
                req.Timeout = GlobalSetting.TimeOutMilliSecond;

                // 傳送並取得回應
                using (WebResponse resp = req.GetResponse())
                {
                    if (resp != null)
                    {
                        using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                        {
                            if (sr != null)
                            {
                                string result = sr.ReadToEnd();
                                globalData = JsonConvert.DeserializeObject<GlobalData>(result);
                                // Any reply that was read counts as success, and RetCode is forced
                                // to 200, even when the body carries another errorCode. Failures
                                // surface only as WebException.
                                wResult.Success = true;
                                wResult.RetCode = (int)ERRORCODE.SUCCESS;
                                wResult.RetMsg = globalData.message;
                                wResult.RowData = result;
                            }
                        }
                    }
                }

            }

            catch (System.Net.WebException wex)
            {
                // Inline decoding as in AddAccountShareTarget, so RetCode here is the HTTP status
                // or the WebExceptionStatus number.
                if (wex.Response != null)
                {
                    using (System.Net.WebResponse errorResponse = wex.Response)
                    {
                        System.Net.HttpWebResponse httpResponse = (System.Net.HttpWebResponse)errorResponse;
                        wResult.RetCode = (Int32)httpResponse.StatusCode;
                        using (Stream dataStream = errorResponse.GetResponseStream())
                        using (StreamReader reader = new StreamReader(dataStream))
                        {
                            string text = reader.ReadToEnd();
                            wResult.RetMsg = text;
                            wResult.RetCode = (Int32)((HttpWebResponse)wex.Response == null ?
                                            HttpStatusCode.NotImplemented : ((HttpWebResponse)wex.Response).StatusCode);
                            wResult.Success = false;
                        }
                    }
                }
                else
                {
                    if (wex != null)
                    {
                        wResult.RetCode = (Int32)wex.Status;
                        wResult.RetMsg = wex.Message;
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
        /// Reads the stored sort order with a header-only form POST; the value is left in
        /// globalData for the caller.
        /// </summary>
        public WebApiResult GetSortingOrderSetting(string strToken, out GlobalData globalData)
        {
            globalData = null;

            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;
            try
            {
                // 建立要連線的 URL
                string strCreateURL = strURL + WebApiUrl.normal_user_settings.GetSortingOrderSetting;

                // 建立 Request
                WebRequest req = WebRequest.Create(strCreateURL);
                req.ContentType = "application/x-www-form-urlencoded";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                req.Method = "POST";
                req.Timeout = GlobalSetting.TimeOutMilliSecond;


                // 傳送並取得回應
                using (WebResponse resp = req.GetResponse())
                {
                    if (resp != null)
                    {
                        using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                        {
                            if (sr != null)
                            {
                                string result = sr.ReadToEnd();
                                globalData = JsonConvert.DeserializeObject<GlobalData>(result);
                                wResult.Success = (globalData.errorCode == (int)ERRORCODE.SUCCESS);
                                wResult.RetCode = globalData.errorCode;
                                wResult.RetMsg = globalData.message;
                                wResult.RowData = result;
                            }
                        }
                    }
                }

            }
            catch (System.Net.WebException wex)
            {
                wResult = ExceptionResponse.ReturnException(wex, wResult);
            }


            return wResult;
        }

        /// <summary>
        /// Reads the CRM settings into GetCRMsettingsVo, the type whose nested CRMExportMode and
        /// CompanyAssignOption enums SetCRMExportMode takes as input. The response and reader are
        /// used without null checks, since GetResponse either returns or throws.
        /// </summary>
        public WebApiResult GetCRMSettings(string strToken, out GetCRMsettingsVo getCRMsettingsVo)
        {
            getCRMsettingsVo = null;
            WebApiResult wResult = new WebApiResult();
            wResult.Success = false;

            try
            {
                // 建立要連線的 URL
                string strCreateURL = strURL + WebApiUrl.normal_user_settings.GetCRMSettings;

                // 建立 Request
                WebRequest req = WebRequest.Create(strCreateURL);
                req.ContentType = "application/x-www-form-urlencoded";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                req.Method = "POST";
                req.Timeout = GlobalSetting.TimeOutMilliSecond;


                // 傳送並取得回應
                using (WebResponse resp = req.GetResponse())
                {
                    using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                    {
                        string result = sr.ReadToEnd();
                        getCRMsettingsVo = JsonConvert.DeserializeObject<GetCRMsettingsVo>(result);
                        wResult.Success = (getCRMsettingsVo.errorCode == (int)ERRORCODE.SUCCESS);
                        wResult.RetCode = getCRMsettingsVo.errorCode;
                        wResult.RetMsg = getCRMsettingsVo.message;
                        wResult.RowData = result;
                    }
                }

            }
            catch (System.Net.WebException wex)
            {
                wResult = ExceptionResponse.ReturnException(wex, wResult);
            }


            return wResult;
        }

        /// <summary>
        /// Reads the global share rule. req is declared outside the try but is only assigned and
        /// used inside it. The content type names UTF-8 explicitly even though no body is sent.
        /// </summary>
        public WebApiResult GetGlobalShareRule(string strToken, out GlobalData globalData)
        {
            globalData = null;

            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;

            // 建立要連線的 URL
            string strCreateURL = strURL + WebApiUrl.normal_user_settings.GetGlobalShareRule;

            WebRequest req;


            try  // 建立 Request
            {
                req = WebRequest.Create(strCreateURL);
                req.ContentType = "application/json;charset=UTF-8";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                req.Method = "POST";
                req.Timeout = GlobalSetting.TimeOutMilliSecond;


                // 傳送並取得回應
                using (WebResponse resp = req.GetResponse())
                {
                    if (resp != null)
                    {
                        using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                        {
                            if (sr != null)
                            {
                                string result = sr.ReadToEnd();
                                globalData = JsonConvert.DeserializeObject<GlobalData>(result);
                                wResult.Success = (globalData.errorCode == (int)ERRORCODE.SUCCESS);
                                wResult.RetCode = globalData.errorCode;
                                wResult.RetMsg = globalData.message;
                                wResult.RowData = result;
                            }
                        }
                    }
                }

            }
            catch (System.Net.WebException wex)
            {
                wResult = ExceptionResponse.ReturnException(wex, wResult);
            }


            return wResult;
        }

        /// <summary>
        /// Finds which CRM the account uses, with parsing unlike the other methods. crmSystem
        /// starts as a fresh CRMSystem rather than null. Success is taken from the HTTP status,
        /// after which the body's errorCode replaces RetCode, and a body errorCode of 404 is
        /// treated as no CRM. The data field may be an object or a bare enum name, and each shape
        /// has its own branch below.
        /// </summary>
        public WebApiResult GetCRMSystem(string strToken, out CRMSystem crmSystem)
        {
            crmSystem = new CRMSystem();

            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;

            // 建立要連線的 URL
            string strCreateURL = strURL + WebApiUrl.normal_user_settings.GetCRMSystem;

            HttpWebRequest req;


            try  // 建立 Request
            {
                // Cast to HttpWebRequest so that the reply can be cast to HttpWebResponse and its
                // StatusCode read.
                req = (HttpWebRequest)WebRequest.Create(strCreateURL);
                req.ContentType = "application/json;charset=UTF-8";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                req.Method = "POST";
                req.Timeout = GlobalSetting.TimeOutMilliSecond;


                // 傳送並取得回應
                HttpWebResponse resp = (HttpWebResponse)req.GetResponse();
                {
                    using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                    {
                        if (sr != null)
                        {
                            string result = sr.ReadToEnd();

                            // Success here means HTTP 200 only. A body errorCode other than 200 or
                            // 404 changes RetCode later but leaves Success true.
                            wResult.Success = (resp.StatusCode == HttpStatusCode.OK);
                            wResult.RetCode = (int)resp.StatusCode;
                            wResult.RetMsg = resp.StatusCode.ToString();
                            wResult.RowData = result;

                            if (wResult.Success)
                            {
                                // Parsing into a JObject lets data be read whatever its shape. A
                                // body that is not a JSON object throws JsonReaderException, which
                                // this level does not catch.
                                Newtonsoft.Json.Linq.JObject joResponse = Newtonsoft.Json.Linq.JObject.Parse(result);
                                Newtonsoft.Json.Linq.JToken ojData = joResponse["data"];
                                Newtonsoft.Json.Linq.JToken ojMessage = joResponse["message"];
                                Newtonsoft.Json.Linq.JToken ojStatusCode = joResponse["errorCode"];
                                int statuscode;
                                // A missing errorCode makes the indexer return null, so ToString
                                // throws NullReferenceException before TryParse runs. Text that is
                                // not an integer just skips this block.
                                if (int.TryParse(ojStatusCode.ToString(), out statuscode))
                                {
                                    wResult.RetCode = statuscode;
                                    wResult.RetMsg = ojMessage.ToString();
                                    // A body errorCode of 404 means no CRM: crmSystem becomes
                                    // NONE, not customized, with no custom URL. The method returns
                                    // early with Success still true from the HTTP status and
                                    // RetCode 404.
                                    if (statuscode == 404)
                                    {
                                        crmSystem.CRM = CRMSystem.SupportedCRM.NONE;
                                        crmSystem.CustomURL = null;
                                        crmSystem.IsCustomized = false;
                                        return wResult;
                                    }
                                }
                                try
                                {
                                    // An object-shaped data field deserializes straight into
                                    // CRMSystem, and RowData is replaced by just the CRM member
                                    // name.
                                    crmSystem = JsonConvert.DeserializeObject<CRMSystem>(ojData.ToString());
                                    wResult.RowData = crmSystem.CRM.ToString();
                                    wResult.RetMsg = ojMessage.ToString();
                                }
                                catch (Newtonsoft.Json.JsonReaderException)
                                {
                                    // A bare string such as NONE in data is not valid JSON on its
                                    // own, so deserializing it throws JsonReaderException. The
                                    // text is then read as an enum name, and the entry is marked
                                    // as not customized.
                                    crmSystem.IsCustomized = false;
                                    CRMSystem.SupportedCRM crmResult;
                                    // Enum.TryParse is case-sensitive in this overload, so NONE
                                    // matches SupportedCRM.NONE but none does not.
                                    if (Enum.TryParse<CRMSystem.SupportedCRM>(ojData.ToString(), out crmResult))
                                    {
                                        crmSystem.CRM = crmResult;
                                        wResult.RowData = crmResult.ToString();
                                        wResult.RetMsg = ojMessage.ToString();
                                    }
                                    else
                                    {
                                        // Text that names no member falls back to NONE, so callers
                                        // see NONE both when no CRM is set and when the name is
                                        // unrecognized.
                                        crmSystem.CRM = CRMSystem.SupportedCRM.NONE;
                                        wResult.RowData = CRMSystem.SupportedCRM.NONE.ToString();
                                        wResult.RetMsg = ojMessage.ToString();
                                    }
                                }

                            }
                        }
                    }
                }

            }
            catch (System.Net.WebException wex)
            {
                wResult = ExceptionResponse.ReturnException(wex, wResult);
            }


            return wResult;
        }


        /// <summary>
        /// Reads the password change period with a GET and no body; the value stays in globalData
        /// and RowData.
        /// </summary>
        public WebApiResult GetChangePasswordPeriod(string strToken, out GlobalData globalData)
        {
            globalData = null;

            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;

            // 建立要連線的 URL
            string strCreateURL = strURL + WebApiUrl.normal_user_settings.GetChangePasswordPeriod;

            WebRequest req;


            try  // 建立 Request
            {
                req = WebRequest.Create(strCreateURL);
                req.ContentType = "application/json;charset=UTF-8";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                req.Method = "GET";
                req.Timeout = GlobalSetting.TimeOutMilliSecond;


                // 傳送並取得回應
                using (WebResponse resp = req.GetResponse())
                {
                    if (resp != null)
                    {
                        using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                        {
                            if (sr != null)
                            {
                                string result = sr.ReadToEnd();
                                globalData = JsonConvert.DeserializeObject<GlobalData>(result);
                                wResult.Success = (globalData.errorCode == (int)ERRORCODE.SUCCESS);
                                wResult.RetCode = globalData.errorCode;
                                wResult.RetMsg = globalData.message;
                                wResult.RowData = result;
                            }
                        }
                    }
                }

            }
            catch (System.Net.WebException wex)
            {
                wResult = ExceptionResponse.ReturnException(wex, wResult);
            }


            return wResult;
        }


        /// <summary>
        /// Reads which contact server the account uses. It sends a header-only POST and parses the
        /// reply into the general GlobalData shape rather than a dedicated type.
        /// </summary>
        public WebApiResult GetContactServerSystem(string strToken, out GlobalData globalData)
        {
            globalData = null;

            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;

            // 建立要連線的 URL
            string strCreateURL = strURL + WebApiUrl.normal_user_settings.GetContactServerSystem;

            WebRequest req;


            try  // 建立 Request
            {
                req = WebRequest.Create(strCreateURL);
                req.ContentType = "application/json;charset=UTF-8";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                req.Method = "POST";
                req.Timeout = GlobalSetting.TimeOutMilliSecond;


                // 傳送並取得回應
                using (WebResponse resp = req.GetResponse())
                {
                    if (resp != null)
                    {
                        using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                        {
                            if (sr != null)
                            {
                                string result = sr.ReadToEnd();
                                globalData = JsonConvert.DeserializeObject<GlobalData>(result);
                                wResult.Success = (globalData.errorCode == (int)ERRORCODE.SUCCESS);
                                wResult.RetCode = globalData.errorCode;
                                wResult.RetMsg = globalData.message;
                                wResult.RowData = result;
                            }
                        }
                    }
                }

            }
            catch (System.Net.WebException wex)
            {
                wResult = ExceptionResponse.ReturnException(wex, wResult);
            }


            return wResult;
        }


        /// <summary>
        /// Same header-only POST and GlobalData parsing as GetContactServerSystem, differing only
        /// in the endpoint path.
        /// </summary>
        public WebApiResult GetContactServerSettings(string strToken, out GlobalData globalData)
        {
            globalData = null;

            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;

            // 建立要連線的 URL
            string strCreateURL = strURL + WebApiUrl.normal_user_settings.GetContactServerSettings;

            WebRequest req;


            try  // 建立 Request
            {
                req = WebRequest.Create(strCreateURL);
                req.ContentType = "application/json;charset=UTF-8";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                req.Method = "POST";
                req.Timeout = GlobalSetting.TimeOutMilliSecond;


                // 傳送並取得回應
                using (WebResponse resp = req.GetResponse())
                {
                    if (resp != null)
                    {
                        using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                        {
                            if (sr != null)
                            {
                                string result = sr.ReadToEnd();
                                globalData = JsonConvert.DeserializeObject<GlobalData>(result);
                                wResult.Success = (globalData.errorCode == (int)ERRORCODE.SUCCESS);
                                wResult.RetCode = globalData.errorCode;
                                wResult.RetMsg = globalData.message;
                                wResult.RowData = result;
                            }
                        }
                    }
                }

            }
            catch (System.Net.WebException wex)
            {
                wResult = ExceptionResponse.ReturnException(wex, wResult);
            }


            return wResult;
        }

        /// <summary>
        /// Signs out of the contact server. No body is sent, so only the token identifies the
        /// account, and the outcome is the body's errorCode.
        /// </summary>
        public WebApiResult LogoutContactServer(string strToken, out GlobalData globalData)
        {
            globalData = null;

            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;

            // 建立要連線的 URL
            string strCreateURL = strURL + WebApiUrl.normal_user_settings.LogoutContactServer;

            WebRequest req;


            try  // 建立 Request
            {
                req = WebRequest.Create(strCreateURL);
                req.ContentType = "application/json;charset=UTF-8";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                req.Method = "POST";
                req.Timeout = GlobalSetting.TimeOutMilliSecond;


                // 傳送並取得回應
                using (WebResponse resp = req.GetResponse())
                {
                    if (resp != null)
                    {
                        using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                        {
                            if (sr != null)
                            {
                                string result = sr.ReadToEnd();
                                globalData = JsonConvert.DeserializeObject<GlobalData>(result);
                                wResult.Success = (globalData.errorCode == (int)ERRORCODE.SUCCESS);
                                wResult.RetCode = globalData.errorCode;
                                wResult.RetMsg = globalData.message;
                                wResult.RowData = result;
                            }
                        }
                    }
                }

            }
            catch (System.Net.WebException wex)
            {
                wResult = ExceptionResponse.ReturnException(wex, wResult);
            }


            return wResult;
        }

        /// <summary>
        /// Reads information about the last export to the contact server; the details stay in
        /// globalData and RowData for the caller.
        /// </summary>
        public WebApiResult GetUserContactServerLastExportInfo(string strToken, out GlobalData globalData)
        {
            globalData = null;

            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;

            // 建立要連線的 URL
            string strCreateURL = strURL + WebApiUrl.normal_user_settings.GetUserContactServerLastExportInfo;

            WebRequest req;


            try  // 建立 Request
            {
                req = WebRequest.Create(strCreateURL);
                req.ContentType = "application/json;charset=UTF-8";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                req.Method = "POST";
                req.Timeout = GlobalSetting.TimeOutMilliSecond;


                // 傳送並取得回應
                using (WebResponse resp = req.GetResponse())
                {
                    if (resp != null)
                    {
                        using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                        {
                            if (sr != null)
                            {
                                string result = sr.ReadToEnd();
                                globalData = JsonConvert.DeserializeObject<GlobalData>(result);
                                wResult.Success = (globalData.errorCode == (int)ERRORCODE.SUCCESS);
                                wResult.RetCode = globalData.errorCode;
                                wResult.RetMsg = globalData.message;
                                wResult.RowData = result;
                            }
                        }
                    }
                }

            }
            catch (System.Net.WebException wex)
            {
                wResult = ExceptionResponse.ReturnException(wex, wResult);
            }


            return wResult;
        }

        /// <summary>
        /// Stores the export mode as contactServerExportMode= followed by the
        /// CONTACTSERVEREXPORTMODE member name. SetQContactzExportMode sends the same field with
        /// the same enum to a different endpoint.
        /// </summary>
        public WebApiResult SetContactServerExportMode(string strToken, CONTACTSERVEREXPORTMODE contactserverexportmode, out GlobalData globalData)
        {
            globalData = null;

            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;
            try
            {

                // 建立要連線的 URL
                string strCreateURL = strURL + WebApiUrl.normal_user_settings.SetContactServerExportMode;

                // 建立 Request
                WebRequest req = WebRequest.Create(strCreateURL);
                req.ContentType = "application/x-www-form-urlencoded";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                req.Method = "POST";

                // 注意 Post 並非是把 Request 丟到 Request Header 裡面, 而是有另一個 Stream.
                // http://www.c-sharpcorner.com/UploadFile/rmcochran/how-to-http-post-in-C-Sharp/
                string postdata = string.Format("contactServerExportMode={0}", contactserverexportmode.ToString());

                // convert string to byte 
                byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(postdata);

                // 取得 RequestStream 並寫入post data
                Stream stream = req.GetRequestStream();
                stream.Write(byteArray, 0, byteArray.Length);
                stream.Close();
                req.Timeout = GlobalSetting.TimeOutMilliSecond;


                // 傳送並取得回應
                using (WebResponse resp = req.GetResponse())
                {
                    if (resp != null)
                    {
                        using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                        {
                            if (sr != null)
                            {
                                string result = sr.ReadToEnd();
                                globalData = JsonConvert.DeserializeObject<GlobalData>(result);
                                wResult.Success = (globalData.errorCode == (int)ERRORCODE.SUCCESS);
                                wResult.RetCode = globalData.errorCode;
                                wResult.RetMsg = globalData.message;
                                wResult.RowData = result;
                            }
                        }
                    }
                }
            }
            catch (System.Net.WebException wex)
            {
                wResult = ExceptionResponse.ReturnException(wex, wResult);
            }

            return wResult;
        }

        /// <summary>
        /// Posts a SetContactServerSettingsObj serialized as JSON. The reply carries only the
        /// outcome and is parsed as GlobalData.
        /// </summary>
        public WebApiResult SetContactServerSettings(string strToken, SetContactServerSettingsObj setContactServerSettingsObj, out GlobalData globalData)
        {
            globalData = null;

            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;
            try
            {

                // 建立要連線的 URL
                string strCreateURL = strURL + WebApiUrl.normal_user_settings.SetContactServerSettings;

                // 建立 Request
                WebRequest req = WebRequest.Create(strCreateURL);
                req.ContentType = "application/json";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                req.Method = "POST";


                // 注意 Post 並非是把 Request 丟到 Request Header 裡面, 而是有另一個 Stream.
                // http://www.c-sharpcorner.com/UploadFile/rmcochran/how-to-http-post-in-C-Sharp/
                string postdata = JsonConvert.SerializeObject(setContactServerSettingsObj);

                // convert string to byte 
                byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(postdata);

                // 取得 RequestStream 並寫入post data
                Stream stream = req.GetRequestStream();
                stream.Write(byteArray, 0, byteArray.Length);
                stream.Close();
                req.Timeout = GlobalSetting.TimeOutMilliSecond;


                // 傳送並取得回應
                using (WebResponse resp = req.GetResponse())
                {
                    if (resp != null)
                    {
                        using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                        {
                            if (sr != null)
                            {
                                string result = sr.ReadToEnd();
                                globalData = JsonConvert.DeserializeObject<GlobalData>(result);
                                wResult.Success = (globalData.errorCode == (int)ERRORCODE.SUCCESS);
                                wResult.RetCode = globalData.errorCode;
                                wResult.RetMsg = globalData.message;
                                wResult.RowData = result;
                            }
                        }
                    }
                }

            }
            catch (System.Net.WebException wex)
            {
                wResult = ExceptionResponse.ReturnException(wex, wResult);
            }


            return wResult;
        }

        /// <summary>
        /// Posts an updateContactServerAccessTokenObj as JSON. Unlike UpdateCRMToken, it keeps the
        /// body's plain message in RetMsg even when an exceptionMessage is present.
        /// </summary>
        public WebApiResult UpdateContactServerAccessToken(string strToken, updateContactServerAccessTokenObj accessTokenObj, out GlobalData globalData)
        {
            globalData = null;

            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;
            try
            {

                // 建立要連線的 URL
                string strCreateURL = strURL + WebApiUrl.normal_user_settings.UpdateContactServerAccessToken;

                // 建立 Request
                WebRequest req = WebRequest.Create(strCreateURL);
                req.ContentType = "application/json";
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                req.Headers.Add("X-Auth-Token:" + strToken);
                req.Method = "POST";


                // 注意 Post 並非是把 Request 丟到 Request Header 裡面, 而是有另一個 Stream.
                // http://www.c-sharpcorner.com/UploadFile/rmcochran/how-to-http-post-in-C-Sharp/
                string postdata = JsonConvert.SerializeObject(accessTokenObj);

                // convert string to byte 
                byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(postdata);

                // 取得 RequestStream 並寫入post data
                Stream stream = req.GetRequestStream();
                stream.Write(byteArray, 0, byteArray.Length);
                stream.Close();
                req.Timeout = GlobalSetting.TimeOutMilliSecond;


                // 傳送並取得回應
                using (WebResponse resp = req.GetResponse())
                {
                    if (resp != null)
                    {
                        using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                        {
                            if (sr != null)
                            {
                                string result = sr.ReadToEnd();
                                globalData = JsonConvert.DeserializeObject<GlobalData>(result);
                                wResult.Success = (globalData.errorCode == (int)ERRORCODE.SUCCESS);
                                wResult.RetCode = globalData.errorCode;
                                wResult.RetMsg = globalData.message;
                                wResult.RowData = result;
                            }
                        }
                    }
                }

            }
            catch (System.Net.WebException wex)
            {
                wResult = ExceptionResponse.ReturnException(wex, wResult);
            }


            return wResult;
        }

        /// <summary>
        /// Fetches recently viewed accounts and returns their records. accounts starts as an empty
        /// list rather than null, so a failed call still yields an empty list. The reply is read as
        /// a JObject so that data can be parsed separately from errorCode, message and
        /// exceptionMessage.
        /// </summary>
        public WebApiResult GetSalesforceRecentAccounts(string strToken, out List<SalesforceAccountData> accounts)
        {
            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;

            accounts = new List<SalesforceAccountData>();

            string strCreateURL = strURL + "/api/crm/get_salesforce_recentview_accounts";
            // The request is built outside the try, so a failure in WebRequest.Create or in header
            // setup reaches the caller instead of the catch blocks below.
            WebRequest req = WebRequest.Create(strCreateURL);
            req.ContentType = "application/json";
            req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
            req.Headers.Add("X-Auth-Token:" + strToken);
            req.Method = "POST";
            req.Timeout = GlobalSetting.TimeOutMilliSecond;

            try
            {
                // 傳送並取得回應
                using (WebResponse resp = req.GetResponse())
                {
                    
                    using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                    {
                        string result = sr.ReadToEnd();
                        // An empty reply leaves Success false, RetCode at its initial value and
                        // accounts empty.
                        if (!string.IsNullOrEmpty(result))
                        {
                            Newtonsoft.Json.Linq.JObject joResponse = Newtonsoft.Json.Linq.JObject.Parse(result);
                            Newtonsoft.Json.Linq.JToken ojData = joResponse["data"];
                            Newtonsoft.Json.Linq.JToken ojMessage = joResponse["message"];
                            Newtonsoft.Json.Linq.JToken ojExceptionMsg = joResponse["exceptionMessage"];
                            Newtonsoft.Json.Linq.JToken ojStatusCode = joResponse["errorCode"];
                            int statuscode;
                            // A missing errorCode gives a null token, whose ToString throws; the
                            // general catch then puts that exception's message in RetMsg.
                            if (int.TryParse(ojStatusCode.ToString(), out statuscode))
                            {
                                wResult.RetMsg = ojMessage.ToString();
                                wResult.RetCode = statuscode;
                                wResult.Success = (statuscode == (int)ERRORCODE.SUCCESS);
                                if (wResult.Success)
                                {
                                    // data is reparsed from its text into
                                    // SalesforceAccountSearchResult, and only its records list is
                                    // kept. Anything else in that object is dropped.
                                    SalesforceAccountSearchResult searchResults = JsonConvert.DeserializeObject<SalesforceAccountSearchResult>(ojData.ToString());
                                    accounts = searchResults.records;
                                }
                                // The ?. guards against an absent exceptionMessage, which gives a
                                // null token. A present, non-empty one replaces message in RetMsg
                                // whatever the errorCode.
                                if (!string.IsNullOrEmpty(ojExceptionMsg?.ToString()))
                                {
                                    wResult.RetMsg = ojExceptionMsg?.ToString();
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Net.WebException wex)
            {
                wResult = ExceptionResponse.ReturnException(wex, wResult);
            }
            catch (Exception ex)
            {
                // Any other failure, such as malformed JSON, sets only RetMsg. Success and RetCode
                // keep whatever was assigned before the throw.
                wResult.RetMsg = ex.Message;
            }


            return wResult;
        }

        /// <summary>
        /// Searches accounts by keyword, handling the reply the same way as the recently viewed
        /// call. The body is a JObject, so key abc gives {"keyword": "abc"} in indented form, and a
        /// null key sends "keyword": null.
        /// </summary>
        public WebApiResult SearchSalesforceAccounts(string strToken, string key, out List<SalesforceAccountData> accounts)
        {
            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;

            accounts = new List<SalesforceAccountData>();

            string strCreateURL = strURL + "/api/crm/search_salesforce_accounts";
            WebRequest req = WebRequest.Create(strCreateURL);
            req.ContentType = "application/json";
            req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
            req.Headers.Add("X-Auth-Token:" + strToken);
            req.Method = "POST";
            req.Timeout = GlobalSetting.TimeOutMilliSecond;

            Newtonsoft.Json.Linq.JObject postParams = new Newtonsoft.Json.Linq.JObject(new Newtonsoft.Json.Linq.JProperty("keyword", key));
            string postdata = postParams.ToString();
            byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(postdata);

            // The body is written before the try, so a WebException from GetRequestStream, such as
            // a refused connection, is not caught here and reaches the caller.
            using (Stream stream = req.GetRequestStream())
            {
                stream.Write(byteArray, 0, byteArray.Length);
            }

            try
            {
                // 傳送並取得回應
                using (WebResponse resp = req.GetResponse())
                {

                    using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                    {
                        string result = sr.ReadToEnd();
                        if (!string.IsNullOrEmpty(result))
                        {
                            Newtonsoft.Json.Linq.JObject joResponse = Newtonsoft.Json.Linq.JObject.Parse(result);
                            Newtonsoft.Json.Linq.JToken ojData = joResponse["data"];
                            Newtonsoft.Json.Linq.JToken ojMessage = joResponse["message"];
                            Newtonsoft.Json.Linq.JToken ojExceptionMsg = joResponse["exceptionMessage"];
                            Newtonsoft.Json.Linq.JToken ojStatusCode = joResponse["errorCode"];
                            int statuscode;
                            if (int.TryParse(ojStatusCode.ToString(), out statuscode))
                            {
                                wResult.RetMsg = ojMessage.ToString();
                                wResult.RetCode = statuscode;
                                // A non-200 errorCode leaves accounts as the empty list created
                                // above, with the server's message in RetMsg.
                                wResult.Success = (statuscode == (int)ERRORCODE.SUCCESS);
                                if (wResult.Success)
                                {
                                    SalesforceAccountSearchResult searchResults = JsonConvert.DeserializeObject<SalesforceAccountSearchResult>(ojData.ToString());
                                    accounts = searchResults.records;
                                }
                                if (!string.IsNullOrEmpty(ojExceptionMsg?.ToString()))
                                {
                                    wResult.RetMsg = ojExceptionMsg?.ToString();
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Net.WebException wex)
            {
                wResult = ExceptionResponse.ReturnException(wex, wResult);
            }
            catch (Exception ex)
            {
                wResult.RetMsg = ex.Message;
            }


            return wResult;
        }

        /// <summary>
        /// Posts {"code": ...} as JSON to the OAuth-token endpoint. The reply is parsed into a
        /// typed wrapper, and oAuthToken, which starts as an empty object rather than null, is
        /// replaced by the wrapper's data only when errorCode is 200.
        /// </summary>
        public WebApiResult GetSalesforceOAuthToken(string strToken, string code, out SalesforceOAuthToken oAuthToken)
        {
            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;

            oAuthToken = new SalesforceOAuthToken();

            string strCreateURL = strURL + WebApiUrl.normal_user_settings.GetSalesforceOAuthToken;
            WebRequest req = WebRequest.Create(strCreateURL);
            req.ContentType = "application/json";
            req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
            req.Headers.Add("X-Auth-Token:" + strToken);
            req.Method = "POST";
            req.Timeout = GlobalSetting.TimeOutMilliSecond;

            Newtonsoft.Json.Linq.JObject postParams = new Newtonsoft.Json.Linq.JObject(new Newtonsoft.Json.Linq.JProperty("code", code));
            string postdata = postParams.ToString();
            byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(postdata);

            // As in the search method, the body is sent outside the try, so connection failures at
            // this step propagate to the caller.
            using (Stream stream = req.GetRequestStream())
            {
                stream.Write(byteArray, 0, byteArray.Length);
            }

            try
            {
                // 傳送並取得回應
                using (WebResponse resp = req.GetResponse())
                {

                    using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                    {
                        string result = sr.ReadToEnd();
                        if (!string.IsNullOrEmpty(result))
                        {
                            var responseJson = JsonConvert.DeserializeObject<CRMUserAgentOauthTokenResponseResult>(result);
                            wResult.RetMsg = responseJson.message;
                            wResult.RetCode = responseJson.errorCode;
                            // On success oAuthToken takes whatever data held, which is null if the
                            // reply lacked that field; the empty default survives only on failure.
                            wResult.Success = (wResult.RetCode == (int)ERRORCODE.SUCCESS);
                            if (wResult.Success)
                            {
                                oAuthToken = responseJson.data;
                            }
                            // A non-empty exceptionMessage replaces message in RetMsg, even on
                            // success.
                            if (!string.IsNullOrEmpty(responseJson.exceptionMessage))
                            {
                                wResult.RetMsg = responseJson.exceptionMessage;
                            }
                        }
                    }
                }
            }
            catch (System.Net.WebException wex)
            {
                wResult = ExceptionResponse.ReturnException(wex, wResult);
            }
            catch (Exception ex)
            {
                wResult.RetMsg = ex.Message;
            }


            return wResult;
        }

        /// <summary>
        /// Asynchronous form of GetSalesforceOAuthToken that returns the result and the token as a
        /// tuple, since async methods cannot take out parameters. Every I/O step is awaited, so the
        /// calling thread is free while the request is sent and read. Success is not set
        /// beforehand, so an empty reply leaves it at WebApiResult's initial value.
        /// </summary>
        public async Task<(WebApiResult,SalesforceOAuthToken)> GetSalesforceOAuthTokenAsync(string strToken, string code)
        {
            WebApiResult wResult = new WebApiResult();
            SalesforceOAuthToken oAuthToken = new SalesforceOAuthToken();
            string strCreateURL = strURL + WebApiUrl.normal_user_settings.GetSalesforceOAuthToken;
            WebRequest req = WebRequest.Create(strCreateURL);
            req.ContentType = "application/json";
            req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
            req.Headers.Add("X-Auth-Token:" + strToken);
            req.Method = "POST";
            req.Timeout = GlobalSetting.TimeOutMilliSecond;

            Newtonsoft.Json.Linq.JObject postParams = new Newtonsoft.Json.Linq.JObject(new Newtonsoft.Json.Linq.JProperty("code", code));
            string postdata = postParams.ToString();
            byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(postdata);

            // The request stream is awaited and written outside the try, so a WebException here
            // faults the returned task instead of becoming a result.
            using (Stream stream = await req.GetRequestStreamAsync())
            {
                await stream.WriteAsync(byteArray, 0, byteArray.Length);
            }

            try
            {
                // 傳送並取得回應
                using (WebResponse resp = await req.GetResponseAsync())
                {

                    using (StreamReader streamReader = new StreamReader(resp.GetResponseStream()))
                    {
                        string StreamtoStr = await streamReader.ReadToEndAsync();
                        if (!string.IsNullOrEmpty(StreamtoStr))
                        {
                            var oauthTokenResponse = JsonConvert.DeserializeObject<CRMUserAgentOauthTokenResponseResult>(StreamtoStr);
                            wResult.RetMsg = oauthTokenResponse.message;
                            wResult.RetCode = oauthTokenResponse.errorCode;
                            // Same 200 rule as the synchronous version; the token is taken from
                            // data only when it holds.
                            wResult.Success = (wResult.RetCode == (int)ERRORCODE.SUCCESS);
                            if (wResult.Success)
                            {
                                oAuthToken = oauthTokenResponse.data;
                            }
                            if (!string.IsNullOrEmpty(oauthTokenResponse.exceptionMessage))
                            {
                                wResult.RetMsg = oauthTokenResponse.exceptionMessage;
                            }
                        }
                    }
                }
            }
            catch (System.Net.WebException ex)
            {
                wResult = ExceptionResponse.ReturnException(ex, wResult);
            }
            catch (Exception ex)
            {
                wResult.RetMsg = ex.Message;
            }


            // The token is the empty object created at the start unless errorCode was 200.
            return (wResult,oAuthToken);
        }

        /// <summary>
        /// Stores a QContactz account setting by posting the serialized QContactzAuthToken as JSON,
        /// with langCode appended as a query parameter. result starts as an empty
        /// QContactzAuthResult and becomes the full parsed reply only on errorCode 200.
        /// </summary>
        public WebApiResult SetQContactzAccount(string strToken, QContactzAuthToken info, string langCode, out QContactzAuthResult result)
        {
            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;

            result = new QContactzAuthResult();

            string strCreateURL = strURL + WebApiUrl.normal_user_settings.SetQContactzAccountSetting;
            // en gives ?langCode=en after the endpoint path; a null langCode concatenates as empty
            // and leaves ?langCode= with no value.
            strCreateURL = strCreateURL + "?langCode=" + langCode;
            WebRequest req = WebRequest.Create(strCreateURL);
            req.ContentType = "application/json";
            req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
            req.Headers.Add("X-Auth-Token:" + strToken);
            req.Method = "POST";
            req.Timeout = GlobalSetting.TimeOutMilliSecond; 

            string postdata = JsonConvert.SerializeObject(info);
            byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(postdata);

            using (Stream stream = req.GetRequestStream())
            {
                stream.Write(byteArray, 0, byteArray.Length);
                stream.Close();
            }

            try
            {
                // 傳送並取得回應
                using (WebResponse resp = req.GetResponse())
                {

                    using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                    {
                        string output = sr.ReadToEnd();
                        if (!string.IsNullOrEmpty(output))
                        {
                            var jResult = JsonConvert.DeserializeObject<QContactzAuthResult>(output);
                            wResult.RetMsg = jResult.Message;
                            wResult.RetCode = jResult.ErrorCode;
                            // This reply type uses Message, ErrorCode and ExceptionMessage
                            // members, but the success rule is the same check against 200.
                            wResult.Success = wResult.RetCode == (int)ERRORCODE.SUCCESS;
                            if (wResult.Success)
                            {
                                result = jResult;
                            }
                            // A non-empty ExceptionMessage replaces Message in RetMsg, while
                            // result keeps the parsed reply if the call succeeded.
                            if (!string.IsNullOrEmpty(jResult.ExceptionMessage))
                            {
                                wResult.RetMsg = jResult.ExceptionMessage;
                            }
                        }
                    }
                }
            }
            catch (System.Net.WebException wex)
            {
                wResult = ExceptionResponse.ReturnException(wex, wResult);
            }
            catch (Exception ex)
            {
                wResult.RetMsg = ex.Message;
            }


            return wResult;
        }

        /// <summary>
        /// Posts an account and password as {"account": ..., "password": ...} to the QContactz
        /// security-code endpoint. No data object is returned; the outcome lives only in the
        /// WebApiResult.
        /// </summary>
        public WebApiResult SendQContactzEmailSecurityCode(string strToken, string account, string password)
        {
            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;

            string strCreateURL = strURL + WebApiUrl.normal_user_settings.SendQContactzEmailSecurityCode;
            WebRequest req = WebRequest.Create(strCreateURL);
            req.ContentType = "application/json";
            req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
            req.Headers.Add("X-Auth-Token:" + strToken);
            req.Method = "POST";
            req.Timeout = GlobalSetting.TimeOutMilliSecond;

            Newtonsoft.Json.Linq.JObject postParams = new Newtonsoft.Json.Linq.JObject(
                new Newtonsoft.Json.Linq.JProperty("account", account),
                new Newtonsoft.Json.Linq.JProperty("password", password)
                );
            string postdata = postParams.ToString();
            byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(postdata);

            using (Stream stream = req.GetRequestStream())
            {
                stream.Write(byteArray, 0, byteArray.Length);
            }

            try
            {
                // 傳送並取得回應
                using (WebResponse resp = req.GetResponse())
                {

                    using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                    {
                        string result = sr.ReadToEnd();
                        if (!string.IsNullOrEmpty(result))
                        {
                            var responseJson = JsonConvert.DeserializeObject<QContactzEmailResult>(result);
                            wResult.RetMsg = responseJson.Message;
                            wResult.RetCode = responseJson.ErrorCode;
                            // errorCode 200 is only the first condition; Data.SendResult then
                            // decides Success. For example, errorCode 200 with SendResult false
                            // reports failure with RetCode 200.
                            wResult.Success = (wResult.RetCode == (int)ERRORCODE.SUCCESS);
                            if (wResult.Success)
                            {
                                wResult.Success = responseJson.Data.SendResult;
                            }
                            // ExceptionMessage overrides RetMsg even when Success came out true.
                            if (!string.IsNullOrEmpty(responseJson.ExceptionMessage))
                            {
                                wResult.RetMsg = responseJson.ExceptionMessage;
                            }
                        }
                    }
                }
            }
            catch (System.Net.WebException wex)
            {
                wResult = ExceptionResponse.ReturnException(wex, wResult);
            }
            catch (Exception ex)
            {
                wResult.RetMsg = ex.Message;
            }


            return wResult;
        }

        /// <summary>
        /// Stores the QContactz export mode as the form body contactServerExportMode= followed by
        /// the CONTACTSERVEREXPORTMODE member name. It returns no data object, only the outcome,
        /// and like UpdateCRMToken it prefers exceptionMessage for RetMsg.
        /// </summary>
        public WebApiResult SetQContactzExportMode(string strToken, CONTACTSERVEREXPORTMODE exportMode)
        {
            WebApiResult wResult = new WebApiResult();

            wResult.Success = false;

            string strCreateURL = strURL + WebApiUrl.normal_user_settings.SetQContactzExportMode;
            WebRequest req = WebRequest.Create(strCreateURL);
            req.ContentType = "application/x-www-form-urlencoded";
            req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json");
            req.Headers.Add("X-Auth-Token:" + strToken);
            req.Method = "POST";
            req.Timeout = GlobalSetting.TimeOutMilliSecond;

            string postdata = "contactServerExportMode="+ exportMode.ToString();
            byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(postdata);

            // The body is written before the try, so a WebException while opening or writing the
            // stream propagates to the caller.
            using (Stream stream = req.GetRequestStream())
            {
                stream.Write(byteArray, 0, byteArray.Length);
                stream.Close();
            }

            try
            {
                // 傳送並取得回應
                using (WebResponse resp = req.GetResponse())
                {

                    using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                    {
                        string output = sr.ReadToEnd();
                        if (!string.IsNullOrEmpty(output))
                        {
                            var jResult = JsonConvert.DeserializeObject<GlobalData>(output);
                            wResult.RetMsg = jResult.message;
                            wResult.RetCode = jResult.errorCode;
                            // Only the body's errorCode decides Success here, and the parsed
                            // GlobalData is discarded after its three fields are copied.
                            wResult.Success = wResult.RetCode == (int)ERRORCODE.SUCCESS;
                            if (!string.IsNullOrEmpty(jResult.exceptionMessage))
                            {
                                wResult.RetMsg = jResult.exceptionMessage;
                            }
                        }
                    }
                }
            }
            catch (System.Net.WebException wex)
            {
                wResult = ExceptionResponse.ReturnException(wex, wResult);
            }
            catch (Exception ex)
            {
                wResult.RetMsg = ex.Message;
            }


            return wResult;
        }
    }
}
