/*
 * Wraps private-contact and notice endpoints of a web service in synchronous methods. Each method
 * builds one WebRequest from the base URL held by the instance, sends the caller's token in an
 * X-Auth-Token header, and writes a JSON, form-style or multipart body. It then reads the JSON
 * reply, parses it into a typed response with errorCode and message, copies those and the raw text
 * into a WebApiResult, and passes the typed object back through an out parameter that starts as
 * null. WebException failures become an HTTP status or WebExceptionStatus code plus a message.
 * Every method first replaces the process-wide ServicePointManager certificate callback, and the
 * instance holds no state beyond the base URL.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Text;
using System.Web;

namespace WebApiLib
{
    /// <summary>
    /// Each public method returns a WebApiResult describing the outcome and passes the parsed reply
    /// separately through its out parameter. A caller should check Success first and fall back to
    /// RetCode and RetMsg when it is false. The out value can still be non-null when Success is
    /// false, because the server may answer with a well-formed body carrying a non-200 errorCode.
    /// </summary>
    internal class PrivateContactService
    {
        /// <summary>
        /// Base address that every endpoint path is appended to by plain string concatenation. The
        /// paths all begin with a slash, so the base is expected without a trailing one; a trailing
        /// slash would produce a double slash in every URL.
        /// </summary>
        private string strURL;

        /// <summary>
        /// Stores the base URL without checking it. A null base concatenates as an empty string,
        /// which leaves a relative path that WebRequest.Create rejects with UriFormatException when
        /// the first call is made.
        /// </summary>
        public PrivateContactService(string strURL)
        {
            this.strURL = strURL;
        }

        /// <summary>
        /// Posts the serialized ContactSetCategories as JSON to the add_or_set_categories endpoint.
        /// The server's reply is parsed into ContactSetCategoriesResult and returned through the
        /// out parameter.
        /// </summary>
        public WebApiResult AddorSetCategories(string strToken, ContactSetCategories contactSetCategories,
            out ContactSetCategoriesResult contactSetCategoriesResult)
        {
            // Set to null first so that every path that fails before deserialization leaves the
            // caller with null rather than an unassigned value.
            contactSetCategoriesResult = null;
            var webApiResult = new WebApiResult();
            // ServicePointManager.ServerCertificateValidationCallback is static, so this
            // assignment affects every HttpWebRequest in the process, not just this one. The
            // lambda accepts a server certificate only when the platform reports
            // SslPolicyErrors.None. Each method in the class reassigns it, so a different callback
            // installed elsewhere is overwritten on the next call.
            ServicePointManager.ServerCertificateValidationCallback =
                (se, cert, chain, sslerror) => { return sslerror == SslPolicyErrors.None; };

            // Starts as false so that any exit not reaching the success branch reports failure
            // without extra assignments.
            webApiResult.Success = false;
            // The outer try catches WebException raised while creating the request or opening and
            // writing the request stream, for example when the host can't be reached. Failures
            // while waiting for or reading the response go to the inner catch instead.
            try
            {
                // The endpoint path is fixed, and the body carries all of the parameters.
                string url = strURL + "/api/contact/private/add_or_set_categories";

                WebRequest httpWebRequest = WebRequest.Create(url);
                httpWebRequest.ContentType = "application/json";
                // Headers.Add(string) parses the single argument as "name:value", so the token
                // follows the colon directly. An empty token yields a header with an empty value
                // rather than an exception.
                httpWebRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                httpWebRequest.Headers.Add("X-Auth-Token:" + strToken);
                httpWebRequest.Method = "POST";
                // Newtonsoft serializes with its default settings here: property names as declared
                // on ContactSetCategories and null members written out as null.
                string strPostData = JsonConvert.SerializeObject(contactSetCategories);
                byte[] bytes = Encoding.UTF8.GetBytes(strPostData);
                // Getting the request stream is the first step that contacts the server. A connect
                // or DNS failure throws here, before the timeout below has been set, and lands in
                // the outer catch.
                Stream requestStream = httpWebRequest.GetRequestStream();
                requestStream.Write(bytes, 0, bytes.Length);
                // Closing the stream completes the body so the response can be requested. The byte
                // count written is the UTF-8 length of the JSON; for example, a JSON text of 40
                // ASCII characters sends 40 bytes.
                requestStream.Close();
                try
                {
                    // GlobalSetting.TimeOutMilliSecond bounds the wait in GetResponse. When it
                    // expires, GetResponse throws a WebException with status Timeout and no
                    // response object.
                    httpWebRequest.Timeout = GlobalSetting.TimeOutMilliSecond;
                    // HttpWebRequest throws a WebException for HTTP error statuses such as 400 or
                    // 500, so reaching the next line means the server answered with a success
                    // status.
                    WebResponse webResponse = httpWebRequest.GetResponse();
                    if (webResponse != null)
                    {
                        StreamReader reader = new StreamReader(webResponse.GetResponseStream());
                        string res = reader.ReadToEnd();
                        contactSetCategoriesResult =
                            JsonConvert.DeserializeObject<ContactSetCategoriesResult>(res);
                        // Success depends on the errorCode inside the JSON body, not on the HTTP
                        // status. An HTTP 200 reply whose body holds errorCode 404 gives Success
                        // false, RetCode 404 and RetMsg from the body's message field.
                        webApiResult.Success = contactSetCategoriesResult.errorCode == (int)ERRORCODE.SUCCESS;
                        webApiResult.RetCode = contactSetCategoriesResult.errorCode;
                        webApiResult.RetMsg = contactSetCategoriesResult.message;
                        // The unparsed reply text is kept so that callers can read fields that
                        // ContactSetCategoriesResult doesn't map.
                        webApiResult.RowData = res;
                    }
                }
                catch (WebException aException)
                {
                    // Handles WebException from GetResponse or the reply read. For a protocol
                    // error the exception carries the server's response, which is disposed when
                    // this block ends. The cast to HttpWebResponse relies on strURL being an http
                    // or https address, since WebRequest.Create then produces an HTTP request.
                    using (WebResponse exResponse = aException.Response)
                    {
                        var httpResponse = (HttpWebResponse)exResponse;
                        webApiResult.RetCode = (int)httpResponse.StatusCode;

                        using (Stream responseStream = exResponse.GetResponseStream())
                        {
                            using (StreamReader streamReader = new StreamReader(responseStream))
                            {
                                // The raw error body becomes RetMsg unchanged, so it may be JSON,
                                // HTML or empty, depending on what the server sent with the error
                                // status.
                                string errorText = streamReader.ReadToEnd();
                                webApiResult.RetMsg = errorText;
                                // RetCode ends as the numeric HTTP status of the error reply. A
                                // 401 response, for instance, gives RetCode 401, so RetCode can
                                // carry either a body errorCode or an HTTP status, depending on
                                // the path taken.
                                webApiResult.RetCode = (int)((HttpWebResponse)aException.Response == null ? HttpStatusCode.NotImplemented : ((HttpWebResponse)aException.Response).StatusCode);
                                webApiResult.Success = false;
                            }
                        }
                    }
                }
                finally
                {
                }
            }
            catch (WebException aEx)
            {
                if (aEx != null)
                {
                    // WebExceptionStatus is cast to int here, so RetCode holds a transport status
                    // such as ConnectFailure or NameResolutionFailure rather than an HTTP status
                    // code. Callers that compare RetCode against HTTP values must keep that
                    // distinction in mind.
                    webApiResult.RetCode = (int)aEx.Status;
                    webApiResult.RetMsg = aEx.Message;
                }
                else
                {
                    webApiResult.RetMsg = "Server Not Connection";
                }

                webApiResult.Success = false;
            }

            // Returned on every path that doesn't throw. Exceptions other than WebException, such
            // as a JSON parse error, are not caught and propagate to the caller.
            return webApiResult;
        }

        /// <summary>
        /// Sends one multipart/form-data POST with four parts in a fixed order: contactCreationVo
        /// holds the JSON of contactWithImageData, followed by frontImage, rearImage and logoImage,
        /// each streamed from its file path. All three paths must name existing files, because
        /// FileInfo.Length throws FileNotFoundException for a missing file. That exception is not a
        /// WebException, so it leaves the method.
        /// </summary>
        public WebApiResult CreateContactWithImage(string strToken, ContactWithImageData contactWithImageData, string strFrontImage, string strRearImage, string strLogoImage, out GlobalData globalData)
        {
            globalData = null;
            var webApiResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
                (se, cert, chain, sslerror) => { return sslerror == SslPolicyErrors.None; };

            webApiResult.Success = false;
            try
            {
                // Every part delimiter and the Content-Type header are built from this single
                // value. It must not occur anywhere inside the JSON or the image bytes, or the
                // server would split the body at the wrong place.
                string boundary = "WorldCardTeam_Windows";
                string url = strURL + "/api/contact/private/create_with_image";
                WebRequest httpWebRequest = WebRequest.Create(url);
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "multipart/form-data; boundary=" + boundary;
                httpWebRequest.Headers.Add("X-Auth-Token:" + strToken);
                // Opens the first part. The CRLF CRLF ending separates the part headers from the
                // content, as multipart framing requires. This header is 85 bytes: 23 for the
                // dashes and boundary, 58 for the disposition line with its leading CRLF, and 4
                // for the blank-line CRLFs.
                string message1 = "--" + boundary +
                                  "\r\nContent-Disposition: form-data; name=\"contactCreationVo\"" + "\r\n\r\n";
                string strPostData = JsonConvert.SerializeObject(contactWithImageData);
                // The final delimiter begins with CRLF, so it also terminates the logo content
                // that precedes it. It is 27 bytes: CRLF, two dashes, the 21-character boundary
                // and two closing dashes.
                string closing = "\r\n--" + boundary + "--";
                // Ends the JSON, front and rear contents, because the next part's delimiter starts
                // with "--" and carries no leading CRLF of its own.
                string partEnd = "\r\n";
                // Path.GetFileName sends only the last path segment, so a path ending in
                // \scans\front.jpg sends filename "front.jpg". The image parts carry no
                // Content-Type line, unlike the single part in UploadImage.
                string front = "--" + boundary +
                           "\r\nContent-Disposition: form-data; name=\"frontImage\" ; filename=\"" +
                           Path.GetFileName(strFrontImage) + "\"" + "\r\n\r\n";
                // The file length is read here, before any bytes are sent. The file must keep this
                // size until it has been copied, because ContentLength is fixed from it.
                var fileInfo = new FileInfo(strFrontImage);
                string rear = "--" + boundary + "\r\nContent-Disposition: form-data; name=\"rearImage\" ; filename=\"" +
                          Path.GetFileName(strRearImage) +
                          "\"" + "\r\n\r\n";
                var fileInfo2 = new FileInfo(strRearImage);
                string logo = "--" + boundary +
                                  "\r\nContent-Disposition: form-data; name=\"logoImage\" ; filename=\"" +
                                  Path.GetFileName(strLogoImage) + "\"" + "\r\n\r\n";
                var fileInfo3 = new FileInfo(strLogoImage);
                // Counted with UTF-8 like the other headers, so the result matches the bytes
                // written later by Encoding.UTF8.GetBytes.
                int closingLength = Encoding.UTF8.GetByteCount(closing);
                // Must equal the exact number of bytes written to the request stream;
                // HttpWebRequest rejects a body that is longer or shorter than declared.
                // partEnd.Length counts characters, which equals bytes here because CRLF is ASCII.
                // Worked example: a 300-byte JSON, images of 40,000, 35,000 and 5,000 bytes, and
                // file headers totalling 300 bytes give 85+300+2+40,000+2+35,000+2+5,000+27+300 =
                // 80,718.
                httpWebRequest.ContentLength = Encoding.UTF8.GetByteCount(message1) + Encoding.UTF8.GetByteCount(strPostData) + partEnd.Length + Encoding.UTF8.GetByteCount(front) +
                                               fileInfo.Length + partEnd.Length +
                                               Encoding.UTF8.GetByteCount(rear) + fileInfo2.Length + partEnd.Length +
                                               Encoding.UTF8.GetByteCount(logo) + fileInfo3.Length + closingLength;
                // ContentLength has to be assigned before the stream is obtained. Once the stream
                // is open, the declared length governs how many bytes the request expects.
                Stream requestStream = httpWebRequest.GetRequestStream();
                byte[] bytes1 = Encoding.UTF8.GetBytes(message1);
                requestStream.Write(bytes1, 0, bytes1.Length);
                byte[] bytes2 = Encoding.UTF8.GetBytes(strPostData);
                requestStream.Write(bytes2, 0, bytes2.Length);
                byte[] bytes3 = Encoding.UTF8.GetBytes(partEnd);
                requestStream.Write(bytes3, 0, bytes3.Length);
                byte[] bytes4 = Encoding.UTF8.GetBytes(front);
                requestStream.Write(bytes4, 0, bytes4.Length);
                // FileShare.ReadWrite lets the file be opened even while another process holds it
                // open for reading or writing. Any change in size during the copy would break the
                // ContentLength match.
                using (FileStream fileStream = new FileStream(strFrontImage, FileMode.Open, FileAccess.Read,
                    FileShare.ReadWrite))
                {
                    fileStream.Seek(0L, SeekOrigin.Begin);
                    // Copies in 1024-byte chunks, so the whole image is never held in memory. A
                    // 2,500-byte file is written as 1024, 1024 and 452 bytes; the next Read
                    // returns 0 and ends the loop.
                    int length = 1024;
                    byte[] buffer = new byte[length];
                    int count;
                    while ((count = fileStream.Read(buffer, 0, length)) > 0)
                        requestStream.Write(buffer, 0, count);
                }

                // Separates the front image bytes from the rear part's delimiter, and it is
                // counted as the second partEnd.Length in ContentLength.
                byte[] bytes5 = Encoding.UTF8.GetBytes(partEnd);
                requestStream.Write(bytes5, 0, bytes5.Length);
                // The rear header has the same layout as the front one, with only the field name
                // and file name changed.
                byte[] bytes6 = Encoding.UTF8.GetBytes(rear);
                requestStream.Write(bytes6, 0, bytes6.Length);
                using (FileStream fileStream = new FileStream(strRearImage, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    fileStream.Seek(0L, SeekOrigin.Begin);
                    int length = 1024;
                    byte[] buffer = new byte[length];
                    int count;
                    while ((count = fileStream.Read(buffer, 0, length)) > 0)
                        requestStream.Write(buffer, 0, count);
                }

                // Third CRLF separator, between the rear image bytes and the logo part's
                // delimiter.
                byte[] bytes7 = Encoding.UTF8.GetBytes(partEnd);
                requestStream.Write(bytes7, 0, bytes7.Length);
                byte[] bytes8 = Encoding.UTF8.GetBytes(logo);
                requestStream.Write(bytes8, 0, bytes8.Length);
                using (FileStream fileStream = new FileStream(strLogoImage, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    fileStream.Seek(0L, SeekOrigin.Begin);
                    int length = 1024;
                    byte[] buffer = new byte[length];
                    int count;
                    while ((count = fileStream.Read(buffer, 0, length)) > 0)
                        requestStream.Write(buffer, 0, count);
                }

                // The closing delimiter is the last write, which brings the byte total up to the
                // declared ContentLength.
                byte[] bytes9 = Encoding.UTF8.GetBytes(closing);
                requestStream.Write(bytes9, 0, bytes9.Length);

                try
                {
                    // The timeout applies to the wait for the reply after the whole multipart body
                    // has been written.
                    httpWebRequest.Timeout = GlobalSetting.TimeOutMilliSecond;
                    WebResponse webResponse = httpWebRequest.GetResponse();
                    if (webResponse != null)
                    {
                        StreamReader streamReader = new StreamReader(webResponse.GetResponseStream());
                        if (streamReader != null)
                        {
                            string res = streamReader.ReadToEnd();
                            globalData = JsonConvert.DeserializeObject<GlobalData>(res);
                            // The reply is parsed as GlobalData, and its errorCode decides
                            // Success. The raw text is kept in RowData so callers can read the
                            // created contact's details that GlobalData doesn't expose.
                            webApiResult.Success = globalData.errorCode == (int)ERRORCODE.SUCCESS;
                            webApiResult.RetCode = globalData.errorCode;
                            webApiResult.RetMsg = globalData.message;
                            webApiResult.RowData = res;
                        }
                    }
                }
                catch (WebException aException)
                {
                    // Converts an HTTP error reply into RetCode and RetMsg, in the same way as the
                    // JSON-only methods. A failure while opening the request stream or copying the
                    // files goes to the outer catch instead.
                    using (WebResponse exResponse = aException.Response)
                    {
                        var httpResponse = (HttpWebResponse)exResponse;
                        webApiResult.RetCode = (int)httpResponse.StatusCode;

                        using (Stream responseStream = exResponse.GetResponseStream())
                        {
                            using (StreamReader streamReader = new StreamReader(responseStream))
                            {
                                string errorText = streamReader.ReadToEnd();
                                webApiResult.RetMsg = errorText;
                                webApiResult.RetCode = (int)((HttpWebResponse)aException.Response == null
                                    ? HttpStatusCode.NotImplemented
                                    : ((HttpWebResponse)aException.Response).StatusCode);
                                webApiResult.Success = false;
                            }
                        }
                    }
                }
                finally
                {
                }
            }
            catch (WebException aEx)
            {
                if (aEx != null)
                {
                    // The transport failure status, not an HTTP code, for example when the
                    // connection drops while the images are being written.
                    webApiResult.RetCode = (int)aEx.Status;
                    webApiResult.RetMsg = aEx.Message;
                }
                else
                {
                    webApiResult.RetMsg = "Server Not Connection";
                }

                webApiResult.Success = false;
            }

            return webApiResult;
        }

        /// <summary>
        /// Posts the serialized ContactWithPreuploadImageData as JSON to the
        /// create_with_pre_upload_image endpoint. No image bytes are sent in this request.
        /// </summary>
        public WebApiResult CreateContactWithPreuploadImage(string strToken, ContactWithPreuploadImageData contactWidthPreuploadImage, out GlobalData globalData)
        {
            globalData = null;
            var webApiResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
                (se, cert, chain, sslerror) => { return sslerror == SslPolicyErrors.None; };

            webApiResult.Success = false;

            try
            {
                string url = strURL + "/api/contact/private/create_with_pre_upload_image";

                WebRequest httpWebRequest = WebRequest.Create(url);
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                httpWebRequest.Headers.Add("X-Auth-Token:" + strToken);
                httpWebRequest.Method = "POST";
                // The JSON is built from the object's public members with default Newtonsoft
                // settings, so what the server receives follows whatever members
                // ContactWithPreuploadImageData declares.
                string strPostData = JsonConvert.SerializeObject(contactWidthPreuploadImage);
                byte[] bytes = Encoding.UTF8.GetBytes(strPostData);
                Stream requestStream = httpWebRequest.GetRequestStream();
                requestStream.Write(bytes, 0, bytes.Length);
                // Closing the request stream completes the JSON body before GetResponse is called
                // below.
                requestStream.Close();

                try
                {
                    httpWebRequest.Timeout = GlobalSetting.TimeOutMilliSecond;
                    WebResponse webResponse = httpWebRequest.GetResponse();
                    if (webResponse != null)
                    {
                        StreamReader streamReader = new StreamReader(webResponse.GetResponseStream());
                        if (streamReader != null)
                        {
                            string res = streamReader.ReadToEnd();
                            globalData = JsonConvert.DeserializeObject<GlobalData>(res);
                            // The fields are filled in a different order than in the neighbouring
                            // methods, with Success last. The outcome is the same: Success is true
                            // only when the body's errorCode equals 200.
                            webApiResult.RetCode =  globalData.errorCode;
                            webApiResult.RetMsg = globalData.message;
                            webApiResult.RowData = res;
                            webApiResult.Success = globalData.errorCode == (int)ERRORCODE.SUCCESS;
                        }
                    }
                }
                catch (WebException aException)
                {
                    // Error replies with an HTTP status land here, and their bodies are kept as
                    // RetMsg for the caller to show or log.
                    using (WebResponse exResponse = aException.Response)
                    {
                        var httpResponse = (HttpWebResponse)exResponse;
                        webApiResult.RetCode = (int)httpResponse.StatusCode;

                        using (Stream responseStream = exResponse.GetResponseStream())
                        {
                            using (StreamReader streamReader = new StreamReader(responseStream))
                            {
                                string errorText = streamReader.ReadToEnd();
                                webApiResult.RetMsg = errorText;
                                webApiResult.RetCode = (int)((HttpWebResponse)aException.Response == null
                                    ? HttpStatusCode.NotImplemented
                                    : ((HttpWebResponse)aException.Response).StatusCode);
                                webApiResult.Success = false;
                            }
                        }
                    }
                }
                finally
                {
                }
            }
            catch (WebException aEx)
            {
                if (aEx != null)
                {
                    // Reached when creating the request or writing the JSON fails with a
                    // WebException. RetCode then holds the WebExceptionStatus value.
                    webApiResult.RetCode = (int)aEx.Status;
                    webApiResult.RetMsg = aEx.Message;
                }
                else
                {
                    webApiResult.RetMsg = "Server Not Connection";
                }

                webApiResult.Success = false;
            }

            return webApiResult;
        }
        /// <summary>
        /// Posts the serialized ContactWithPreuploadImageDataForAccount as JSON, naming the
        /// receiving account in the query string. Request creation and the body write sit outside
        /// any try block here, so a WebException thrown while opening the request stream reaches
        /// the caller instead of being turned into a WebApiResult.
        /// </summary>
        public WebApiResult CreateContactWithPreuploadImageForAccount(string strToken, string strAccountID, ContactWithPreuploadImageDataForAccount contactWidthPreuploadImageForAccount, out GlobalData globalData)
        {
            globalData = null;
            var webApiResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
                (se, cert, chain, sslerror) => { return sslerror == SslPolicyErrors.None; };

            webApiResult.Success = false;

            // The account GUID is appended to the query as given, without URL encoding. Characters
            // such as & or # inside it would change how the query string is parsed.
            string url = strURL + "/api/contact/private/create_with_pre_upload_image_for_account?contactReceiverAccountGuid="+strAccountID;

            WebRequest httpWebRequest = WebRequest.Create(url);
            httpWebRequest.ContentType = "application/json";
            httpWebRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
            httpWebRequest.Headers.Add("X-Auth-Token:" + strToken);
            httpWebRequest.Method = "POST";
            string strPostData = JsonConvert.SerializeObject(contactWidthPreuploadImageForAccount);
            byte[] bytes = Encoding.UTF8.GetBytes(strPostData);
            // An unreachable host throws here, and with no surrounding catch the exception leaves
            // the method.
            Stream requestStream = httpWebRequest.GetRequestStream();
            requestStream.Write(bytes, 0, bytes.Length);
            requestStream.Close();

            try
            {
                // The timeout is set after the body has been written, so it governs the wait in
                // GetResponse.
                httpWebRequest.Timeout = GlobalSetting.TimeOutMilliSecond;
                WebResponse webResponse = httpWebRequest.GetResponse();
                if (webResponse != null)
                {
                    StreamReader streamReader = new StreamReader(webResponse.GetResponseStream());
                    if (streamReader != null)
                    {
                        // Reads the whole reply as text, which is then parsed as GlobalData, with
                        // the raw text kept in RowData.
                        string res = streamReader.ReadToEnd();
                        globalData = JsonConvert.DeserializeObject<GlobalData>(res);
                        webApiResult.RetCode = (int)ERRORCODE.SUCCESS;
                        webApiResult.RetMsg = globalData.message;
                        webApiResult.RowData = res;
                    }
                }
            }
            catch (WebException aException)
            {
                // Only failures from GetResponse and the reply read are translated here. The HTTP
                // status of the error reply becomes RetCode, and its body becomes RetMsg.
                using (WebResponse exResponse = aException.Response)
                {
                    var httpResponse = (HttpWebResponse)exResponse;
                    webApiResult.RetCode = (int)httpResponse.StatusCode;

                    using (Stream responseStream = exResponse.GetResponseStream())
                    {
                        using (StreamReader streamReader = new StreamReader(responseStream))
                        {
                            string errorText = streamReader.ReadToEnd();
                            webApiResult.RetMsg = errorText;
                            webApiResult.RetCode = (int)((HttpWebResponse)aException.Response == null
                                ? HttpStatusCode.NotImplemented
                                : ((HttpWebResponse)aException.Response).StatusCode);
                            webApiResult.Success = false;
                        }
                    }
                }
            }
            finally
            {
            }

            return webApiResult;
        }

        /// <summary>
        /// Posts DeleteContactData as JSON to the delete endpoint and parses the reply into
        /// DeleteContactDataResult. The JSON body decides which contacts are meant, so nothing is
        /// encoded in the URL.
        /// </summary>
        public WebApiResult DeleteContact(string strToken, DeleteContactData deleteContactData,
            out DeleteContactDataResult aDeleteContactDataResult)
        {
            aDeleteContactDataResult = null;
            var webApiResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
                (se, cert, chain, sslerror) => { return sslerror == SslPolicyErrors.None; };

            webApiResult.Success = false;
            try
            {
                string url = strURL + "/api/contact/private/delete";

                WebRequest httpWebRequest = WebRequest.Create(url);
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                httpWebRequest.Headers.Add("X-Auth-Token:" + strToken);
                httpWebRequest.Method = "POST";
                // Serialized with default Newtonsoft settings; collection members such as lists
                // are written as JSON arrays.
                string strPostData = JsonConvert.SerializeObject(deleteContactData);
                byte[] bytes = Encoding.UTF8.GetBytes(strPostData);
                Stream requestStream = httpWebRequest.GetRequestStream();
                requestStream.Write(bytes, 0, bytes.Length);
                requestStream.Close();

                try
                {
                    httpWebRequest.Timeout = GlobalSetting.TimeOutMilliSecond;
                    WebResponse webResponse = httpWebRequest.GetResponse();
                    if (webResponse != null)
                    {
                        StreamReader reader = new StreamReader(webResponse.GetResponseStream());
                        string res = reader.ReadToEnd();
                        aDeleteContactDataResult =
                            JsonConvert.DeserializeObject<DeleteContactDataResult>(res);
                        // Success follows the body's errorCode. An HTTP 200 reply with a non-200
                        // errorCode reports failure while aDeleteContactDataResult still holds the
                        // parsed body.
                        webApiResult.Success =  aDeleteContactDataResult.errorCode == (int)ERRORCODE.SUCCESS;
                        webApiResult.RetCode = aDeleteContactDataResult.errorCode;
                        webApiResult.RetMsg = aDeleteContactDataResult.message;
                        webApiResult.RowData = res;
                    }
                }
                catch (WebException aException)
                {
                    // A status such as 403 or 404 arrives as a WebException carrying the response,
                    // and it is turned into RetCode with the error text in RetMsg.
                    using (WebResponse exResponse = aException.Response)
                    {
                        var httpResponse = (HttpWebResponse)exResponse;
                        webApiResult.RetCode = (int)httpResponse.StatusCode;

                        using (Stream responseStream = exResponse.GetResponseStream())
                        {
                            using (StreamReader streamReader = new StreamReader(responseStream))
                            {
                                string errorText = streamReader.ReadToEnd();
                                webApiResult.RetMsg = errorText;
                                webApiResult.RetCode = (int)((HttpWebResponse)aException.Response == null ? HttpStatusCode.NotImplemented : ((HttpWebResponse)aException.Response).StatusCode);
                                webApiResult.Success = false;
                            }
                        }
                    }
                }
                finally
                {
                }
            }
            catch (WebException aEx)
            {
                if (aEx != null)
                {
                    // A failure before any reply, such as a refused connection while opening the
                    // request stream, is reported with the WebExceptionStatus value.
                    webApiResult.RetCode = (int)aEx.Status;
                    webApiResult.RetMsg = aEx.Message;
                }
                else
                {
                    webApiResult.RetMsg = "Server Not Connection";
                }

                webApiResult.Success = false;
            }

            return webApiResult;
        }

        /// <summary>
        /// Fetches one private contact with a GET request, passing its GUID as a query parameter,
        /// and parses the reply into PrivateContactData.
        /// </summary>
        public WebApiResult GetContact(string strToken, string strContactGuid, out PrivateContactData privateContactData)
        {
            privateContactData = null;
            var webApiResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
                (se, cert, chain, sslerror) => { return sslerror == SslPolicyErrors.None; };

            webApiResult.Success = false;

            try
            {
                // The GUID is concatenated unencoded after contactGuid=. A null GUID concatenates
                // as an empty string, so the request is still sent with an empty parameter.
                string url = strURL + "/api/contact/private/get?contactGuid=" + strContactGuid;

                WebRequest httpWebRequest = WebRequest.Create(url);
                // ContentType is set even though a GET request writes no body here; the request
                // stream is never opened, so only headers are sent.
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                httpWebRequest.Headers.Add("X-Auth-Token:" + strToken);
                // Because no body is written, the outer try can only see WebException from request
                // creation. Connection failures surface from GetResponse and are handled by the
                // inner catch.
                httpWebRequest.Method = "GET";

                try
                {
                    httpWebRequest.Timeout = GlobalSetting.TimeOutMilliSecond;
                    WebResponse webResponse = httpWebRequest.GetResponse();
                    if (webResponse != null)
                    {
                        StreamReader reader = new StreamReader(webResponse.GetResponseStream());
                        string res = reader.ReadToEnd();
                        privateContactData =
                            JsonConvert.DeserializeObject<PrivateContactData>(res);
                        // The body's errorCode decides Success, and RowData keeps the full text
                        // for fields that PrivateContactData may not map.
                        webApiResult.Success = privateContactData.errorCode == (int)ERRORCODE.SUCCESS;
                        webApiResult.RetCode = privateContactData.errorCode;
                        webApiResult.RetMsg = privateContactData.message;
                        webApiResult.RowData = res;
                    }
                }
                catch (WebException aException)
                {
                    // An error reply such as 404 becomes RetCode 404, with the reply text in
                    // RetMsg. privateContactData stays null on this path.
                    using (WebResponse exResponse = aException.Response)
                    {
                        var httpResponse = (HttpWebResponse)exResponse;
                        webApiResult.RetCode = (int)httpResponse.StatusCode;

                        using (Stream responseStream = exResponse.GetResponseStream())
                        {
                            using (StreamReader streamReader = new StreamReader(responseStream))
                            {
                                string errorText = streamReader.ReadToEnd();
                                webApiResult.RetMsg = errorText;
                                webApiResult.RetCode = (int)((HttpWebResponse)aException.Response == null ? HttpStatusCode.NotImplemented : ((HttpWebResponse)aException.Response).StatusCode);
                                webApiResult.Success = false;
                            }
                        }
                    }
                }
                finally
                {
                }
            }
            catch (WebException aEx)
            {
                if (aEx != null)
                {
                    // Reached only for failures thrown outside the inner try, since this method
                    // sends no body; RetCode then holds the WebExceptionStatus value.
                    webApiResult.RetCode = (int)aEx.Status;
                    webApiResult.RetMsg = aEx.Message;
                }
                else
                {
                    webApiResult.RetMsg = "Server Not Connection";
                }

                webApiResult.Success = false;
            }

            return webApiResult;
        }

        /// <summary>
        /// Posts ContactGetByCategoryData as JSON to get_by_category and parses the matching
        /// contacts into ContactGetByCategoryDataResult.
        /// </summary>
        public WebApiResult GetContactByCategory(string strToken, ContactGetByCategoryData contactGetByCategoryData,
            out ContactGetByCategoryDataResult contactGetByCategoryDataResult)
        {
            contactGetByCategoryDataResult = null;
            var webApiResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
                (se, cert, chain, sslerror) => { return sslerror == SslPolicyErrors.None; };

            webApiResult.Success = false;
            try
            {
                string url = strURL + "/api/contact/private/get_by_category";

                WebRequest httpWebRequest = WebRequest.Create(url);
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                httpWebRequest.Headers.Add("X-Auth-Token:" + strToken);
                httpWebRequest.Method = "POST";
                // The whole query, including the category selection, travels in the JSON body
                // rather than the URL.
                string strPostData = JsonConvert.SerializeObject(contactGetByCategoryData);
                byte[] bytes = Encoding.UTF8.GetBytes(strPostData);
                Stream requestStream = httpWebRequest.GetRequestStream();
                requestStream.Write(bytes, 0, bytes.Length);
                requestStream.Close();

                try
                {
                    httpWebRequest.Timeout = GlobalSetting.TimeOutMilliSecond;
                    WebResponse webResponse = httpWebRequest.GetResponse();
                    if (webResponse != null)
                    {
                        StreamReader streamReader = new StreamReader(webResponse.GetResponseStream());
                        if (streamReader != null)
                        {
                            string res = streamReader.ReadToEnd();
                            contactGetByCategoryDataResult =
                                JsonConvert.DeserializeObject<ContactGetByCategoryDataResult>(res);
                            // Success follows the body's errorCode; a result with errorCode 200
                            // and an empty list still counts as success.
                            webApiResult.Success = contactGetByCategoryDataResult.errorCode == (int)ERRORCODE.SUCCESS;
                            webApiResult.RetCode = contactGetByCategoryDataResult.errorCode;
                            webApiResult.RetMsg = contactGetByCategoryDataResult.message;
                            webApiResult.RowData = res;
                        }
                    }
                }
                catch (WebException aException)
                {
                    // HTTP error replies become RetCode and RetMsg, while
                    // contactGetByCategoryDataResult stays null.
                    using (WebResponse exResponse = aException.Response)
                    {
                        var httpResponse = (HttpWebResponse)exResponse;
                        webApiResult.RetCode = (int)httpResponse.StatusCode;

                        using (Stream responseStream = exResponse.GetResponseStream())
                        {
                            using (StreamReader streamReader = new StreamReader(responseStream))
                            {
                                string errorText = streamReader.ReadToEnd();
                                webApiResult.RetMsg = errorText;
                                webApiResult.RetCode = (int)((HttpWebResponse)aException.Response == null
                                    ? HttpStatusCode.NotImplemented
                                    : ((HttpWebResponse)aException.Response).StatusCode);
                                webApiResult.Success = false;
                            }
                        }
                    }
                }
                finally
                {
                }
            }
            catch (WebException aEx)
            {
                if (aEx != null)
                {
                    // A WebException raised while opening or writing the request stream is
                    // reported here with its WebExceptionStatus value.
                    webApiResult.RetCode = (int)aEx.Status;
                    webApiResult.RetMsg = aEx.Message;
                }
                else
                {
                    webApiResult.RetMsg = "Server Not Connection";
                }

                webApiResult.Success = false;
            }

            return webApiResult;
        }

        /// <summary>
        /// Fetches a contact image with a GET request and returns the reply as GlobalData. The
        /// image data, if any, is reachable only through GlobalData or the raw RowData text.
        /// </summary>
        public WebApiResult GetContactImage(string strToken, string strContactGuid, string strImageType, out GlobalData globalData)
        {
            globalData = null;
            var webApiResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
                (se, cert, chain, sslerror) => { return sslerror == SslPolicyErrors.None; };

            webApiResult.Success = false;

            try
            {
                // Builds two query parameters, both unencoded: for GUID g and type t the tail is
                // ?contactGuid=g&imageType=t. A value containing & or = would split into extra
                // parameters.
                string url = strURL + "/api/contact/private/get_contact_image_base64?contactGuid=" + strContactGuid + "&imageType=" + strImageType;

                WebRequest httpWebRequest = WebRequest.Create(url);
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                httpWebRequest.Headers.Add("X-Auth-Token:" + strToken);
                // No body is written for this GET request, so the ContentType header is sent
                // without content.
                httpWebRequest.Method = "GET";

                try
                {
                    httpWebRequest.Timeout = GlobalSetting.TimeOutMilliSecond;
                    WebResponse webResponse = httpWebRequest.GetResponse();
                    if (webResponse != null)
                    {
                        StreamReader reader = new StreamReader(webResponse.GetResponseStream());
                        string res = reader.ReadToEnd();
                        globalData =
                            JsonConvert.DeserializeObject<GlobalData>(res);
                        // Success follows the body's errorCode. RowData keeps the whole reply,
                        // which matters when the payload is large and GlobalData exposes only part
                        // of it.
                        webApiResult.Success = globalData.errorCode == (int)ERRORCODE.SUCCESS;
                        webApiResult.RetCode = globalData.errorCode;
                        webApiResult.RetMsg = globalData.message;
                        webApiResult.RowData = res;
                    }
                }
                catch (WebException aException)
                {
                    // Maps an HTTP error reply, such as a missing contact or image, to its status
                    // code and error text.
                    using (WebResponse exResponse = aException.Response)
                    {
                        var httpResponse = (HttpWebResponse)exResponse;
                        webApiResult.RetCode = (int)httpResponse.StatusCode;

                        using (Stream responseStream = exResponse.GetResponseStream())
                        {
                            using (StreamReader streamReader = new StreamReader(responseStream))
                            {
                                string errorText = streamReader.ReadToEnd();
                                webApiResult.RetMsg = errorText;
                                webApiResult.RetCode = (int)((HttpWebResponse)aException.Response == null ? HttpStatusCode.NotImplemented : ((HttpWebResponse)aException.Response).StatusCode);
                                webApiResult.Success = false;
                            }
                        }
                    }
                }
                finally
                {
                }
            }
            catch (WebException aEx)
            {
                if (aEx != null)
                {
                    // A transport failure outside the inner try is reported with the
                    // WebExceptionStatus value.
                    webApiResult.RetCode = (int)aEx.Status;
                    webApiResult.RetMsg = aEx.Message;
                }
                else
                {
                    webApiResult.RetMsg = "Server Not Connection";
                }

                webApiResult.Success = false;
            }

            return webApiResult;
        }

        /// <summary>
        /// Posts to get_uncorrected_list and parses the reply into ContactGetByAccountDataResult.
        /// The request goes out with an empty body, so the server determines the list from the
        /// token alone.
        /// </summary>
        public WebApiResult GetUncorrectedContactList(string strToken, ContactGetByAccountData contactGetByAccountData,
            out ContactGetByAccountDataResult contactGetByAccountDataResult)
        {
            contactGetByAccountDataResult = null;
            var webApiResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
                (se, cert, chain, sslerror) => { return sslerror == SslPolicyErrors.None; };

            webApiResult.Success = false;
            try
            {
                string url = strURL + "/api/contact/private/get_uncorrected_list";

                WebRequest httpWebRequest = WebRequest.Create(url);
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                httpWebRequest.Headers.Add("X-Auth-Token:" + strToken);
                // The request stream is never opened, so GetResponse sends the POST with no
                // content.
                httpWebRequest.Method = "POST";

                try
                {
                    httpWebRequest.Timeout = GlobalSetting.TimeOutMilliSecond;
                    WebResponse webResponse = httpWebRequest.GetResponse();
                    if (webResponse != null)
                    {
                        StreamReader streamReader = new StreamReader(webResponse.GetResponseStream());
                        if (streamReader != null)
                        {
                            string res = streamReader.ReadToEnd();
                            contactGetByAccountDataResult =
                                JsonConvert.DeserializeObject<ContactGetByAccountDataResult>(res);
                            // Success follows the errorCode in the parsed body, and RowData keeps
                            // the raw list text.
                            webApiResult.Success = contactGetByAccountDataResult.errorCode == (int)ERRORCODE.SUCCESS;
                            webApiResult.RetCode = contactGetByAccountDataResult.errorCode;
                            webApiResult.RetMsg = contactGetByAccountDataResult.message;
                            webApiResult.RowData = res;
                        }
                    }
                }
                catch (WebException aException)
                {
                    // Error replies become RetCode and RetMsg. Because nothing is written before
                    // GetResponse, connection failures also arrive through this catch.
                    using (WebResponse exResponse = aException.Response)
                    {
                        var httpResponse = (HttpWebResponse)exResponse;
                        webApiResult.RetCode = (int)httpResponse.StatusCode;

                        using (Stream responseStream = exResponse.GetResponseStream())
                        {
                            using (StreamReader streamReader = new StreamReader(responseStream))
                            {
                                string errorText = streamReader.ReadToEnd();
                                webApiResult.RetMsg = errorText;
                                webApiResult.RetCode = (int)((HttpWebResponse)aException.Response == null
                                    ? HttpStatusCode.NotImplemented
                                    : ((HttpWebResponse)aException.Response).StatusCode);
                                webApiResult.Success = false;
                            }
                        }
                    }
                }
                finally
                {
                }
            }
            catch (WebException aEx)
            {
                if (aEx != null)
                {
                    // WebExceptionStatus cast to int, for a failure thrown while creating the
                    // request.
                    webApiResult.RetCode = (int)aEx.Status;
                    webApiResult.RetMsg = aEx.Message;
                }
                else
                {
                    webApiResult.RetMsg = "Server Not Connection";
                }

                webApiResult.Success = false;
            }

            return webApiResult;
        }

        /// <summary>
        /// Posts the account GUID to get_uncorrected_number and returns the reply as GlobalData.
        /// The count itself has to be read from GlobalData or RowData.
        /// </summary>
        public WebApiResult GetUncorrectedNumber(string strToken, string strAccountGuid, out GlobalData globalData)
        {
            globalData = null;
            var webApiResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
                (se, cert, chain, sslerror) => { return sslerror == SslPolicyErrors.None; };

            webApiResult.Success = false;

            try
            {
                string url = strURL + "/api/contact/private/get_uncorrected_number";

                WebRequest httpWebRequest = WebRequest.Create(url);
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                httpWebRequest.Headers.Add("X-Auth-Token:" + strToken);
                httpWebRequest.Method = "POST";
                // The body is the plain text accountGuid= followed by the GUID, encoded as UTF-8,
                // while the Content-Type header set above says application/json. A GUID of abc
                // produces the 15-byte body accountGuid=abc.
                string strPostData = "accountGuid=" + strAccountGuid;
                byte[] bytes = Encoding.UTF8.GetBytes(strPostData);
                Stream requestStream = httpWebRequest.GetRequestStream();
                requestStream.Write(bytes, 0, bytes.Length);
                requestStream.Close();

                try
                {
                    httpWebRequest.Timeout = GlobalSetting.TimeOutMilliSecond;
                    WebResponse webResponse = httpWebRequest.GetResponse();
                    if (webResponse != null)
                    {
                        StreamReader streamReader = new StreamReader(webResponse.GetResponseStream());
                        if (streamReader != null)
                        {
                            string res = streamReader.ReadToEnd();
                            globalData = JsonConvert.DeserializeObject<GlobalData>(res);
                            // Success follows the body's errorCode, in the same way as the other
                            // GlobalData methods.
                            webApiResult.Success = globalData.errorCode == (int)ERRORCODE.SUCCESS;
                            webApiResult.RetCode = globalData.errorCode;
                            webApiResult.RetMsg = globalData.message;
                            webApiResult.RowData = res;
                        }
                    }
                }
                catch (WebException aException)
                {
                    // HTTP error replies become RetCode and RetMsg with the raw error text.
                    using (WebResponse exResponse = aException.Response)
                    {
                        var httpResponse = (HttpWebResponse)exResponse;
                        webApiResult.RetCode = (int)httpResponse.StatusCode;

                        using (Stream responseStream = exResponse.GetResponseStream())
                        {
                            using (StreamReader streamReader = new StreamReader(responseStream))
                            {
                                string errorText = streamReader.ReadToEnd();
                                webApiResult.RetMsg = errorText;
                                webApiResult.RetCode = (int)((HttpWebResponse)aException.Response == null
                                    ? HttpStatusCode.NotImplemented
                                    : ((HttpWebResponse)aException.Response).StatusCode);
                                webApiResult.Success = false;
                            }
                        }
                    }
                }
                finally
                {
                }
            }
            catch (WebException aEx)
            {
                if (aEx != null)
                {
                    // A failure while opening or writing the request stream is reported with the
                    // WebExceptionStatus value.
                    webApiResult.RetCode = (int)aEx.Status;
                    webApiResult.RetMsg = aEx.Message;
                }
                else
                {
                    webApiResult.RetMsg = "Server Not Connection";
                }

                webApiResult.Success = false;
            }

            return webApiResult;
        }

        /// <summary>
        /// Posts ContactsRemoveFromCategoryData as JSON to remove_list_from_category and returns
        /// the reply as GlobalData.
        /// </summary>
        public WebApiResult RemoveListFromCategory(string strToken,
            ContactsRemoveFromCategoryData contactsRemoveFromCategoryData, out GlobalData globalData)
        {
            globalData = null;
            var webApiResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
                (se, cert, chain, sslerror) => { return sslerror == SslPolicyErrors.None; };

            webApiResult.Success = false;
            try
            {
                string url = strURL + "/api/contact/private/remove_list_from_category";

                WebRequest httpWebRequest = WebRequest.Create(url);
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                httpWebRequest.Headers.Add("X-Auth-Token:" + strToken);
                httpWebRequest.Method = "POST";
                // The contacts and the category to detach them from all travel in the serialized
                // object.
                string strPostData = JsonConvert.SerializeObject(contactsRemoveFromCategoryData);
                byte[] bytes = Encoding.UTF8.GetBytes(strPostData);
                Stream requestStream = httpWebRequest.GetRequestStream();
                requestStream.Write(bytes, 0, bytes.Length);
                requestStream.Close();

                try
                {
                    httpWebRequest.Timeout = GlobalSetting.TimeOutMilliSecond;
                    WebResponse webResponse = httpWebRequest.GetResponse();
                    if (webResponse != null)
                    {
                        StreamReader reader = new StreamReader(webResponse.GetResponseStream());
                        string res = reader.ReadToEnd();
                        globalData = JsonConvert.DeserializeObject<GlobalData>(res);
                        // Success follows the body's errorCode, so a removal the server refuses
                        // with a non-200 code reports failure even over HTTP 200.
                        webApiResult.Success = globalData.errorCode == (int)ERRORCODE.SUCCESS;
                        webApiResult.RetCode = globalData.errorCode;
                        webApiResult.RetMsg = globalData.message;
                        webApiResult.RowData = res;
                    }
                }
                catch (WebException aException)
                {
                    // An HTTP error status becomes RetCode, with the error body kept in RetMsg.
                    using (WebResponse exResponse = aException.Response)
                    {
                        var httpResponse = (HttpWebResponse)exResponse;
                        webApiResult.RetCode = (int)httpResponse.StatusCode;

                        using (Stream responseStream = exResponse.GetResponseStream())
                        {
                            using (StreamReader streamReader = new StreamReader(responseStream))
                            {
                                string errorText = streamReader.ReadToEnd();
                                webApiResult.RetMsg = errorText;
                                webApiResult.RetCode = (int)((HttpWebResponse)aException.Response == null
                                    ? HttpStatusCode.NotImplemented
                                    : ((HttpWebResponse)aException.Response).StatusCode);
                                webApiResult.Success = false;
                            }
                        }
                    }
                }
                finally
                {
                }
            }
            catch (WebException aEx)
            {
                if (aEx != null)
                {
                    // Transport failures before a reply, such as an unreachable host, are reported
                    // as a WebExceptionStatus value.
                    webApiResult.RetCode = (int)aEx.Status;
                    webApiResult.RetMsg = aEx.Message;
                }
                else
                {
                    webApiResult.RetMsg = "Server Not Connection";
                }

                webApiResult.Success = false;
            }

            return webApiResult;
        }

        /// <summary>
        /// Posts a list of contact GUIDs to set_list_as_corrected and returns the reply as
        /// GlobalData.
        /// </summary>
        public WebApiResult SetListAsCorrected(string strToken, List<string> list_ContactGuid,
            out GlobalData globalData)
        {
            globalData = null;
            var webApiResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
                (se, cert, chain, sslerror) => { return sslerror == SslPolicyErrors.None; };

            webApiResult.Success = false;
            try
            {
                string url = strURL + "/api/contact/private/set_list_as_corrected";

                WebRequest httpWebRequest = WebRequest.Create(url);
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                httpWebRequest.Headers.Add("X-Auth-Token:" + strToken);
                httpWebRequest.Method = "POST";
                // Prefixes a JSON array with contactGuids=. A list holding "a" and "b" gives
                // contactGuids=["a","b"]; an empty list gives contactGuids=[], and a null list
                // gives contactGuids=null, since Newtonsoft writes null as that literal.
                string strPostData = "contactGuids=" + JsonConvert.SerializeObject(list_ContactGuid);
                // The body bytes are UTF-8, so non-ASCII characters in a GUID string take more
                // than one byte each.
                byte[] bytes = Encoding.UTF8.GetBytes(strPostData);
                Stream requestStream = httpWebRequest.GetRequestStream();
                requestStream.Write(bytes, 0, bytes.Length);
                requestStream.Close();

                try
                {
                    httpWebRequest.Timeout = GlobalSetting.TimeOutMilliSecond;
                    WebResponse webResponse = httpWebRequest.GetResponse();
                    if (webResponse != null)
                    {
                        StreamReader streamReader = new StreamReader(webResponse.GetResponseStream());
                        if (streamReader != null)
                        {
                            string res = streamReader.ReadToEnd();
                            globalData = JsonConvert.DeserializeObject<GlobalData>(res);
                            // Success follows the body's errorCode, and RowData keeps the raw
                            // reply.
                            webApiResult.Success = globalData.errorCode == (int)ERRORCODE.SUCCESS;
                            webApiResult.RetCode = globalData.errorCode;
                            webApiResult.RetMsg = globalData.message;
                            webApiResult.RowData = res;
                        }
                    }
                }
                catch (WebException aException)
                {
                    // HTTP error replies become RetCode and RetMsg.
                    using (WebResponse exResponse = aException.Response)
                    {
                        var httpResponse = (HttpWebResponse)exResponse;
                        webApiResult.RetCode = (int)httpResponse.StatusCode;

                        using (Stream responseStream = exResponse.GetResponseStream())
                        {
                            using (StreamReader streamReader = new StreamReader(responseStream))
                            {
                                string errorText = streamReader.ReadToEnd();
                                webApiResult.RetMsg = errorText;
                                webApiResult.RetCode = (int)((HttpWebResponse)aException.Response == null
                                    ? HttpStatusCode.NotImplemented
                                    : ((HttpWebResponse)aException.Response).StatusCode);
                                webApiResult.Success = false;
                            }
                        }
                    }
                }
                finally
                {
                }
            }
            catch (WebException aEx)
            {
                if (aEx != null)
                {
                    // A failure before any reply is reported with its WebExceptionStatus value.
                    webApiResult.RetCode = (int)aEx.Status;
                    webApiResult.RetMsg = aEx.Message;
                }
                else
                {
                    webApiResult.RetMsg = "Server Not Connection";
                }

                webApiResult.Success = false;
            }

            return webApiResult;
        }

        /// <summary>
        /// Posts ContactSetFavoriteData as JSON to toggle_favorite_contacts and returns the reply
        /// as GlobalData. Whatever the toggle changes on the server is decided there; this method
        /// only relays the data and the reply.
        /// </summary>
        public WebApiResult ToggleFavoriteContacts(string strToken, ContactSetFavoriteData contactsSetFavoriteData, out GlobalData globalData)
        {
            globalData = null;
            var webApiResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
                (se, cert, chain, sslerror) => { return sslerror == SslPolicyErrors.None; };

            webApiResult.Success = false;

            try
            {
                string url = strURL + "/api/contact/private/toggle_favorite_contacts";

                WebRequest httpWebRequest = WebRequest.Create(url);
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                httpWebRequest.Headers.Add("X-Auth-Token:" + strToken);
                httpWebRequest.Method = "POST";
                // Serialized with default settings, so every public member of
                // ContactSetFavoriteData is sent.
                string strPostData = JsonConvert.SerializeObject(contactsSetFavoriteData);

                byte[] bytes = Encoding.UTF8.GetBytes(strPostData);
                Stream requestStream = httpWebRequest.GetRequestStream();
                requestStream.Write(bytes, 0, bytes.Length);
                requestStream.Close();

                try
                {
                    httpWebRequest.Timeout = GlobalSetting.TimeOutMilliSecond;
                    WebResponse webResponse = httpWebRequest.GetResponse();
                    if (webResponse != null)
                    {
                        StreamReader streamReader = new StreamReader(webResponse.GetResponseStream());
                        if (streamReader != null)
                        {
                            string res = streamReader.ReadToEnd();
                            globalData = JsonConvert.DeserializeObject<GlobalData>(res);
                            // Success follows the body's errorCode.
                            webApiResult.Success = globalData.errorCode == (int)ERRORCODE.SUCCESS;
                            webApiResult.RetCode = globalData.errorCode;
                            webApiResult.RetMsg = globalData.message;
                            webApiResult.RowData = res;
                        }
                    }
                }
                catch (WebException aException)
                {
                    // HTTP error replies are translated into RetCode and RetMsg.
                    using (WebResponse exResponse = aException.Response)
                    {
                        var httpResponse = (HttpWebResponse)exResponse;
                        webApiResult.RetCode = (int)httpResponse.StatusCode;

                        using (Stream responseStream = exResponse.GetResponseStream())
                        {
                            using (StreamReader streamReader = new StreamReader(responseStream))
                            {
                                string errorText = streamReader.ReadToEnd();
                                webApiResult.RetMsg = errorText;
                                webApiResult.RetCode = (int)((HttpWebResponse)aException.Response == null ? HttpStatusCode.NotImplemented : ((HttpWebResponse)aException.Response).StatusCode);
                                webApiResult.Success = false;
                            }
                        }
                    }
                }
                finally
                {
                }
            }
            catch (WebException aEx)
            {
                if (aEx != null)
                {
                    // A transport failure during request setup or the body write is reported as a
                    // WebExceptionStatus value.
                    webApiResult.RetCode = (int)aEx.Status;
                    webApiResult.RetMsg = aEx.Message;
                }
                else
                {
                    webApiResult.RetMsg = "Server Not Connection";
                }

                webApiResult.Success = false;
            }

            return webApiResult;
        }

        /// <summary>
        /// Posts SyncUpdateContactData as JSON to the update endpoint and returns the reply as
        /// GlobalData.
        /// </summary>
        public WebApiResult UpdateContact(string strToken, SyncUpdateContactData syncUpdateContactData,
            out GlobalData globalData)
        {
            globalData = null;
            var webApiResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
                (se, cert, chain, sslerror) => { return sslerror == SslPolicyErrors.None; };

            webApiResult.Success = false;

            try
            {
                string url = strURL + "/api/contact/private/update";

                WebRequest httpWebRequest = WebRequest.Create(url);
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                httpWebRequest.Headers.Add("X-Auth-Token:" + strToken);
                httpWebRequest.Method = "POST";
                // The whole contact payload is sent as one JSON document. Larger payloads still
                // share the standard TimeOutMilliSecond limit for the reply.
                string strPostData = JsonConvert.SerializeObject(syncUpdateContactData);

                byte[] bytes = Encoding.UTF8.GetBytes(strPostData);
                Stream requestStream = httpWebRequest.GetRequestStream();
                requestStream.Write(bytes, 0, bytes.Length);
                requestStream.Close();

                try
                {
                    httpWebRequest.Timeout = GlobalSetting.TimeOutMilliSecond;
                    WebResponse webResponse = httpWebRequest.GetResponse();
                    if (webResponse != null)
                    {
                        StreamReader streamReader = new StreamReader(webResponse.GetResponseStream());
                        if (streamReader != null)
                        {
                            string res = streamReader.ReadToEnd();
                            globalData = JsonConvert.DeserializeObject<GlobalData>(res);
                            // Success follows the body's errorCode.
                            webApiResult.Success = globalData.errorCode == (int)ERRORCODE.SUCCESS;
                            webApiResult.RetCode = globalData.errorCode;
                            webApiResult.RetMsg = globalData.message;
                            webApiResult.RowData = res;
                        }
                    }
                }
                catch (WebException aException)
                {
                    // HTTP error replies are translated into RetCode and RetMsg.
                    using (WebResponse exResponse = aException.Response)
                    {
                        var httpResponse = (HttpWebResponse)exResponse;
                        webApiResult.RetCode = (int)httpResponse.StatusCode;

                        using (Stream responseStream = exResponse.GetResponseStream())
                        {
                            using (StreamReader streamReader = new StreamReader(responseStream))
                            {
                                string errorText = streamReader.ReadToEnd();
                                webApiResult.RetMsg = errorText;
                                webApiResult.RetCode = (int)((HttpWebResponse)aException.Response == null
                                    ? HttpStatusCode.NotImplemented
                                    : ((HttpWebResponse)aException.Response).StatusCode);
                                webApiResult.Success = false;
                            }
                        }
                    }
                }
                finally
                {
                }
            }
            catch (WebException aEx)
            {
                if (aEx != null)
                {
                    // Transport failures are reported as a WebExceptionStatus value.
                    webApiResult.RetCode = (int)aEx.Status;
                    webApiResult.RetMsg = aEx.Message;
                }
                else
                {
                    webApiResult.RetMsg = "Server Not Connection";
                }

                webApiResult.Success = false;
            }

            return webApiResult;
        }
        /// <summary>
        /// Posts the serialized ContactListtoSalesforce to the path held in
        /// WebApiUrl.Contact.ExportContactsToSalesforce, with the target and an optional account id
        /// in the query string. Unlike most methods here, it disposes of the response and reader
        /// through using blocks, and its outer catch reports the exception status without a
        /// fallback message.
        /// </summary>
        public WebApiResult ExportContactstoSalesforce(string strToken, ContactListtoSalesforce vCard, SALESFORCETARGET salesforceTarget, string sfAccountId, out GlobalData globalData)
        {
            globalData = null;
            ServicePointManager.ServerCertificateValidationCallback =
                (se, cert, chain, sslerror) => { return sslerror == SslPolicyErrors.None; };
            var webApiResult = new WebApiResult();
            webApiResult.Success = false;
            try
            {
                // string.Format renders the enum by its member name, so the URL ends in
                // ?salesforceTarget= followed by that name rather than its numeric value.
                string url = strURL + WebApiUrl.Contact.ExportContactsToSalesforce + string.Format("?salesforceTarget={0}", salesforceTarget);
                // The account id is added only when it is non-empty; null and "" both leave the
                // query with the target alone. An id of X appends &salesforceAccountId=X
                // unencoded.
                if (!string.IsNullOrEmpty(sfAccountId))
                    url = url + "&salesforceAccountId=" + sfAccountId;

                WebRequest httpWebRequest = WebRequest.Create(url);
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Headers.Add(HttpRequestHeader.AcceptLanguage,
                    "application/json;charset=UTF-8");
                httpWebRequest.Headers.Add("X-Auth-Token:" + strToken);
                httpWebRequest.Method = "POST";
                // The timeout is set here, before the request stream is opened.
                httpWebRequest.Timeout = GlobalSetting.TimeOutMilliSecond;

                var strPostData = JsonConvert.SerializeObject(vCard);
                var bytes = Encoding.UTF8.GetBytes(strPostData);
                var requestStream = httpWebRequest.GetRequestStream();
                requestStream.Write(bytes, 0, bytes.Length);
                requestStream.Close();

                try
                {
                    // Disposing of the response closes the connection stream once the reply text
                    // has been read.
                    using (var webResponse = httpWebRequest.GetResponse())
                    {
                        using (var streamReader = new StreamReader(webResponse.GetResponseStream()))
                        {
                            string res = streamReader.ReadToEnd();
                            globalData = JsonConvert.DeserializeObject<GlobalData>(res);
                            // Success follows the body's errorCode, and the parsed GlobalData and
                            // raw RowData are both kept.
                            webApiResult.Success = globalData.errorCode == (int) ERRORCODE.SUCCESS;
                            webApiResult.RetCode = globalData.errorCode;
                            webApiResult.RetMsg = globalData.message;
                            webApiResult.RowData = res;
                        }
                    }
                }
                catch (WebException aException)
                {
                    // An HTTP error status becomes RetCode, with the error body in RetMsg.
                    using (WebResponse exResponse = aException.Response)
                    {
                        var httpResponse = (HttpWebResponse) exResponse;
                        webApiResult.RetCode = (int) httpResponse.StatusCode;

                        using (Stream responseStream = exResponse.GetResponseStream())
                        {
                            using (StreamReader streamReader = new StreamReader(responseStream))
                            {
                                string errorText = streamReader.ReadToEnd();
                                webApiResult.RetMsg = errorText;
                                webApiResult.RetCode = (int) ((HttpWebResponse) aException.Response == null
                                    ? HttpStatusCode.NotImplemented
                                    : ((HttpWebResponse) aException.Response).StatusCode);
                                webApiResult.Success = false;
                            }
                        }
                    }
                }
            }
            catch (WebException aEx)
            {
                // A WebException outside the inner try, for example while writing the body, is
                // mapped straight to its status and message, with Success left false.
                webApiResult.RetCode = (int)aEx.Status;
                webApiResult.RetMsg = aEx.Message;
                webApiResult.Success = false;
            }

            return webApiResult;
        }

        /// <summary>
        /// Posts the same ContactListtoSalesforce payload type to the path in
        /// WebApiUrl.Contact.ExportContactsToContactServer, with no query parameters.
        /// </summary>
        public WebApiResult ExportContactsToContactServer(string strToken, ContactListtoSalesforce vCard, out GlobalData globalData)
        {
            globalData = null;
            var webApiResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
                (se, cert, chain, sslerror) => { return sslerror == SslPolicyErrors.None; };

            webApiResult.Success = false;
            try
            {
                // The path comes from the shared WebApiUrl constants rather than a literal, so
                // changing the route there changes this call too.
                string url = strURL + WebApiUrl.Contact.ExportContactsToContactServer;

                WebRequest httpWebRequest = WebRequest.Create(url);
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                httpWebRequest.Headers.Add("X-Auth-Token:" + strToken);
                httpWebRequest.Method = "POST";
                string strPostData = JsonConvert.SerializeObject(vCard);

                byte[] bytes = Encoding.UTF8.GetBytes(strPostData);
                Stream requestStream = httpWebRequest.GetRequestStream();
                requestStream.Write(bytes, 0, bytes.Length);
                requestStream.Close();

                try
                {
                    httpWebRequest.Timeout = GlobalSetting.TimeOutMilliSecond;
                    WebResponse webResponse = httpWebRequest.GetResponse();
                    if (webResponse != null)
                    {
                        StreamReader streamReader = new StreamReader(webResponse.GetResponseStream());
                        if (streamReader != null)
                        {
                            string res = streamReader.ReadToEnd();
                            globalData = JsonConvert.DeserializeObject<GlobalData>(res);
                            // Success follows the body's errorCode.
                            webApiResult.Success = globalData.errorCode == (int)ERRORCODE.SUCCESS;
                            webApiResult.RetCode = globalData.errorCode;
                            webApiResult.RetMsg = globalData.message;
                            webApiResult.RowData = res;
                        }
                    }
                }
                catch (WebException aException)
                {
                    // HTTP error replies become RetCode and RetMsg.
                    using (WebResponse exResponse = aException.Response)
                    {
                        var httpResponse = (HttpWebResponse)exResponse;
                        webApiResult.RetCode = (int)httpResponse.StatusCode;

                        using (Stream responseStream = exResponse.GetResponseStream())
                        {
                            using (StreamReader streamReader = new StreamReader(responseStream))
                            {
                                string errorText = streamReader.ReadToEnd();
                                webApiResult.RetMsg = errorText;
                                webApiResult.RetCode = (int)((HttpWebResponse)aException.Response == null
                                    ? HttpStatusCode.NotImplemented
                                    : ((HttpWebResponse)aException.Response).StatusCode);
                                webApiResult.Success = false;
                            }
                        }
                    }
                }
                finally
                {
                }
            }
            catch (WebException aEx)
            {
                if (aEx != null)
                {
                    // Transport failures are reported as a WebExceptionStatus value.
                    webApiResult.RetCode = (int)aEx.Status;
                    webApiResult.RetMsg = aEx.Message;
                }
                else
                {
                    webApiResult.RetMsg = "Server Not Connection";
                }

                webApiResult.Success = false;
            }

            return webApiResult;
        }

        /// <summary>
        /// Uploads one image file as a single multipart part named multipartFile, declared as
        /// image/jpeg, and returns the reply as GlobalData. A missing file makes FileInfo.Length
        /// throw FileNotFoundException, which is not caught here.
        /// </summary>
        public WebApiResult UploadImage(string strToken, string strFilePath, out GlobalData globalData)
        {
            globalData = null;
            var webApiResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
                (se, cert, chain, sslerror) => { return sslerror == SslPolicyErrors.None; };

            webApiResult.Success = false;
            try
            {
                string boundary = "WorldCardTeam_Windows";
                string url = strURL + "/api/contact/private/upload_image";

                WebRequest httpWebRequest = WebRequest.Create(url);
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "multipart/form-data; boundary=" + boundary;
                httpWebRequest.Headers.Add("X-Auth-Token:" + strToken);

                // Part header with the bare file name and a Content-Type line. For a file named
                // card.jpg it is 129 bytes: 23 for the dashes and boundary, 66 for the disposition
                // prefix including its leading CRLF, 8 for the name, 1 for the closing quote, and
                // 31 for the type line and blank line.
                string message1 = "--" + boundary +
                                  "\r\nContent-Disposition: form-data; name=\"multipartFile\"; filename=\"" +
                                  Path.GetFileName(strFilePath) +
                                  "\"" +
                                  "\r\nContent-type: image/jpeg \r\n\r\n";
                // Closing delimiter of 27 bytes. Its leading CRLF also ends the file content.
                string message2 = "\r\n--" + boundary + "--";

                FileInfo fileInfo = new FileInfo(strFilePath);

                // Must equal the exact bytes written. With the 129-byte header for card.jpg and a
                // 50,000-byte file, it is 129 + 27 + 50,000 = 50,156.
                httpWebRequest.ContentLength = Encoding.UTF8.GetByteCount(message1) + Encoding.UTF8.GetByteCount(message2) + fileInfo.Length;
                Stream requestStream = httpWebRequest.GetRequestStream();
                byte[] bytes1 = Encoding.UTF8.GetBytes(message1);
                requestStream.Write(bytes1, 0, bytes1.Length);
                // The file is opened with FileShare.ReadWrite and streamed in 1024-byte chunks.
                // Its size must not change after FileInfo.Length was read, or the body length
                // would no longer match ContentLength.
                using (FileStream fileStream = new FileStream(strFilePath, FileMode.Open, FileAccess.Read,
                    FileShare.ReadWrite))
                {
                    fileStream.Seek(0L, SeekOrigin.Begin);
                    int length = 1024;
                    byte[] buffer = new byte[length];
                    int count;
                    while ((count = fileStream.Read(buffer, 0, length)) > 0)
                        requestStream.Write(buffer, 0, count);
                }

                // Written last so the body ends with the closing delimiter, matching the length
                // declared above.
                byte[] bytes2 = Encoding.UTF8.GetBytes(message2);
                requestStream.Write(bytes2, 0, bytes2.Length);
                // Closing the stream completes the upload before the reply is requested.
                requestStream.Close();

                try
                {
                    httpWebRequest.Timeout = GlobalSetting.TimeOutMilliSecond;
                    WebResponse webResponse = httpWebRequest.GetResponse();
                    if (webResponse != null)
                    {
                        StreamReader streamReader = new StreamReader(webResponse.GetResponseStream());
                        if (streamReader != null)
                        {
                            string res = streamReader.ReadToEnd();
                            globalData = JsonConvert.DeserializeObject<GlobalData>(res);
                            // Success follows the body's errorCode. RowData keeps the raw reply,
                            // from which a caller can read any reference to the uploaded image.
                            webApiResult.Success = globalData.errorCode == (int)ERRORCODE.SUCCESS;
                            webApiResult.RetCode =  globalData.errorCode;
                            webApiResult.RetMsg = globalData.message;
                            webApiResult.RowData = res;
                        }
                    }
                }
                catch (WebException aException)
                {
                    // An HTTP error reply, for example when the server rejects the file, becomes
                    // RetCode and RetMsg.
                    using (WebResponse exResponse = aException.Response)
                    {
                        var httpResponse = (HttpWebResponse)exResponse;
                        webApiResult.RetCode = (int)httpResponse.StatusCode;

                        using (Stream responseStream = exResponse.GetResponseStream())
                        {
                            using (StreamReader streamReader = new StreamReader(responseStream))
                            {
                                string errorText = streamReader.ReadToEnd();
                                webApiResult.RetMsg = errorText;
                                webApiResult.RetCode = (int)((HttpWebResponse)aException.Response == null ? HttpStatusCode.NotImplemented : ((HttpWebResponse)aException.Response).StatusCode);
                                webApiResult.Success = false;
                            }
                        }
                    }
                }
                finally
                {
                }
            }
            catch (WebException aEx)
            {
                if (aEx != null)
                {
                    // Failures while streaming the file to the server throw from the request
                    // stream and are reported here with the WebExceptionStatus value.
                    webApiResult.RetCode = (int)aEx.Status;
                    webApiResult.RetMsg = aEx.Message;
                }
                else
                {
                    webApiResult.RetMsg = "Server Not Connection";
                }

                webApiResult.Success = false;
            }

            return webApiResult;
        }

        /// <summary>
        /// Posts a form-encoded notice GUID to get_notice_content and returns the reply as
        /// GlobalData. This is the first of the notice methods; the ones below it hand HTTP error
        /// replies to ExceptionResponse.ReturnException instead of reading them inline.
        /// </summary>
        public WebApiResult GetNoticeContent(string strToken, string strNoticeGuid, out GlobalData globalData)
        {
            globalData = null;
            var webApiResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
                (se, cert, chain, sslerror) => { return sslerror == SslPolicyErrors.None; };

            webApiResult.Success = false;
            try
            {
                string url = strURL + "/api/notice/get_notice_content";

                WebRequest httpWebRequest = WebRequest.Create(url);
                // Form encoding matches the name=value body built below, unlike the JSON content
                // type used by the contact methods.
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                httpWebRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                httpWebRequest.Headers.Add("X-Auth-Token:" + strToken);
                httpWebRequest.Method = "POST";
                StringBuilder strPostData = new StringBuilder();
                // HttpUtility.UrlEncode escapes reserved characters, so a space becomes + and &
                // becomes %26. A null GUID throws NullReferenceException at ToString before any
                // request is made, and that exception is not caught.
                strPostData.Append("noticeGuid=" + HttpUtility.UrlEncode(strNoticeGuid.ToString()));
                byte[] bytes = Encoding.UTF8.GetBytes(strPostData.ToString());
                Stream requestStream = httpWebRequest.GetRequestStream();
                requestStream.Write(bytes, 0, bytes.Length);
                requestStream.Close();

                try
                {
                    httpWebRequest.Timeout = GlobalSetting.TimeOutMilliSecond;
                    WebResponse webResponse = httpWebRequest.GetResponse();
                    if (webResponse != null)
                    {
                        StreamReader streamReader = new StreamReader(webResponse.GetResponseStream());
                        if (streamReader != null)
                        {
                            string res = streamReader.ReadToEnd();
                            globalData = JsonConvert.DeserializeObject<GlobalData>(res);
                            // Success follows the body's errorCode.
                            webApiResult.Success = globalData.errorCode == (int)ERRORCODE.SUCCESS;
                            webApiResult.RetCode = globalData.errorCode;
                            webApiResult.RetMsg = globalData.message;
                            webApiResult.RowData = res;
                        }
                    }
                }
                catch (WebException aException)
                {
                    // The WebApiResult returned by ExceptionResponse.ReturnException replaces the
                    // local one, so whatever that helper sets is what the caller receives.
                    webApiResult = ExceptionResponse.ReturnException(aException, webApiResult);
                }
                finally
                {
                }
            }
            catch (WebException aEx)
            {
                if (aEx != null)
                {
                    // A failure while opening or writing the request stream is reported with the
                    // WebExceptionStatus value.
                    webApiResult.RetCode = (int)aEx.Status;
                    webApiResult.RetMsg = aEx.Message;
                }
                else
                {
                    webApiResult.RetMsg = "Server Not Connection";
                }

                webApiResult.Success = false;
            }

            return webApiResult;

        }
            
        /// <summary>
        /// Posts the notice category and read status as form fields to get_notice_list and parses
        /// the reply into GetNoticeList.
        /// </summary>
        public WebApiResult GetNoticeList(string strToken, NotifyCategory notifytype, NoticeReadStatus status, out GetNoticeList getNoticeList)
        {
            getNoticeList = null;
            var webApiResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
                (se, cert, chain, sslerror) => { return sslerror == SslPolicyErrors.None; };

            webApiResult.Success = false;
            try
            {
                string url = strURL + "/api/notice/get_notice_list";

                WebRequest httpWebRequest = WebRequest.Create(url);
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                httpWebRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                httpWebRequest.Headers.Add("X-Auth-Token:" + strToken);
                httpWebRequest.Method = "POST";
                // Enum ToString yields member names, so the body reads
                // notifyCategory=<name>&noticeReadStatus=<name>. The values are not passed through
                // UrlEncode, unlike in the pageable variant.
                string strParameter = "notifyCategory=" + notifytype.ToString() + "&noticeReadStatus=" + status.ToString();

                byte[] bytes = Encoding.UTF8.GetBytes(strParameter);
                Stream requestStream = httpWebRequest.GetRequestStream();
                requestStream.Write(bytes, 0, bytes.Length);
                requestStream.Close();

                try
                {
                    httpWebRequest.Timeout = GlobalSetting.TimeOutMilliSecond;
                    WebResponse webResponse = httpWebRequest.GetResponse();
                    if (webResponse != null)
                    {
                        StreamReader streamReader = new StreamReader(webResponse.GetResponseStream());
                        if (streamReader != null)
                        {
                            string res = streamReader.ReadToEnd();
                            getNoticeList = JsonConvert.DeserializeObject<GetNoticeList>(res);
                            // Success follows the body's errorCode.
                            webApiResult.Success = getNoticeList.errorCode == (int)ERRORCODE.SUCCESS;
                            webApiResult.RetCode = getNoticeList.errorCode;
                            webApiResult.RetMsg = getNoticeList.message;
                            webApiResult.RowData = res;
                        }
                    }
                }
                catch (WebException aException)
                {
                    // HTTP error replies go to ExceptionResponse.ReturnException, whose result
                    // replaces webApiResult.
                    webApiResult = ExceptionResponse.ReturnException(aException, webApiResult);
                }
                finally
                {
                }
            }
            catch (WebException aEx)
            {
                if (aEx != null)
                {
                    // Transport failures during the body write are reported as a
                    // WebExceptionStatus value.
                    webApiResult.RetCode = (int)aEx.Status;
                    webApiResult.RetMsg = aEx.Message;
                }
                else
                {
                    webApiResult.RetMsg = "Server Not Connection";
                }

                webApiResult.Success = false;
            }

            return webApiResult;
        }

        /// <summary>
        /// Posts paging and sorting parameters as form fields to get_notice_list_pageable and
        /// parses the reply into GetListPageable. Here the request stream is opened inside the
        /// inner try, so a WebException from connecting also goes through
        /// ExceptionResponse.ReturnException.
        /// </summary>
        public WebApiResult GetNoticeListPageable(string strToken, NotifyCategory notifyCategory, NoticeReadStatus noticeReadStatus, 
            int iPage, int iPageSize, NoticeSortField noticeSortField, SortDirection sortDirection, out GetListPageable getListPageable)
        {
            getListPageable = null;
            var webApiResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
                (se, cert, chain, sslerror) => { return sslerror == SslPolicyErrors.None; };

            webApiResult.Success = false;
            try
            {
                string url = strURL + "/api/notice/get_notice_list_pageable";

                WebRequest httpWebRequest = WebRequest.Create(url);
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                httpWebRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                httpWebRequest.Headers.Add("X-Auth-Token:" + strToken);
                httpWebRequest.Method = "POST";
                StringBuilder strPostData = new StringBuilder();
                // Builds six &-separated fields, each value URL-encoded. With page 2 and page size
                // 20, the middle of the body reads page=2&pageSize=20&, and no trailing & follows
                // the last field.
                strPostData.Append("notifyCategory=" + HttpUtility.UrlEncode(notifyCategory.ToString()) + "&");
                strPostData.Append("noticeReadStatus=" + HttpUtility.UrlEncode(noticeReadStatus.ToString()) + "&");
                strPostData.Append("page=" + HttpUtility.UrlEncode(iPage.ToString()) + "&");
                strPostData.Append("pageSize=" + HttpUtility.UrlEncode(iPageSize.ToString()) + "&");
                // Only the sort field name is lowercased before encoding; the category, read
                // status and sort direction keep the case of their enum member names.
                strPostData.Append("noticeSortField=" + HttpUtility.UrlEncode(noticeSortField.ToString().ToLower()) + "&");
                strPostData.Append("sortDirection=" + HttpUtility.UrlEncode(sortDirection.ToString()));

                byte[] bytes = Encoding.UTF8.GetBytes(strPostData.ToString());
                // Declared before the inner try, so opening the stream happens inside the block
                // whose catch handles WebException.
                Stream requestStream = null;
                 
                try
                {
                    // A connect failure here goes to the inner catch and
                    // ExceptionResponse.ReturnException rather than to the outer
                    // WebExceptionStatus branch.
                    requestStream = httpWebRequest.GetRequestStream();
                    requestStream.Write(bytes, 0, bytes.Length);
                    requestStream.Close();
                    httpWebRequest.Timeout = GlobalSetting.TimeOutMilliSecond;
                    WebResponse webResponse = httpWebRequest.GetResponse();
                    if (webResponse != null)
                    {
                        StreamReader streamReader = new StreamReader(webResponse.GetResponseStream());
                        if (streamReader != null)
                        {
                            string res = streamReader.ReadToEnd();
                            getListPageable = JsonConvert.DeserializeObject<GetListPageable>(res);
                            // Success follows the body's errorCode, and the page of notices stays
                            // available through getListPageable and RowData.
                            webApiResult.Success = getListPageable.errorCode == (int)ERRORCODE.SUCCESS;
                            webApiResult.RetCode = getListPageable.errorCode;
                            webApiResult.RetMsg = getListPageable.message;
                            webApiResult.RowData = res;
                        }
                    }
                }
                catch (WebException aException)
                {
                    // Every WebException from opening the stream through reading the reply ends up
                    // here.
                    webApiResult = ExceptionResponse.ReturnException(aException, webApiResult);
                }
                finally
                {
                }
            }
            catch (WebException aEx)
            {
                if (aEx != null)
                {
                    webApiResult.RetCode = (int)aEx.Status;
                    webApiResult.RetMsg = aEx.Message;
                }
                else
                {
                    webApiResult.RetMsg = "Server Not Connection";
                }

                webApiResult.Success = false;
            }

            return webApiResult;
        }

        /// <summary>
        /// Posts the notice category as a form field to get_unviewed_notice_count and returns the
        /// reply as GlobalData. A single try surrounds the whole exchange, so every WebException,
        /// whether raised while connecting, writing or reading, passes through
        /// ExceptionResponse.ReturnException.
        /// </summary>
        public WebApiResult GetUnviewedNoticeCount(string strToken, NotifyCategory notifyCategory, out GlobalData globalData)
        {
            globalData = null;
            var webApiResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
                (se, cert, chain, sslerror) => { return sslerror == SslPolicyErrors.None; };

            webApiResult.Success = false;

            try
            {
                string url = strURL + "/api/notice/get_unviewed_notice_count";

                WebRequest httpWebRequest = WebRequest.Create(url);
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                httpWebRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                httpWebRequest.Headers.Add("X-Auth-Token:" + strToken);
                httpWebRequest.Method = "POST";
                StringBuilder strPostData = new StringBuilder();
                // The category enum's member name is URL-encoded, giving a body of the form
                // notifyCategory=<name>.
                strPostData.Append("notifyCategory=" + HttpUtility.UrlEncode(notifyCategory.ToString()));

                byte[] bytes = Encoding.UTF8.GetBytes(strPostData.ToString());
                Stream requestStream = httpWebRequest.GetRequestStream();
                requestStream.Write(bytes, 0, bytes.Length);
                requestStream.Close();

                // The timeout is set after the body is written and bounds only the wait for the
                // reply.
                httpWebRequest.Timeout = GlobalSetting.TimeOutMilliSecond;
                WebResponse webResponse = httpWebRequest.GetResponse();
                if (webResponse != null)
                {
                    StreamReader streamReader = new StreamReader(webResponse.GetResponseStream());
                    if (streamReader != null)
                    {
                        string res = streamReader.ReadToEnd();
                        globalData = JsonConvert.DeserializeObject<GlobalData>(res);
                        // Success follows the body's errorCode; the count itself is read from
                        // globalData or RowData by the caller.
                        webApiResult.Success = globalData.errorCode == (int)ERRORCODE.SUCCESS;
                        webApiResult.RetCode = globalData.errorCode;
                        webApiResult.RetMsg = globalData.message;
                        webApiResult.RowData = res;
                    }
                }
            }
            catch (WebException aException)
            {
                // The helper's returned WebApiResult replaces the local one.
                webApiResult = ExceptionResponse.ReturnException(aException, webApiResult);
            }
            finally
            {
            }

            return webApiResult;
        }

        /// <summary>
        /// Posts with no body to set_last_notice_viewed and returns the reply as GlobalData.
        /// Request creation sits outside the try, so only failures from GetResponse onward are
        /// translated.
        /// </summary>
        public WebApiResult SetLastNoticeViewed(string strToken, out GlobalData globalData)
        {
            globalData = null;
            var webApiResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
                (se, cert, chain, sslerror) => { return sslerror == SslPolicyErrors.None; };

            webApiResult.Success = false;

            string url = strURL + "/api/notice/set_last_notice_viewed";

            WebRequest httpWebRequest = WebRequest.Create(url);
            httpWebRequest.ContentType = "application/x-www-form-urlencoded";
            httpWebRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
            httpWebRequest.Headers.Add("X-Auth-Token:" + strToken);
            // The request stream is never opened, so the POST carries headers only. The form
            // content type is sent with no fields.
            httpWebRequest.Method = "POST";

            try
            {
                httpWebRequest.Timeout = GlobalSetting.TimeOutMilliSecond;
                WebResponse webResponse = httpWebRequest.GetResponse();
                if (webResponse != null)
                {
                    StreamReader streamReader = new StreamReader(webResponse.GetResponseStream());
                    if (streamReader != null)
                    {
                        string res = streamReader.ReadToEnd();
                        globalData = JsonConvert.DeserializeObject<GlobalData>(res);
                        // Success follows the body's errorCode.
                        webApiResult.Success = globalData.errorCode == (int)ERRORCODE.SUCCESS;
                        webApiResult.RetCode = globalData.errorCode;
                        webApiResult.RetMsg = globalData.message;
                        webApiResult.RowData = res;
                    }
                }

            }
            catch (WebException aException)
            {
                // Any WebException from GetResponse, including connection failures, goes to
                // ExceptionResponse.ReturnException.
                webApiResult = ExceptionResponse.ReturnException(aException, webApiResult);
            }
            finally
            {
            }

            return webApiResult;
        }

        /// <summary>
        /// Posts the serialized Send_contacts_shared_notice object as JSON to
        /// send_contacts_shared_notice and returns the reply as GlobalData.
        /// </summary>
        public WebApiResult Send_contacts_shared_notice(string strToken, Send_contacts_shared_notice send_contacts_shared_notice, out GlobalData globalData)
        {
            globalData = null;
            var webApiResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
                (se, cert, chain, sslerror) => { return sslerror == SslPolicyErrors.None; };

            webApiResult.Success = false;

            string url = strURL + "/api/notice/send_contacts_shared_notice";

            WebRequest httpWebRequest = WebRequest.Create(url);
            httpWebRequest.ContentType = "application/json";
            httpWebRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
            httpWebRequest.Headers.Add("X-Auth-Token:" + strToken);
            httpWebRequest.Method = "POST";

            try
            {
                // Serialization happens inside the try, but only WebException is caught, so a
                // serializer error still propagates to the caller.
                string strParameter = JsonConvert.SerializeObject(send_contacts_shared_notice);

                byte[] bytes = Encoding.UTF8.GetBytes(strParameter);
                // Opening the request stream is inside the try here, so a refused connection is
                // handled by ExceptionResponse.ReturnException.
                Stream requestStream = httpWebRequest.GetRequestStream();
                requestStream.Write(bytes, 0, bytes.Length);
                requestStream.Close();

                httpWebRequest.Timeout = GlobalSetting.TimeOutMilliSecond;
                WebResponse webResponse = httpWebRequest.GetResponse();
                if (webResponse != null)
                {
                    StreamReader streamReader = new StreamReader(webResponse.GetResponseStream());
                    if (streamReader != null)
                    {
                        string res = streamReader.ReadToEnd();
                        globalData = JsonConvert.DeserializeObject<GlobalData>(res);
                        // Success follows the body's errorCode.
                        webApiResult.Success = globalData.errorCode == (int)ERRORCODE.SUCCESS;
                        webApiResult.RetCode = globalData.errorCode;
                        webApiResult.RetMsg = globalData.message;
                        webApiResult.RowData = res;
                    }
                }
            }
            catch (WebException aException)
            {
                // The helper's result replaces webApiResult for every WebException raised in the
                // try.
                webApiResult = ExceptionResponse.ReturnException(aException, webApiResult);
            }
            finally
            {
            }

            return webApiResult;
        }
        /// <summary>
        /// Posts the serialized PageSendResult as JSON to the path in
        /// WebApiUrl.Contact.GetByGuidList and parses the reply into PageResponseResult. It is the
        /// only method here that waits for the reply using GlobalSetting.SpecilTimeOutMilliSecond
        /// rather than TimeOutMilliSecond.
        /// </summary>
        public WebApiResult GetByGuidList(string strToken, PageSendResult pageSendResult, out PageResponseResult pageResponseResult)
        {
            pageResponseResult = null;
            var webApiResult = new WebApiResult();
            ServicePointManager.ServerCertificateValidationCallback =
                (se, cert, chain, sslerror) => { return sslerror == SslPolicyErrors.None; };

            webApiResult.Success = false;
            string url = strURL + WebApiUrl.Contact.GetByGuidList;

            WebRequest httpWebRequest = WebRequest.Create(url);
            httpWebRequest.ContentType = "application/json";
            httpWebRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
            httpWebRequest.Headers.Add("X-Auth-Token:" + strToken);
            httpWebRequest.Method = "POST";

            try
            {
                // The GUIDs and paging values travel in the JSON body, so the URL carries no query
                // string.
                string strParameter = JsonConvert.SerializeObject(pageSendResult);

                byte[] bytes = Encoding.UTF8.GetBytes(strParameter);
                Stream requestStream = httpWebRequest.GetRequestStream();
                requestStream.Write(bytes, 0, bytes.Length);
                requestStream.Close();

                // The separate timeout setting lets this call wait a different length of time than
                // the other requests before GetResponse throws a Timeout WebException.
                httpWebRequest.Timeout = GlobalSetting.SpecilTimeOutMilliSecond;
                WebResponse webResponse = httpWebRequest.GetResponse();
                if (webResponse != null)
                {
                    StreamReader streamReader = new StreamReader(webResponse.GetResponseStream());
                    if (streamReader != null)
                    {
                        string res = streamReader.ReadToEnd();
                        pageResponseResult = JsonConvert.DeserializeObject<PageResponseResult>(res);
                        // Success follows the body's errorCode, and pageResponseResult carries the
                        // requested contacts.
                        webApiResult.Success = pageResponseResult.errorCode == (int)ERRORCODE.SUCCESS;
                        webApiResult.RetCode = pageResponseResult.errorCode;
                        webApiResult.RetMsg = pageResponseResult.message;
                        webApiResult.RowData = res;
                    }
                }
            }
            catch (WebException aException)
            {
                // Timeouts, connection failures and HTTP error replies all pass through
                // ExceptionResponse.ReturnException.
                webApiResult = ExceptionResponse.ReturnException(aException, webApiResult);
            }
            finally
            {
            }
            return webApiResult;
        }
        /// <summary>
        /// Codes compared with the errorCode field of parsed reply bodies. SUCCESS is 200, and a
        /// body whose errorCode equals it is what sets Success to true in the methods above.
        /// </summary>
        private enum ERRORCODE
        {
            SUCCESS = 200,
            UNKNOWEXCETION = 500
        }
    }
}
