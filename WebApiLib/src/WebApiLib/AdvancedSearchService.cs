/*
 * Posts an advanced contact search to the server and turns the JSON reply into a
 * SearchContactResult plus a WebApiResult summary.
 */
using Newtonsoft.Json;
using System.IO;
using System.Net;

namespace WebApiLib
{
    class AdvancedSearchService
    {
        private string strURL;

        public AdvancedSearchService(string strURL)
        {
            this.strURL = strURL;
        }

        /// <summary>
        /// resultData is set to null first so that it has a value on the WebException path, where
        /// it stays null.
        /// </summary>
        public WebApiResult SearchContact(string strToken, SearchContactVo searchContactVo, out SearchContactResult resultData)
        {
            resultData = null;
            WebApiResult wResult = new WebApiResult();
            try
            {
                WebRequest req = null;
                CommonMethod.CreateRequest(strURL + "/api/search/advanced/search_contact", strToken, CommonMethod.MethodType.POST, ref req);
                Stream stream = null;
                CommonMethod.PostDataStream(req, searchContactVo, ref stream);
                stream.Close();
                req.Timeout = GlobalSetting.TimeOutMilliSecond;
                using (WebResponse resp = req.GetResponse())
                using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                {
                    string streamtoStr = sr.ReadToEnd();
                    resultData = JsonConvert.DeserializeObject<SearchContactResult>(streamtoStr);
                    // Success follows the errorCode inside the JSON body, not the HTTP status, and
                    // RowData keeps the raw text. Only WebException is caught, so a failed parse
                    // reaches the caller.
                    wResult.Success = resultData.errorCode == 200;
                    wResult.RetCode = resultData.errorCode;
                    wResult.RetMsg = resultData.message;
                    wResult.RowData = streamtoStr;
                }
            }
            catch (WebException ex)
            {
                wResult = ExceptionResponse.ReturnException(ex, wResult);
            }
            return wResult;
        }
    }
}
