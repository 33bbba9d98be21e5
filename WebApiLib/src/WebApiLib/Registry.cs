/*
 * Fetches the registry list over HTTP GET and converts the JSON reply into a getAllRegistryResult.
 * The base URL from the constructor is joined with WebApiUrl.Registry.getAllRegistry, and the
 * token goes in the X-Auth-Token header. Status is returned as a WebApiResult, and the parsed body
 * comes back through the out parameter.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Security;

namespace WebApiLib
{
    class Registry
    {
        private string strURL;
        public Registry(string strURL)
        {
            this.strURL = strURL;
        }

        private enum ERRORCODE
        {
            SUCCESS = 200,
            UNKNOWEXCETION = 500
        };

        public WebApiResult getAllRegistry(string strToken, out getAllRegistryResult agetAllRegistryResult)
        {
            agetAllRegistryResult = null;
            WebApiResult retResult = new WebApiResult();
            // Assigning this process-wide callback affects every later HTTPS request in the
            // AppDomain and accepts a certificate only when there are no SSL policy errors.
            ServicePointManager.ServerCertificateValidationCallback =
                                        (sender, certificate, chain, sslPolicyErrors) => { return sslPolicyErrors == SslPolicyErrors.None; };
            retResult.Success = false;

            try
            {
                String url = strURL + WebApiUrl.Registry.getAllRegistry;
                WebRequest myReq = WebRequest.Create(url);
                myReq.ContentType = "application/x-www-form-urlencoded";
                myReq.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                myReq.Headers.Add("X-Auth-Token:" + strToken);
                myReq.Method = "GET";

                myReq.Timeout = GlobalSetting.TimeOutMilliSecond;
                // Throws WebException on a timeout or an error status, so control jumps to the
                // catch and the out result stays null.
                WebResponse wr = myReq.GetResponse();
                if (wr != null)
                {
                    StreamReader sr = new StreamReader(wr.GetResponseStream());
                    if (sr != null)
                    {
                        string returnResult = sr.ReadToEnd();
                        agetAllRegistryResult = Newtonsoft.Json.JsonConvert.DeserializeObject<getAllRegistryResult>(returnResult);
                        // Success depends on the errorCode in the JSON body, not on the HTTP
                        // status. For example, errorCode 500 sets Success to false while RetCode
                        // and RetMsg still hold the server's values.
                        retResult.Success = (agetAllRegistryResult.errorCode == (int)ERRORCODE.SUCCESS) ? true : false;
                        retResult.RetCode = agetAllRegistryResult.errorCode;
                        retResult.RetMsg = agetAllRegistryResult.message;
                        retResult.RowData = returnResult;
                    }
                }
            }
            catch (WebException err)
            {
                // Success stays false here unless ExceptionResponse.ReturnException changes it.
                retResult = ExceptionResponse.ReturnException(err, retResult);
            }
            return retResult;
        }
    }
}
