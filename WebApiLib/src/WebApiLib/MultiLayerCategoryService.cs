/*
 * Wraps the multi-layer category endpoints of a web API as blocking POST calls. Each call returns
 * a WebApiResult and hands the parsed JSON reply back through an out parameter. Every method joins
 * the base URL from the constructor with an endpoint path from WebApiUrl.multi_layer_category.
 * Inputs go as a form-encoded body, an object or string handed to CommonMethod.PostDataStream, or
 * query data handed to CommonMethod.QueryDataUri; GetToggledList sends only the token. The reply
 * text is deserialized with Json.NET, and its errorCode and message fill the WebApiResult. A
 * WebException is turned into the result by ExceptionResponse.ReturnException, while other
 * exceptions reach the caller.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net;
using System.Text;

namespace WebApiLib {

    /// <summary>
    /// The token is a parameter of every call rather than a field, so one instance can serve
    /// requests made with different tokens. The base URL is the only state the methods share, and
    /// none of them writes it. Each call creates, sends and reads its own WebRequest, so no call
    /// depends on another having run first.
    /// </summary>
    internal class MultiLayerCategoryService {

        /// <summary>
        /// Base address that every endpoint path is appended to by plain concatenation, with no
        /// separator added. One of the two parts must supply the slash: a base ending in "/v1" and
        /// a path "category/list" would join as "/v1category/list".
        /// </summary>
        private string strURL;

        /// <summary>
        /// Stores the base URL as given, with no check. A null value is treated as empty by the
        /// later string concatenation, leaving only the endpoint path as the request address.
        /// </summary>
        public MultiLayerCategoryService(string strURL) {
            this.strURL = strURL;
        }

        /// <summary>
        /// Fetches one layer of categories for the account, below parentCategoryGuid or at the root
        /// when that argument is the empty string. Unlike the other methods, it builds and
        /// configures the WebRequest itself instead of calling CommonMethod.CreateRequest. It
        /// writes its own form-encoded body. Its RetMsg is the server message as received, with no
        /// fallback text for an empty message.
        /// </summary>
        public WebApiResult GetOneLayerList(string strToken, string AccountGUID, string parentCategoryGuid, Boolean needMarkHasChild, out GetOneLayerListResult getOneLayerListResult) {

            // Assigned first so the caller gets a non-null, empty result object when the request
            // fails before a reply is parsed. Deserialization below replaces this object only on
            // the success path.
            getOneLayerListResult = new GetOneLayerListResult();
            WebApiResult webApiResult = new WebApiResult();

            // Starts as false; the parsing step below is the only place in this method that can
            // set it true.
            webApiResult.Success = false;
            try {
                // Full endpoint address: base URL immediately followed by the path constant.
                string strReq = strURL + WebApiUrl.multi_layer_category.GetOneLayerList;

                WebRequest wr = WebRequest.Create(strReq);
                // Declares the body as form-encoded, which matches the key=value&key=value string
                // built below.
                wr.ContentType = "application/x-www-form-urlencoded";
                wr.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                // The single-string overload of Headers.Add takes "name:value" and splits it at
                // the first colon, so this yields an X-Auth-Token header whose value is the token.
                wr.Headers.Add("X-Auth-Token:" + strToken);
                wr.Method = "POST";
                string postData = string.Empty;
                // Only the exact empty string drops the parent key. With account A, parent "" and
                // needMarkHasChild true, the body is accountGuid=A&needMarkHasChild=True. With
                // parent P, it is accountGuid=A&parentCategoryGuid=P&needMarkHasChild=True. A null
                // parent is not equal to "", so it takes this branch and is formatted as an empty
                // value. Boolean.ToString gives "True" or "False" with a capital letter. Values
                // are inserted without URL encoding, so they must already be form-safe, as plain
                // GUID text is.
                if ("" != parentCategoryGuid) {
                    postData = string.Format("accountGuid={0}&parentCategoryGuid={1}&needMarkHasChild={2}", AccountGUID, parentCategoryGuid, needMarkHasChild.ToString());
                }
                else {
                    postData = string.Format("accountGuid={0}&needMarkHasChild={1}", AccountGUID, needMarkHasChild.ToString());
                }

                // The form string is sent as UTF-8 bytes, written to the request stream in one
                // call.
                Byte[] byteArray = Encoding.UTF8.GetBytes(postData);
                // Opening the request stream can itself raise a WebException, for example when the
                // host cannot be reached. That exception lands in the same catch as failures from
                // GetResponse.
                Stream requestStream = wr.GetRequestStream();
                requestStream.Write(byteArray, 0, byteArray.Length);
                // Closing the stream finishes the body; it has to happen before GetResponse is
                // called for this request.
                requestStream.Close();
                // The timeout is set before GetResponse, which blocks until the reply arrives or
                // the limit passes. GlobalSetting.TimeOutMilliSecond is shared by every method
                // here, so changing it affects all of them.
                wr.Timeout = GlobalSetting.TimeOutMilliSecond;
                // HttpWebRequest raises WebException here for a timeout, a connection failure or a
                // non-success HTTP status. Such a case never reaches the parsing code and goes
                // straight to the catch.
                WebResponse webResponse = wr.GetResponse();

                if (webResponse != null) {
                    StreamReader sr = new StreamReader(webResponse.GetResponseStream());

                    if (sr != null) {
                        // The whole reply body is read into one string. That string is both parsed
                        // and kept verbatim in RowData, so callers can still see fields the result
                        // type does not map.
                        string strResponse = sr.ReadToEnd();
                        // Replaces the default result object set at the top. Malformed JSON raises
                        // a Json.NET exception, which is not a WebException and so propagates to
                        // the caller.
                        getOneLayerListResult = JsonConvert.DeserializeObject<GetOneLayerListResult>(strResponse);

                        // Success depends on the application-level errorCode in the JSON, not only
                        // on HTTP success. An HTTP 200 reply carrying errorCode 500 gives Success
                        // false and RetCode 500, while errorCode 200 gives Success true.
                        webApiResult.Success = getOneLayerListResult.errorCode == (int)ERRORCODE.SUCCESS;
                        webApiResult.RetCode = getOneLayerListResult.errorCode;
                        webApiResult.RetMsg = getOneLayerListResult.message;
                        webApiResult.RowData = strResponse;
                    }
                }

            }
            catch (WebException ex) {
                // The current result is passed in and the returned value replaces it. Whatever
                // ReturnException produces is exactly what the caller receives for a transport or
                // HTTP failure.
                webApiResult = ExceptionResponse.ReturnException(ex, webApiResult);
            }
            finally {

            }

            return webApiResult;
        }

        /// <summary>
        /// Posts a CategoriesMultiLayerVo to the add-or-set endpoint through the shared helpers, in
        /// the same order as the other body-posting methods. The request is created and the body
        /// written, the stream is closed, and the timeout is set before the response is read. As in
        /// GetOneLayerList, RetMsg takes the server message unchanged, without the empty-message
        /// fallback that later methods use.
        /// </summary>
        public WebApiResult AddOrSetCategoriesMultiLayer(string strToken, CategoriesMultiLayerVo aCategoriesMultiLayerVo, out CategoriesMultiLayerResult getCategoriesMultiLayerResult) {

            getCategoriesMultiLayerResult = new CategoriesMultiLayerResult();
            WebApiResult webApiResult = new WebApiResult();

            webApiResult.Success = false;
            try {
                string strReq = strURL + WebApiUrl.multi_layer_category.AddOrSetCategoriesMultiLayer;

                WebRequest wr = null;
                // wr starts null and is filled in by CreateRequest through ref. The token and the
                // POST method are handed to that helper here rather than being set on the request
                // directly.
                CommonMethod.CreateRequest(strReq, strToken, CommonMethod.MethodType.POST, ref wr);
                Stream requestStream = null;
                // requestStream is passed by ref and is closed on the next line. PostDataStream
                // must therefore leave it holding an open stream, or the Close call throws before
                // any response is requested.
                CommonMethod.PostDataStream(wr, aCategoriesMultiLayerVo, ref requestStream);
                requestStream.Close();
                wr.Timeout = GlobalSetting.TimeOutMilliSecond;
                WebResponse webResponse = wr.GetResponse();

                if (webResponse != null) {
                    StreamReader sr = new StreamReader(webResponse.GetResponseStream());

                    if (sr != null) {
                        string strResponse = sr.ReadToEnd();
                        getCategoriesMultiLayerResult = JsonConvert.DeserializeObject<CategoriesMultiLayerResult>(strResponse);

                        // Same rule as the other methods: only errorCode 200 in the parsed reply
                        // marks the call as successful.
                        webApiResult.Success = getCategoriesMultiLayerResult.errorCode == (int)ERRORCODE.SUCCESS;
                        webApiResult.RetCode = getCategoriesMultiLayerResult.errorCode;
                        webApiResult.RetMsg = getCategoriesMultiLayerResult.message;
                        webApiResult.RowData = strResponse;
                    }
                }

            }
            catch (WebException ex) {
                webApiResult = ExceptionResponse.ReturnException(ex, webApiResult);
            }
            finally {

            }

            return webApiResult;
        }

        /// <summary>
        /// Creates a category from a CreateCategoryVo posted as the request body, and parses the
        /// reply into CreateCateResult. From this method onward, each method replaces an empty
        /// server message with the text ErrorProc gives for the error code.
        /// </summary>
        public WebApiResult CreateCategory(string strToken, CreateCategoryVo aCreateCategoryVo, out CreateCateResult resultData) {

            resultData = new CreateCateResult();
            WebApiResult webApiResult = new WebApiResult();

            webApiResult.Success = false;
            try {
                string strReq = strURL + WebApiUrl.multi_layer_category.CreateCategory;

                WebRequest wr = null;
                CommonMethod.CreateRequest(strReq, strToken, CommonMethod.MethodType.POST, ref wr);
                Stream requestStream = null;
                CommonMethod.PostDataStream(wr, aCreateCategoryVo, ref requestStream);
                requestStream.Close();
                wr.Timeout = GlobalSetting.TimeOutMilliSecond;
                WebResponse webResponse = wr.GetResponse();

                if (webResponse != null) {
                    StreamReader sr = new StreamReader(webResponse.GetResponseStream());

                    if (sr != null) {
                        string strResponse = sr.ReadToEnd();
                        resultData = JsonConvert.DeserializeObject<CreateCateResult>(strResponse);

                        webApiResult.Success = resultData.errorCode == (int)ERRORCODE.SUCCESS;
                        webApiResult.RetCode = resultData.errorCode;
                        // The fallback applies only when the message is exactly "". A null message
                        // is not equal to "" and is passed through as null. For example, errorCode
                        // 500 with message "" gets GetErrorMsg(500), while errorCode 500 with
                        // message "x" keeps "x".
                        webApiResult.RetMsg = (resultData.message == "") ? ErrorProc.GetErrorMsg(resultData.errorCode) : resultData.message;
                        webApiResult.RowData = strResponse;
                    }
                }

            }
            catch (WebException ex) {
                webApiResult = ExceptionResponse.ReturnException(ex, webApiResult);
            }
            finally {

            }

            return webApiResult;
        }

        /// <summary>
        /// Deletes one category identified by categoryGuid. Its only input travels as query data
        /// rather than a body, so no request stream is opened between creating the request and
        /// calling GetResponse. The reply is parsed as the generic GlobalData type, whose errorCode
        /// and message drive the result.
        /// </summary>
        public WebApiResult DeleteCategory(string strToken, string categoryGuid, out GlobalData aGlobalData) {

            aGlobalData = new GlobalData();
            WebApiResult webApiResult = new WebApiResult();

            webApiResult.Success = false;
            try {
                // The GUID is formatted without URL encoding, so it must already be query-safe, as
                // plain GUID text is.
                string sData = string.Format("categoryGuid={0}", categoryGuid);
                string strReq = strURL + WebApiUrl.multi_layer_category.DeleteCategory;
                // strReq is passed by ref and must be final before CreateRequest runs on the next
                // lines. The request is created from whatever address this call leaves in strReq.
                CommonMethod.QueryDataUri(ref strReq, sData);

                WebRequest wr = null;
                CommonMethod.CreateRequest(strReq, strToken, CommonMethod.MethodType.POST, ref wr);
                wr.Timeout = GlobalSetting.TimeOutMilliSecond;
                WebResponse webResponse = wr.GetResponse();

                if (webResponse != null) {
                    StreamReader sr = new StreamReader(webResponse.GetResponseStream());

                    if (sr != null) {
                        string strResponse = sr.ReadToEnd();
                        aGlobalData = JsonConvert.DeserializeObject<GlobalData>(strResponse);

                        webApiResult.Success = aGlobalData.errorCode == (int)ERRORCODE.SUCCESS;
                        webApiResult.RetCode = aGlobalData.errorCode;
                        webApiResult.RetMsg = (aGlobalData.message == "") ? ErrorProc.GetErrorMsg(aGlobalData.errorCode) : aGlobalData.message;
                        webApiResult.RowData = strResponse;
                    }
                }

            }
            catch (WebException ex) {
                webApiResult = ExceptionResponse.ReturnException(ex, webApiResult);
            }
            finally {

            }

            return webApiResult;
        }

        /// <summary>
        /// Requests all categories of an account by sending accountGuid as query data, with no body
        /// written here. The reply is parsed into GetOneLayerListResult, the same type
        /// GetOneLayerList fills, so callers can read both replies through one shape.
        /// </summary>
        public WebApiResult GetAllByAccount(string strToken, string accountGuid, out GetOneLayerListResult resultData) {

            resultData = new GetOneLayerListResult();
            WebApiResult webApiResult = new WebApiResult();

            webApiResult.Success = false;
            try {
                string strReq = strURL + WebApiUrl.multi_layer_category.GetAllByAccount;
                // accountGuid is inserted without encoding; the string is built after the base
                // address but still before QueryDataUri uses it.
                string sData = string.Format("accountGuid={0}", accountGuid);
                CommonMethod.QueryDataUri(ref strReq, sData);

                WebRequest wr = null;
                CommonMethod.CreateRequest(strReq, strToken, CommonMethod.MethodType.POST, ref wr);
                wr.Timeout = GlobalSetting.TimeOutMilliSecond;
                WebResponse webResponse = wr.GetResponse();

                if (webResponse != null) {
                    StreamReader sr = new StreamReader(webResponse.GetResponseStream());

                    if (sr != null) {
                        string strResponse = sr.ReadToEnd();
                        // The same result type as GetOneLayerList. Unlike that method, this one
                        // applies the empty-message fallback to RetMsg.
                        resultData = JsonConvert.DeserializeObject<GetOneLayerListResult>(strResponse);

                        webApiResult.Success = resultData.errorCode == (int)ERRORCODE.SUCCESS;
                        webApiResult.RetCode = resultData.errorCode;
                        webApiResult.RetMsg = (resultData.message == "") ? ErrorProc.GetErrorMsg(resultData.errorCode) : resultData.message;
                        webApiResult.RowData = strResponse;
                    }
                }

            }
            catch (WebException ex) {
                webApiResult = ExceptionResponse.ReturnException(ex, webApiResult);
            }
            finally {

            }

            return webApiResult;
        }

        /// <summary>
        /// Calls the uncategorized shared-contact count endpoint with accountGuid as query data.
        /// The reply is parsed only as the generic GlobalData type. Any figure the server returns
        /// beyond errorCode and message is therefore reachable through GlobalData's own members or
        /// the raw JSON kept in RowData.
        /// </summary>
        public WebApiResult GetContactNumberSharedByAccountUncategory(string strToken, string accountGuid, out GlobalData aGlobalData) {

            aGlobalData = new GlobalData();
            WebApiResult webApiResult = new WebApiResult();

            webApiResult.Success = false;
            try {
                string strReq = strURL + WebApiUrl.multi_layer_category.GetContactNumberSharedByAccountUncategory;
                string sData = string.Format("accountGuid={0}", accountGuid);
                // The query string is applied to strReq before the request is created from it, the
                // same order as in DeleteCategory.
                CommonMethod.QueryDataUri(ref strReq, sData);

                WebRequest wr = null;
                CommonMethod.CreateRequest(strReq, strToken, CommonMethod.MethodType.POST, ref wr);
                wr.Timeout = GlobalSetting.TimeOutMilliSecond;
                WebResponse webResponse = wr.GetResponse();

                if (webResponse != null) {
                    StreamReader sr = new StreamReader(webResponse.GetResponseStream());

                    if (sr != null) {
                        string strResponse = sr.ReadToEnd();
                        aGlobalData = JsonConvert.DeserializeObject<GlobalData>(strResponse);

                        webApiResult.Success = aGlobalData.errorCode == (int)ERRORCODE.SUCCESS;
                        webApiResult.RetCode = aGlobalData.errorCode;
                        webApiResult.RetMsg = (aGlobalData.message == "") ? ErrorProc.GetErrorMsg(aGlobalData.errorCode) : aGlobalData.message;
                        webApiResult.RowData = strResponse;
                    }
                }

            }
            catch (WebException ex) {
                webApiResult = ExceptionResponse.ReturnException(ex, webApiResult);
            }
            finally {

            }

            return webApiResult;
        }

        /// <summary>
        /// Posts a GetContactNumberSharedByCategoriesVo as the body and parses the reply into
        /// GetContactNumberSharedByCategoriesResult. The flow matches CreateCategory step for step,
        /// including the empty-message fallback.
        /// </summary>
        public WebApiResult GetContactNumberSharedByCategories(string strToken, GetContactNumberSharedByCategoriesVo getContactNumberSharedByCategoriesVo, out GetContactNumberSharedByCategoriesResult resultData) {

            resultData = new GetContactNumberSharedByCategoriesResult();
            WebApiResult webApiResult = new WebApiResult();

            webApiResult.Success = false;
            try {
                string strReq = strURL + WebApiUrl.multi_layer_category.GetContactNumberSharedByCategories;

                WebRequest wr = null;
                CommonMethod.CreateRequest(strReq, strToken, CommonMethod.MethodType.POST, ref wr);
                Stream requestStream = null;
                CommonMethod.PostDataStream(wr, getContactNumberSharedByCategoriesVo, ref requestStream);
                requestStream.Close();
                wr.Timeout = GlobalSetting.TimeOutMilliSecond;
                WebResponse webResponse = wr.GetResponse();

                if (webResponse != null) {
                    StreamReader sr = new StreamReader(webResponse.GetResponseStream());

                    if (sr != null) {
                        string strResponse = sr.ReadToEnd();
                        resultData = JsonConvert.DeserializeObject<GetContactNumberSharedByCategoriesResult>(strResponse);

                        webApiResult.Success = resultData.errorCode == (int)ERRORCODE.SUCCESS;
                        webApiResult.RetCode = resultData.errorCode;
                        webApiResult.RetMsg = (resultData.message == "") ? ErrorProc.GetErrorMsg(resultData.errorCode) : resultData.message;
                        webApiResult.RowData = strResponse;
                    }
                }

            }
            catch (WebException ex) {
                webApiResult = ExceptionResponse.ReturnException(ex, webApiResult);
            }
            finally {

            }

            return webApiResult;
        }

        /// <summary>
        /// Posts a SharedContactsByAccountConfig object as the body and parses the reply into
        /// GetContactsSharedByAccountUncategoryResult. Every input the endpoint receives comes from
        /// that object; the only other value passed is the token.
        /// </summary>
        public WebApiResult GetContactsSharedByAccountUncategory(string strToken, SharedContactsByAccountConfig aContactGetByAccountData, out GetContactsSharedByAccountUncategoryResult resultData) {

            resultData = new GetContactsSharedByAccountUncategoryResult();
            WebApiResult webApiResult = new WebApiResult();

            webApiResult.Success = false;
            try {
                string strReq = strURL + WebApiUrl.multi_layer_category.GetContactsSharedByAccountUncategory;

                WebRequest wr = null;
                CommonMethod.CreateRequest(strReq, strToken, CommonMethod.MethodType.POST, ref wr);
                Stream requestStream = null;
                CommonMethod.PostDataStream(wr, aContactGetByAccountData, ref requestStream);
                requestStream.Close();
                wr.Timeout = GlobalSetting.TimeOutMilliSecond;
                WebResponse webResponse = wr.GetResponse();

                if (webResponse != null) {
                    StreamReader sr = new StreamReader(webResponse.GetResponseStream());

                    if (sr != null) {
                        string strResponse = sr.ReadToEnd();
                        resultData = JsonConvert.DeserializeObject<GetContactsSharedByAccountUncategoryResult>(strResponse);

                        webApiResult.Success = resultData.errorCode == (int)ERRORCODE.SUCCESS;
                        webApiResult.RetCode = resultData.errorCode;
                        webApiResult.RetMsg = (resultData.message == "") ? ErrorProc.GetErrorMsg(resultData.errorCode) : resultData.message;
                        webApiResult.RowData = strResponse;
                    }
                }

            }
            catch (WebException ex) {
                webApiResult = ExceptionResponse.ReturnException(ex, webApiResult);
            }
            finally {

            }

            return webApiResult;
        }

        /// <summary>
        /// Posts a GetContactsSharedByCategoryVo and parses the reply into
        /// GetContactsSharedByCategoryResult, with the same create, write, close, timeout and read
        /// sequence as the other body-posting methods.
        /// </summary>
        public WebApiResult GetContactsSharedByCategory(string strToken, GetContactsSharedByCategoryVo aGetContactsSharedByCategoryVo, out GetContactsSharedByCategoryResult resultData) {

            resultData = new GetContactsSharedByCategoryResult();
            WebApiResult webApiResult = new WebApiResult();

            webApiResult.Success = false;
            try {
                string strReq = strURL + WebApiUrl.multi_layer_category.GetContactsSharedByCategory;

                WebRequest wr = null;
                CommonMethod.CreateRequest(strReq, strToken, CommonMethod.MethodType.POST, ref wr);
                Stream requestStream = null;
                CommonMethod.PostDataStream(wr, aGetContactsSharedByCategoryVo, ref requestStream);
                requestStream.Close();
                wr.Timeout = GlobalSetting.TimeOutMilliSecond;
                WebResponse webResponse = wr.GetResponse();

                if (webResponse != null) {
                    StreamReader sr = new StreamReader(webResponse.GetResponseStream());

                    if (sr != null) {
                        string strResponse = sr.ReadToEnd();
                        resultData = JsonConvert.DeserializeObject<GetContactsSharedByCategoryResult>(strResponse);

                        webApiResult.Success = resultData.errorCode == (int)ERRORCODE.SUCCESS;
                        webApiResult.RetCode = resultData.errorCode;
                        webApiResult.RetMsg = (resultData.message == "") ? ErrorProc.GetErrorMsg(resultData.errorCode) : resultData.message;
                        webApiResult.RowData = strResponse;
                    }
                }

            }
            catch (WebException ex) {
                webApiResult = ExceptionResponse.ReturnException(ex, webApiResult);
            }
            finally {

            }

            return webApiResult;
        }

        /// <summary>
        /// Requests the category list used when moving movedCategoryGuid within the account, and
        /// parses it into GetOneLayerListResult. Unlike the other body-posting methods, it gives
        /// PostDataStream a preformatted form string instead of a value object. How that helper
        /// writes a string therefore decides what the server receives.
        /// </summary>
        public WebApiResult GetListForMove(string strToken, string accountGuid, string movedCategoryGuid, out GetOneLayerListResult resultData) {

            resultData = new GetOneLayerListResult();
            WebApiResult webApiResult = new WebApiResult();

            webApiResult.Success = false;
            try {
                string strReq = strURL + WebApiUrl.multi_layer_category.GetListForMove;

                WebRequest wr = null;
                CommonMethod.CreateRequest(strReq, strToken, CommonMethod.MethodType.POST, ref wr);
                // With account A and moved category M the string is
                // accountGuid=A&movedCategoryGuid=M. There is no empty-value branch as in
                // GetOneLayerList, so an empty or null movedCategoryGuid is still sent as
                // movedCategoryGuid= with nothing after it.
                string postData = string.Format("accountGuid={0}&movedCategoryGuid={1}", accountGuid, movedCategoryGuid);
                Stream requestStream = null;
                CommonMethod.PostDataStream(wr, postData, ref requestStream);
                requestStream.Close();
                wr.Timeout = GlobalSetting.TimeOutMilliSecond;
                WebResponse webResponse = wr.GetResponse();

                if (webResponse != null) {
                    StreamReader sr = new StreamReader(webResponse.GetResponseStream());

                    if (sr != null) {
                        string strResponse = sr.ReadToEnd();
                        resultData = JsonConvert.DeserializeObject<GetOneLayerListResult>(strResponse);

                        webApiResult.Success = resultData.errorCode == (int)ERRORCODE.SUCCESS;
                        webApiResult.RetCode = resultData.errorCode;
                        webApiResult.RetMsg = (resultData.message == "") ? ErrorProc.GetErrorMsg(resultData.errorCode) : resultData.message;
                        webApiResult.RowData = strResponse;
                    }
                }

            }
            catch (WebException ex) {
                webApiResult = ExceptionResponse.ReturnException(ex, webApiResult);
            }
            finally {

            }

            return webApiResult;
        }

        /// <summary>
        /// Takes no inputs besides the token: no query data is added and no body is written here.
        /// The token handed to CreateRequest is the only caller-specific value in the request. The
        /// reply is parsed into GetOneLayerListResult like the other list calls.
        /// </summary>
        public WebApiResult GetToggledList(string strToken, out GetOneLayerListResult resultData) {

            resultData = new GetOneLayerListResult();
            WebApiResult webApiResult = new WebApiResult();

            webApiResult.Success = false;
            try {
                string strReq = strURL + WebApiUrl.multi_layer_category.GetToggledList;

                WebRequest wr = null;
                CommonMethod.CreateRequest(strReq, strToken, CommonMethod.MethodType.POST, ref wr);
                // With no body to write, the timeout is set immediately after the request is
                // created.
                wr.Timeout = GlobalSetting.TimeOutMilliSecond;
                WebResponse webResponse = wr.GetResponse();

                if (webResponse != null) {
                    StreamReader sr = new StreamReader(webResponse.GetResponseStream());

                    if (sr != null) {
                        string strResponse = sr.ReadToEnd();
                        resultData = JsonConvert.DeserializeObject<GetOneLayerListResult>(strResponse);

                        webApiResult.Success = resultData.errorCode == (int)ERRORCODE.SUCCESS;
                        webApiResult.RetCode = resultData.errorCode;
                        webApiResult.RetMsg = (resultData.message == "") ? ErrorProc.GetErrorMsg(resultData.errorCode) : resultData.message;
                        webApiResult.RowData = strResponse;
                    }
                }

            }
            catch (WebException ex) {
                webApiResult = ExceptionResponse.ReturnException(ex, webApiResult);
            }
            finally {

            }

            return webApiResult;
        }

        /// <summary>
        /// Sends the moved category, the target parent and the owner GUIDs as query data, then
        /// parses the reply as GlobalData. No body is written, so the address alone carries all
        /// three values.
        /// </summary>
        public WebApiResult Categorymove(string strToken, string movedCategoryGuid, string targetParentCategoryGuid, string categoryOwnerGuid, out GlobalData resultData) {

            resultData = new GlobalData();
            WebApiResult webApiResult = new WebApiResult();

            webApiResult.Success = false;
            try {
                // With values M, T and O this yields
                // movedCategoryGuid=M&targetParentCategoryGuid=T&categoryOwnerGuid=O. None of them
                // is URL-encoded, and a null argument is formatted as an empty value.
                string sData = string.Format("movedCategoryGuid={0}&targetParentCategoryGuid={1}&categoryOwnerGuid={2}", movedCategoryGuid, targetParentCategoryGuid, categoryOwnerGuid);
                string strReq = strURL + WebApiUrl.multi_layer_category.Categorymove;
                CommonMethod.QueryDataUri(ref strReq, sData);

                WebRequest wr = null;
                CommonMethod.CreateRequest(strReq, strToken, CommonMethod.MethodType.POST, ref wr);
                wr.Timeout = GlobalSetting.TimeOutMilliSecond;
                WebResponse webResponse = wr.GetResponse();

                if (webResponse != null) {
                    StreamReader sr = new StreamReader(webResponse.GetResponseStream());

                    if (sr != null) {
                        string strResponse = sr.ReadToEnd();
                        resultData = JsonConvert.DeserializeObject<GlobalData>(strResponse);

                        webApiResult.Success = resultData.errorCode == (int)ERRORCODE.SUCCESS;
                        webApiResult.RetCode = resultData.errorCode;
                        webApiResult.RetMsg = (resultData.message == "") ? ErrorProc.GetErrorMsg(resultData.errorCode) : resultData.message;
                        webApiResult.RowData = strResponse;
                    }
                }

            }
            catch (WebException ex) {
                webApiResult = ExceptionResponse.ReturnException(ex, webApiResult);
            }
            finally {

            }

            return webApiResult;
        }

        /// <summary>
        /// Posts a SetOrderForToggledCategoriesVo and parses the reply as GlobalData. Only
        /// errorCode, message and the raw JSON in RowData tell the caller how the server responded.
        /// </summary>
        public WebApiResult SetOrderForToggledCategories(string strToken, SetOrderForToggledCategoriesVo setOrderForToggledCategoriesVo, out GlobalData resultData) {

            resultData = new GlobalData();
            WebApiResult webApiResult = new WebApiResult();

            webApiResult.Success = false;
            try {
                string strReq = strURL + WebApiUrl.multi_layer_category.SetOrderForToggledCategories;

                WebRequest wr = null;
                CommonMethod.CreateRequest(strReq, strToken, CommonMethod.MethodType.POST, ref wr);
                Stream requestStream = null;
                CommonMethod.PostDataStream(wr, setOrderForToggledCategoriesVo, ref requestStream);
                requestStream.Close();
                wr.Timeout = GlobalSetting.TimeOutMilliSecond;
                WebResponse webResponse = wr.GetResponse();

                if (webResponse != null) {
                    StreamReader sr = new StreamReader(webResponse.GetResponseStream());

                    if (sr != null) {
                        string strResponse = sr.ReadToEnd();
                        resultData = JsonConvert.DeserializeObject<GlobalData>(strResponse);

                        webApiResult.Success = resultData.errorCode == (int)ERRORCODE.SUCCESS;
                        webApiResult.RetCode = resultData.errorCode;
                        webApiResult.RetMsg = (resultData.message == "") ? ErrorProc.GetErrorMsg(resultData.errorCode) : resultData.message;
                        webApiResult.RowData = strResponse;
                    }
                }

            }
            catch (WebException ex) {
                webApiResult = ExceptionResponse.ReturnException(ex, webApiResult);
            }
            finally {

            }

            return webApiResult;
        }

        /// <summary>
        /// Posts a ToggleCategoriesVo and parses the reply as GlobalData, using the same
        /// body-posting sequence as SetOrderForToggledCategories.
        /// </summary>
        public WebApiResult ToggleCategories(string strToken, ToggleCategoriesVo aToggleCategoriesVo, out GlobalData resultData) {

            resultData = new GlobalData();
            WebApiResult webApiResult = new WebApiResult();

            webApiResult.Success = false;
            try {
                string strReq = strURL + WebApiUrl.multi_layer_category.ToggleCategories;

                WebRequest wr = null;
                CommonMethod.CreateRequest(strReq, strToken, CommonMethod.MethodType.POST, ref wr);
                Stream requestStream = null;
                CommonMethod.PostDataStream(wr, aToggleCategoriesVo, ref requestStream);
                requestStream.Close();
                wr.Timeout = GlobalSetting.TimeOutMilliSecond;
                WebResponse webResponse = wr.GetResponse();

                if (webResponse != null) {
                    StreamReader sr = new StreamReader(webResponse.GetResponseStream());

                    if (sr != null) {
                        string strResponse = sr.ReadToEnd();
                        resultData = JsonConvert.DeserializeObject<GlobalData>(strResponse);

                        webApiResult.Success = resultData.errorCode == (int)ERRORCODE.SUCCESS;
                        webApiResult.RetCode = resultData.errorCode;
                        webApiResult.RetMsg = (resultData.message == "") ? ErrorProc.GetErrorMsg(resultData.errorCode) : resultData.message;
                        webApiResult.RowData = strResponse;
                    }
                }

            }
            catch (WebException ex) {
                webApiResult = ExceptionResponse.ReturnException(ex, webApiResult);
            }
            finally {

            }

            return webApiResult;
        }

        /// <summary>
        /// Renames a category by sending categoryGuid and the new name as query data, with no body,
        /// and reads the reply as GlobalData.
        /// </summary>
        public WebApiResult UpdateCategoryName(string strToken, string categoryGuid, string categoryName, out GlobalData resultData) {

            resultData = new GlobalData();
            WebApiResult webApiResult = new WebApiResult();

            webApiResult.Success = false;
            try {
                string strReq = strURL + WebApiUrl.multi_layer_category.UpdateCategoryName;
                // Only the name is URL-encoded, because it is free text. WebUtility.UrlEncode
                // turns "A & B" into A+%26+B, so the ampersand cannot split the query into an
                // extra parameter and the space survives as a plus sign. The GUID is inserted as
                // given.
                string sData = string.Format("categoryGuid={0}&categoryName={1}", categoryGuid, WebUtility.UrlEncode(categoryName));
                CommonMethod.QueryDataUri(ref strReq, sData);

                WebRequest wr = null;
                CommonMethod.CreateRequest(strReq, strToken, CommonMethod.MethodType.POST, ref wr);
                wr.Timeout = GlobalSetting.TimeOutMilliSecond;
                WebResponse webResponse = wr.GetResponse();

                if (webResponse != null) {
                    StreamReader sr = new StreamReader(webResponse.GetResponseStream());

                    if (sr != null) {
                        string strResponse = sr.ReadToEnd();
                        resultData = JsonConvert.DeserializeObject<GlobalData>(strResponse);

                        webApiResult.Success = resultData.errorCode == (int)ERRORCODE.SUCCESS;
                        webApiResult.RetCode = resultData.errorCode;
                        webApiResult.RetMsg = (resultData.message == "") ? ErrorProc.GetErrorMsg(resultData.errorCode) : resultData.message;
                        webApiResult.RowData = strResponse;
                    }
                }

            }
            catch (WebException ex) {
                webApiResult = ExceptionResponse.ReturnException(ex, webApiResult);
            }
            finally {

            }

            return webApiResult;
        }

        /// <summary>
        /// Posts a CreateWithLayersVo as the body and reads the reply as GlobalData. The flow is
        /// identical to CreateCategory apart from the endpoint path, the value object type and the
        /// result type.
        /// </summary>
        public WebApiResult CreatWithLayers(string strToken, CreateWithLayersVo aCreateWithLayersVo, out GlobalData resultData) {

            resultData = new GlobalData();
            WebApiResult webApiResult = new WebApiResult();

            webApiResult.Success = false;
            try {
                string strReq = strURL + WebApiUrl.multi_layer_category.CreatWithLayers;

                WebRequest wr = null;
                CommonMethod.CreateRequest(strReq, strToken, CommonMethod.MethodType.POST, ref wr);
                Stream requestStream = null;
                CommonMethod.PostDataStream(wr, aCreateWithLayersVo, ref requestStream);
                requestStream.Close();
                wr.Timeout = GlobalSetting.TimeOutMilliSecond;
                WebResponse webResponse = wr.GetResponse();

                if (webResponse != null) {
                    StreamReader sr = new StreamReader(webResponse.GetResponseStream());

                    if (sr != null) {
                        string strResponse = sr.ReadToEnd();
                        resultData = JsonConvert.DeserializeObject<GlobalData>(strResponse);

                        webApiResult.Success = resultData.errorCode == (int)ERRORCODE.SUCCESS;
                        webApiResult.RetCode = resultData.errorCode;
                        webApiResult.RetMsg = (resultData.message == "") ? ErrorProc.GetErrorMsg(resultData.errorCode) : resultData.message;
                        webApiResult.RowData = strResponse;
                    }
                }

            }
            catch (WebException ex) {
                webApiResult = ExceptionResponse.ReturnException(ex, webApiResult);
            }
            finally {

            }

            return webApiResult;
        }

        /// <summary>
        /// Looks up a category by name under the given owner and parent, sending all three as query
        /// data, and parses the reply into GetByNameResult. Unlike GetOneLayerList, an empty or
        /// null parentCategoryGuid is not dropped and is sent as parentCategoryGuid= with no value.
        /// </summary>
        public WebApiResult GetByName(string strToken, string categoryName, string categoryOwnerGuid, string parentCategoryGuid, out GetByNameResult resultData) {

            resultData = new GetByNameResult();
            WebApiResult webApiResult = new WebApiResult();

            webApiResult.Success = false;
            try {
                string strReq = strURL + WebApiUrl.multi_layer_category.GetByName;
                // As in UpdateCategoryName, only the free-text name is URL-encoded. For name "a
                // b", owner O and parent P the data is
                // categoryName=a+b&categoryOwnerGuid=O&parentCategoryGuid=P.
                string sData = string.Format("categoryName={0}&categoryOwnerGuid={1}&parentCategoryGuid={2}", WebUtility.UrlEncode(categoryName), categoryOwnerGuid, parentCategoryGuid);
                CommonMethod.QueryDataUri(ref strReq, sData);

                WebRequest wr = null;
                CommonMethod.CreateRequest(strReq, strToken, CommonMethod.MethodType.POST, ref wr);
                wr.Timeout = GlobalSetting.TimeOutMilliSecond;
                WebResponse webResponse = wr.GetResponse();

                if (webResponse != null) {
                    StreamReader sr = new StreamReader(webResponse.GetResponseStream());

                    if (sr != null) {
                        string strResponse = sr.ReadToEnd();
                        // The reply is parsed into GetByNameResult, and the shared errorCode and
                        // message fields drive the result as in the other methods.
                        resultData = JsonConvert.DeserializeObject<GetByNameResult>(strResponse);

                        webApiResult.Success = resultData.errorCode == (int)ERRORCODE.SUCCESS;
                        webApiResult.RetCode = resultData.errorCode;
                        webApiResult.RetMsg = (resultData.message == "") ? ErrorProc.GetErrorMsg(resultData.errorCode) : resultData.message;
                        webApiResult.RowData = strResponse;
                    }
                }

            }
            catch (WebException ex) {
                webApiResult = ExceptionResponse.ReturnException(ex, webApiResult);
            }
            finally {

            }

            return webApiResult;
        }

        /// <summary>
        /// Application-level codes that the errorCode field of a reply is compared against. The
        /// cast to int in each method is needed because errorCode is compared as an int. SUCCESS
        /// (200) is the value that every method tests for.
        /// </summary>
        private enum ERRORCODE {
            SUCCESS = 200,
            UNKNOWEXCETION = 500,
        }
    }
}
