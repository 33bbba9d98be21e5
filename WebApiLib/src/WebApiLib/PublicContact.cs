/*
 * Wraps a set of contact-sharing HTTP endpoints as blocking calls, with one public method per
 * endpoint. Each method builds a POST to the constructor's base address plus a fixed path and adds
 * the caller's token as an X-Auth-Token header. Some methods also write a JSON body serialized
 * with Newtonsoft.Json. Each then reads the whole reply into its out parameter and a WebApiResult.
 * Success comes from the errorCode field inside the JSON body, not from the HTTP status. A
 * WebException becomes a failed WebApiResult, either through ExceptionResponse.ReturnException or
 * through an inline handler.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Text;

namespace WebApiLib
{
    /// <summary>
    /// Holds only the base address between calls. Each call also assigns the static
    /// ServicePointManager callback, which every request in the app domain shares, so using one
    /// instance does not isolate that setting.
    /// </summary>
    class PublicContactService
    {
        /// <summary>
        /// Base address that every endpoint path is appended to. The paths start with a slash, so a
        /// base ending in a slash gives a doubled slash, e.g. host/ becomes
        /// host//api/contact/public/...
        /// </summary>
        private string strURL;
        /// <summary>
        /// Stores the address as given, with no check or trimming. A malformed address only shows
        /// up when WebRequest.Create runs inside one of the calls.
        /// </summary>
        public PublicContactService(string strURL)
        {
            this.strURL = strURL;
        }

        /// <summary>
        /// Codes compared against the errorCode field of the JSON reply, not the HTTP status line.
        /// The methods here test that field only against SUCCESS.
        /// </summary>
        private enum ERRORCODE
        {
            SUCCESS = 200,
            UNKNOWEXCETION = 500
        };

        /// <summary>
        /// Posts the contact GUIDs as a JSON array, e.g. ["a","b"], and parses the reply as
        /// GlobalData. globalData is non-null only if a reply body was read and parsed. The
        /// returned Success is true only when that body's errorCode equals 200.
        /// </summary>
        public WebApiResult DownloadSharedContactsWithTheirCategories(string strToken, List<string> list_ContactGuid, out GlobalData globalData)
        {
            // Cleared first so the caller sees null whenever the call fails before a reply body is
            // parsed.
            globalData = null;
            WebApiResult retResult = new WebApiResult();
            // Assigned on every call to the static ServicePointManager, so it governs all later
            // HTTPS requests in the process. The lambda accepts a server certificate only when no
            // SSL policy errors were reported.
            ServicePointManager.ServerCertificateValidationCallback =
                                        (sender, certificate, chain, sslPolicyErrors) => { return sslPolicyErrors == SslPolicyErrors.None; };
            // Starts as failure, so any path that never reaches the parse step reports false.
            retResult.Success = false;

            String url = strURL + "/api/contact/public/download_shared_contacts_with_their_categories";
            // WebRequest.Create chooses the request type from the URL scheme. For http and https
            // it yields an HTTP request, which the inline catch handlers further down depend on
            // when they cast Response to HttpWebResponse.
            WebRequest myReq = WebRequest.Create(url);
            myReq.ContentType = "application/json";
            myReq.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
            // The token is passed as a single "name:value" string, and Headers.Add splits it at
            // the colon into the X-Auth-Token header.
            myReq.Headers.Add("X-Auth-Token:" + strToken);
            myReq.Method = "POST";
            // An empty list serializes to [] and is still sent. A null list serializes to the JSON
            // literal null.
            string jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(list_ContactGuid);
            byte[] result = Encoding.UTF8.GetBytes(jsonString);
            try
            {
                // The body must be written and the stream closed before GetResponse, which
                // completes the request and waits for the reply.
                Stream sm = myReq.GetRequestStream();
                sm.Write(result, 0, result.Length);
                sm.Close();

                // Read from GlobalSetting on every call, so a change there takes effect on the
                // next request.
                myReq.Timeout = GlobalSetting.TimeOutMilliSecond;
                // Throws WebException for HTTP error statuses and for transport failures. Those
                // cases go to the catch below instead of producing a parsed reply.
                WebResponse wr = myReq.GetResponse();
                if (wr != null)
                {
                    StreamReader sr = new StreamReader(wr.GetResponseStream());
                    if (sr != null)
                    {
                        string returnResult = sr.ReadToEnd();
                        // Only WebException is caught around this parse, so any exception thrown
                        // while deserializing the body reaches the caller.
                        globalData = Newtonsoft.Json.JsonConvert.DeserializeObject<GlobalData>(returnResult);
                        // Example: a body of {"errorCode":200,"message":"ok"} gives Success true
                        // and RetCode 200. An HTTP 200 reply whose body says errorCode 403 gives
                        // Success false and RetCode 403, with the server's message in RetMsg.
                        retResult.Success = (globalData.errorCode == (int)ERRORCODE.SUCCESS) ? true : false;
                        retResult.RetCode = globalData.errorCode;
                        retResult.RetMsg = globalData.message;
                        // The raw JSON text is kept alongside the typed object so callers can
                        // re-read the reply as text.
                        retResult.RowData = returnResult;
                    }
                }
            }
            catch (WebException err)
            {
                // Passes the exception and the current result to
                // ExceptionResponse.ReturnException, whose return value replaces retResult. The
                // out parameter stays null on this path.
                retResult = ExceptionResponse.ReturnException(err, retResult);
            }
            return retResult;
        }

        /// <summary>
        /// Same flow as the download call but with no request body, so the token header is the only
        /// per-call input. The reply is parsed as ContactSharedAccountsInfo.
        /// </summary>
        public WebApiResult GetAccountsShareToMe(string strToken, out ContactSharedAccountsInfo contactSharedAccountsInfo)
        {
            contactSharedAccountsInfo = null;
            WebApiResult retResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
                                        (sender, certificate, chain, sslPolicyErrors) => { return sslPolicyErrors == SslPolicyErrors.None; };
            retResult.Success = false;

            String url = strURL + "/api/contact/public/get_accounts_share_to_me";
            WebRequest myReq = WebRequest.Create(url);
            myReq.ContentType = "application/json";
            myReq.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
            myReq.Headers.Add("X-Auth-Token:" + strToken);
            myReq.Method = "POST";
            try
            {
                // No request stream is opened, so GetResponse sends the POST with an empty body.
                myReq.Timeout = GlobalSetting.TimeOutMilliSecond;
                WebResponse wr = myReq.GetResponse();
                if (wr != null)
                {
                    StreamReader sr = new StreamReader(wr.GetResponseStream());
                    string returnResult = sr.ReadToEnd();
                    contactSharedAccountsInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<ContactSharedAccountsInfo>(returnResult);
                    // Success again follows the errorCode inside the body, not the HTTP status
                    // that GetResponse accepted.
                    retResult.Success = (contactSharedAccountsInfo.errorCode == (int)ERRORCODE.SUCCESS) ? true : false;
                    retResult.RetCode = contactSharedAccountsInfo.errorCode;
                    retResult.RetMsg = contactSharedAccountsInfo.message;
                    retResult.RowData = returnResult;
                }
            }
            catch (WebException err)
            {
                retResult = ExceptionResponse.ReturnException(err, retResult);
            }
            return retResult;
        }

        /// <summary>
        /// Posts a JSON array of account GUIDs and parses the reply as SharedContactData. The out
        /// value and Success follow the same rules as in the download call.
        /// </summary>
        public WebApiResult GetContactNumberSharedByAccounts(string strToken, List<string> list_AccountGuids, out SharedContactData sharedContactData)
        {
            sharedContactData = null;
            WebApiResult retResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
                                        (sender, certificate, chain, sslPolicyErrors) => { return sslPolicyErrors == SslPolicyErrors.None; };
            retResult.Success = false;

            String url = strURL + "/api/contact/public/get_contact_number_shared_by_accounts";
            WebRequest myReq = WebRequest.Create(url);
            myReq.ContentType = "application/json";
            myReq.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
            myReq.Headers.Add("X-Auth-Token:" + strToken);
            myReq.Method = "POST";
            string jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(list_AccountGuids);
            byte[] result = Encoding.UTF8.GetBytes(jsonString);
            try
            {
                // Written before GetResponse for the same reason as in the download call. A
                // connection failure while opening this stream throws WebException, which the
                // catch below handles.
                Stream sm = myReq.GetRequestStream();
                sm.Write(result, 0, result.Length);
                sm.Close();

                myReq.Timeout = GlobalSetting.TimeOutMilliSecond;
                WebResponse wr = myReq.GetResponse();
                if (wr != null)
                {
                    StreamReader sr = new StreamReader(wr.GetResponseStream());
                    string returnResult = sr.ReadToEnd();
                    sharedContactData = Newtonsoft.Json.JsonConvert.DeserializeObject<SharedContactData>(returnResult);
                    retResult.Success = (sharedContactData.errorCode == (int)ERRORCODE.SUCCESS) ? true : false;
                    retResult.RetCode = sharedContactData.errorCode;
                    retResult.RetMsg = sharedContactData.message;
                    retResult.RowData = returnResult;
                }
            }
            catch (WebException err)
            {
                retResult = ExceptionResponse.ReturnException(err, retResult);
            }
            return retResult;
        }

        /// <summary>
        /// Bodiless POST whose reply is parsed as GlobalData. It has the same structure as
        /// GetContactNumberSharedByAllSubordinates except for the endpoint path.
        /// </summary>
        public WebApiResult GetContactNumberSharedByAll(string strToken, out GlobalData globalData)
        {
            globalData = null;
            WebApiResult retResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
                                        (sender, certificate, chain, sslPolicyErrors) => { return sslPolicyErrors == SslPolicyErrors.None; };
            retResult.Success = false;

            String url = strURL + "/api/contact/public/get_contact_number_shared_by_all";
            WebRequest myReq = WebRequest.Create(url);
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
                        string returnResult = sr.ReadToEnd();
                        globalData = Newtonsoft.Json.JsonConvert.DeserializeObject<GlobalData>(returnResult);
                        retResult.Success = (globalData.errorCode == (int)ERRORCODE.SUCCESS) ? true : false;
                        retResult.RetCode = globalData.errorCode;
                        retResult.RetMsg = globalData.message;
                        retResult.RowData = returnResult;
                    }
                }
            }
            catch (WebException err)
            {
                retResult = ExceptionResponse.ReturnException(err, retResult);
            }
            return retResult;
        }

        /// <summary>
        /// Differs from GetContactNumberSharedByAll only in the path it posts to, and both fill a
        /// GlobalData out parameter.
        /// </summary>
        public WebApiResult GetContactNumberSharedByAllSubordinates(string strToken, out GlobalData globalData)
        {
            globalData = null;
            WebApiResult retResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
                                        (sender, certificate, chain, sslPolicyErrors) => { return sslPolicyErrors == SslPolicyErrors.None; };
            retResult.Success = false;

            String url = strURL + "/api/contact/public/get_contact_number_shared_by_all_subordinates";
            WebRequest myReq = WebRequest.Create(url);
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
                        string returnResult = sr.ReadToEnd();
                        globalData = Newtonsoft.Json.JsonConvert.DeserializeObject<GlobalData>(returnResult);
                        retResult.Success = (globalData.errorCode == (int)ERRORCODE.SUCCESS) ? true : false;
                        retResult.RetCode = globalData.errorCode;
                        retResult.RetMsg = globalData.message;
                        retResult.RowData = returnResult;
                    }
                }
            }
            catch (WebException err)
            {
                retResult = ExceptionResponse.ReturnException(err, retResult);
            }
            return retResult;
        }
        /// <summary>
        /// Posts contact GUIDs and parses the reply as SharedContactData. Building the request sits
        /// inside the try block here, but only WebException is caught, so other exceptions still
        /// reach the caller.
        /// </summary>
        public WebApiResult GetDownloadStatusOfSharedContacts(string strToken, List<string> list_ContactGuids, out SharedContactData sharedContactData)
        {
            sharedContactData = null;
            WebApiResult retResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
                                        (sender, certificate, chain, sslPolicyErrors) => { return sslPolicyErrors == SslPolicyErrors.None; };
            retResult.Success = false;

            try
            {
                String url = strURL + "/api/contact/public/get_download_status_of_shared_contacts";
                WebRequest myReq = WebRequest.Create(url);
                myReq.ContentType = "application/json";
                myReq.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                myReq.Headers.Add("X-Auth-Token:" + strToken);
                myReq.Method = "POST";

                // The list alone is the body, with no wrapping object, so the endpoint receives a
                // bare JSON array.
                string jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(list_ContactGuids);

                byte[] result = Encoding.UTF8.GetBytes(jsonString);

                Stream sm = myReq.GetRequestStream();
                sm.Write(result, 0, result.Length);
                sm.Close();

                myReq.Timeout = GlobalSetting.TimeOutMilliSecond;
                WebResponse wr = myReq.GetResponse();
                if (wr != null)
                {
                    StreamReader sr = new StreamReader(wr.GetResponseStream());
                    if (sr != null)
                    {
                        string returnResult = sr.ReadToEnd();
                        sharedContactData = Newtonsoft.Json.JsonConvert.DeserializeObject<SharedContactData>(returnResult);
                        retResult.Success = (sharedContactData.errorCode == (int)ERRORCODE.SUCCESS) ? true : false;
                        retResult.RetCode = sharedContactData.errorCode;
                        retResult.RetMsg = sharedContactData.message;
                        retResult.RowData = returnResult;
                    }
                }
            }
            catch (WebException err)
            {
                retResult = ExceptionResponse.ReturnException(err, retResult);
            }
            return retResult;
        }

        /// <summary>
        /// Serializes a SharedContactsByAccountConfig object as the body and parses the reply as
        /// ContactSimpleInfo. Failures are handled inline instead of through ExceptionResponse, so
        /// the result fields are set directly in the catch.
        /// </summary>
        public WebApiResult GetSharedContactsOfAccount(string strToken, SharedContactsByAccountConfig sharedContactsByAccountConfig, out ContactSimpleInfo contactSimpleInfo)
        {
            contactSimpleInfo = null;
            WebApiResult retResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
                                        (sender, certificate, chain, sslPolicyErrors) => { return sslPolicyErrors == SslPolicyErrors.None; };
            retResult.Success = false;

            try
            {
                String url = strURL + "/api/contact/public/get_shared_contacts_of_account";
                WebRequest myReq = WebRequest.Create(url);
                myReq.ContentType = "application/json";
                myReq.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                myReq.Headers.Add("X-Auth-Token:" + strToken);
                myReq.Method = "POST";

                // Public properties of the config become JSON fields under Newtonsoft's default
                // naming, which uses property names unchanged. Renaming a property therefore
                // changes what the endpoint receives.
                string jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(sharedContactsByAccountConfig);

                byte[] result = Encoding.UTF8.GetBytes(jsonString);

                Stream sm = myReq.GetRequestStream();
                sm.Write(result, 0, result.Length);
                sm.Close();

                myReq.Timeout = GlobalSetting.TimeOutMilliSecond;
                WebResponse wr = myReq.GetResponse();
                if (wr != null)
                {
                    StreamReader sr = new StreamReader(wr.GetResponseStream());
                    if (sr != null)
                    {
                        string returnResult = sr.ReadToEnd();
                        contactSimpleInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<ContactSimpleInfo>(returnResult);
                        retResult.Success = (contactSimpleInfo.errorCode == (int)ERRORCODE.SUCCESS) ? true : false;
                        retResult.RetCode = contactSimpleInfo.errorCode;
                        retResult.RetMsg = contactSimpleInfo.message;
                        retResult.RowData = returnResult;
                    }
                }
            }
            catch (WebException wexp)
            {
                // Filled from the exception first, so a message is present before the branches
                // below overwrite it.
                retResult.RetMsg = wexp.Message;
                retResult.Success = false;
                // A non-null Response means the server answered with an error status. For example,
                // an HTTP 404 sets RetCode to 404 and RetMsg to the raw error body text instead of
                // the exception message.
                if (wexp.Response != null)
                {
                    // Disposing errorResponse after its body is read releases the connection held
                    // by the error reply.
                    using (var errorResponse = (HttpWebResponse)wexp.Response)
                    {
                        retResult.RetCode = (int)errorResponse.StatusCode;
                        using (StreamReader sr = new StreamReader(errorResponse.GetResponseStream()))
                        {
                            var returnResult = sr.ReadToEnd();
                            retResult.RetMsg = returnResult;
                            retResult.RetCode = (int)(((HttpWebResponse)wexp.Response) == null ? HttpStatusCode.NotImplemented : ((HttpWebResponse)wexp.Response).StatusCode);
                            retResult.Success = false;
                        }
                    }
                }
                else
                {
                    if (wexp != null)
                    {
                        // No server reply, e.g. a DNS failure or a timeout. RetCode becomes the
                        // WebExceptionStatus enum value and RetMsg the exception message, so
                        // RetCode on this path is not an HTTP status code.
                        retResult.RetCode = (int)wexp.Status;
                        retResult.RetMsg = wexp.Message;
                    }
                    else
                    {
                        retResult.RetMsg = "Server Not Connection";
                    }
                    retResult.Success = false;
                }
            }
            return retResult;
        }

        /// <summary>
        /// Sends the contact GUID in the query string rather than the body, and the POST carries no
        /// body. The value is concatenated as given, so it must already be URL-safe. A standard
        /// GUID string has only hex digits and hyphens and needs no escaping.
        /// </summary>
        public WebApiResult GetSharedStatusOfAllAccountsForPrivateContact(string strToken, string strContactGuid, out ContactSharedAccountsResult contactSharedAccountsResult)
        {
            contactSharedAccountsResult = null;
            WebApiResult retResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
                                        (sender, certificate, chain, sslPolicyErrors) => { return sslPolicyErrors == SslPolicyErrors.None; };
            retResult.Success = false;

            try
            {
                String url = strURL + "/api/contact/public/get_shared_status_of_all_accounts_for_private_contact" + string.Format("?contactGuid={0}", strContactGuid);
                WebRequest myReq = WebRequest.Create(url);
                myReq.ContentType = "application/json";
                myReq.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                myReq.Headers.Add("X-Auth-Token:" + strToken);
                myReq.Method = "POST";

                myReq.Timeout = GlobalSetting.TimeOutMilliSecond;
                WebResponse wr = myReq.GetResponse();
                if (wr != null)
                {
                    StreamReader sr = new StreamReader(wr.GetResponseStream());
                    if (sr != null)
                    {
                        string returnResult = sr.ReadToEnd();
                        // Parsed as ContactSharedAccountsResult, a different type from the
                        // ContactSharedAccountsInfo that GetAccountsShareToMe uses.
                        contactSharedAccountsResult = Newtonsoft.Json.JsonConvert.DeserializeObject<ContactSharedAccountsResult>(returnResult);
                        retResult.Success = (contactSharedAccountsResult.errorCode == (int)ERRORCODE.SUCCESS) ? true : false;
                        retResult.RetCode = contactSharedAccountsResult.errorCode;
                        retResult.RetMsg = contactSharedAccountsResult.message;
                        retResult.RowData = returnResult;
                    }
                }
            }
            catch (WebException err)
            {
                // Failure mapping is delegated to ExceptionResponse.ReturnException, and
                // contactSharedAccountsResult stays null.
                retResult = ExceptionResponse.ReturnException(err, retResult);
            }
            return retResult;
        }
        /// <summary>
        /// Posts a SetOwnerofContacts object and parses the reply as ContactSetCategoriesResult.
        /// Success is true only when the body's errorCode is 200.
        /// </summary>
        public WebApiResult setContactsOwner(string strToken, SetOwnerofContacts vSetOwnerofContacts, out ContactSetCategoriesResult contactSetCategoriesResult)
        {
            contactSetCategoriesResult = null;
            WebApiResult retResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
                                        (sender, certificate, chain, sslPolicyErrors) => { return sslPolicyErrors == SslPolicyErrors.None; };
            retResult.Success = false;

            try
            {
                String url = strURL + "/api/contact/public/set_owner_of_contacts";
                WebRequest myReq = WebRequest.Create(url);
                myReq.ContentType = "application/json";
                myReq.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                myReq.Headers.Add("X-Auth-Token:" + strToken);
                myReq.Method = "POST";

                string jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(vSetOwnerofContacts);

                byte[] result = Encoding.UTF8.GetBytes(jsonString);

                Stream sm = myReq.GetRequestStream();
                sm.Write(result, 0, result.Length);
                sm.Close();

                myReq.Timeout = GlobalSetting.TimeOutMilliSecond;
                WebResponse wr = myReq.GetResponse();
                if (wr != null)
                {
                    StreamReader sr = new StreamReader(wr.GetResponseStream());
                    if (sr != null)
                    {
                        string returnResult = sr.ReadToEnd();
                        // The out parameter receives the whole parsed reply, while retResult
                        // copies only its errorCode, its message and the raw text.
                        contactSetCategoriesResult = Newtonsoft.Json.JsonConvert.DeserializeObject<ContactSetCategoriesResult>(returnResult);
                        retResult.Success = (contactSetCategoriesResult.errorCode == (int)ERRORCODE.SUCCESS) ? true : false;
                        retResult.RetCode = contactSetCategoriesResult.errorCode;
                        retResult.RetMsg = contactSetCategoriesResult.message;
                        retResult.RowData = returnResult;
                    }
                }
            }
            catch (WebException err)
            {
                retResult = ExceptionResponse.ReturnException(err, retResult);
            }
            return retResult;
        }
        /// <summary>
        /// Posts a ContactShareAccounts object and parses the reply as GlobalData. Its catch
        /// handles failures inline like GetSharedContactsOfAccount, except that it does not copy
        /// wexp.Message first. Both branches still set RetCode, RetMsg and Success.
        /// </summary>
        public WebApiResult SharedContactsToAccounts(string strToken, ContactShareAccounts contactShareAccount, out GlobalData globalData)
        {
            globalData = null;
            WebApiResult retResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
                                        (sender, certificate, chain, sslPolicyErrors) => { return sslPolicyErrors == SslPolicyErrors.None; };
            retResult.Success = false;

            try
            {
                String url = strURL + "/api/contact/public/share_contacts_to_accounts";
                WebRequest myReq = WebRequest.Create(url);
                myReq.ContentType = "application/json";
                myReq.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                myReq.Headers.Add("X-Auth-Token:" + strToken);
                myReq.Method = "POST";

                // The whole ContactShareAccounts object becomes the body, and a null argument is
                // sent as the JSON literal null.
                string jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(contactShareAccount);

                byte[] result = Encoding.UTF8.GetBytes(jsonString);

                Stream sm = myReq.GetRequestStream();
                sm.Write(result, 0, result.Length);
                sm.Close();

                myReq.Timeout = GlobalSetting.TimeOutMilliSecond;
                WebResponse wr = myReq.GetResponse();
                if (wr != null)
                {
                    StreamReader sr = new StreamReader(wr.GetResponseStream());
                    if (sr != null)
                    {
                        string returnResult = sr.ReadToEnd();
                        globalData = Newtonsoft.Json.JsonConvert.DeserializeObject<GlobalData>(returnResult);
                        retResult.Success = (globalData.errorCode == (int)ERRORCODE.SUCCESS) ? true : false;
                        retResult.RetCode = globalData.errorCode;
                        retResult.RetMsg = globalData.message;
                        retResult.RowData = returnResult;
                    }
                }
            }
            catch (WebException wexp)
            {
                // Same two cases as the inline handler in GetSharedContactsOfAccount. An error
                // reply gives the HTTP status and the body text. A missing reply gives the
                // WebExceptionStatus value and the exception message.
                if (wexp.Response != null)
                {
                    using (var errorResponse = (HttpWebResponse)wexp.Response)
                    {
                        retResult.RetCode = (int)errorResponse.StatusCode;
                        using (StreamReader sr = new StreamReader(errorResponse.GetResponseStream()))
                        {
                            var returnResult = sr.ReadToEnd();
                            retResult.RetMsg = returnResult;
                            retResult.RetCode = (int)(((HttpWebResponse)wexp.Response) == null ? HttpStatusCode.NotImplemented : ((HttpWebResponse)wexp.Response).StatusCode);
                            retResult.Success = false;
                        }
                    }
                }
                else
                {
                    if (wexp != null)
                    {
                        retResult.RetCode = (int)wexp.Status;
                        retResult.RetMsg = wexp.Message;
                    }
                    else
                    {
                        retResult.RetMsg = "Server Not Connection";
                    }
                    retResult.Success = false;
                }
            }
            // globalData is non-null only if GetResponse returned and its body was parsed. Every
            // caught failure leaves it null.
            return retResult;
        }
    }
}
