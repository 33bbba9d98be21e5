/*
 * Turns a failed call's WebException into failure fields on the WebApiResult it is given, and
 * returns that same object. When the server sent a response, its HTTP status and body text become
 * RetCode and RetMsg. Otherwise RetCode holds the WebExceptionStatus value and RetMsg the inner
 * exception or the message. When ex is null, only a fixed message is set. Success ends false on
 * every path.
 */
using System.IO;
using System.Net;

namespace WebApiLib
{
    public static class ExceptionResponse
    {
        public static WebApiResult ReturnException(WebException ex, WebApiResult wResult)
        {
            if (ex != null && ex.Response != null)
            {
                // The using disposes ex.Response once the body has been read.
                using (WebResponse exceptResponse = ex.Response)
                {
                    // The cast assumes an HTTP response, and any other WebResponse type would
                    // throw here.
                    HttpWebResponse httpResponse = (HttpWebResponse)exceptResponse;
                    wResult.RetCode = (int)httpResponse.StatusCode;

                    using (Stream data = exceptResponse.GetResponseStream())
                    {
                        if (data != null)
                        {
                            using (var reader = new StreamReader(data))
                            {
                                string text = reader.ReadToEnd();
                                wResult.RetMsg = text;

                                wResult.RetCode = (int)((HttpWebResponse)ex.Response == null ? HttpStatusCode.NotImplemented : ((HttpWebResponse)ex.Response).StatusCode);

                                wResult.Success = false;

                            }
                        }
                        else
                        {
                            wResult.RetMsg = ex.ToString();
                            wResult.Success = false;
                        }
                    }



                }
            }
            else
            {
                if (ex != null)
                {
                    // This is the WebExceptionStatus enum value, such as a connect failure, not an
                    // HTTP status code.
                    wResult.RetCode = (int)ex.Status;
                    if (ex.InnerException != null)
                    {
                        wResult.RetMsg = ex.InnerException.ToString();
                    }
                    else
                    {
                        wResult.RetMsg = ex.Message;
                    }

                }
                else
                {
                    // RetCode is not set on this path, so it keeps whatever value the caller gave
                    // it.
                    wResult.RetMsg = "Server Not Connection";
                }
                wResult.Success = false;
            }
            return wResult;
        }
    }
}
