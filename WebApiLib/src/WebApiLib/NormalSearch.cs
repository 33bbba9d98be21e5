/*
 * Sends a keyword contact search to a web API as a form-encoded POST carrying a token header, then
 * parses the JSON reply into a typed result plus a summary of success, code, message and raw text.
 * The base URL is set once at construction and joined with a path from WebApiUrl on each call.
 * Only WebException is caught and turned into the summary by ExceptionResponse; other exceptions
 * reach the caller.
 */
using Newtonsoft.Json;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Web;

namespace WebApiLib
{
    class NormalSearch
    {
        #region vars
        private string strURL;
        /// <summary>
        /// The reply's errorCode is compared with SUCCESS; any other code leaves the summary's
        /// Success false.
        /// </summary>
        private enum ERRORCODE
        {
            SUCCESS = 200,
            UNKNOWEXCETION = 500
        }
        #endregion

        #region constructor
        public NormalSearch(string strURL)
        {
            this.strURL = strURL;
        }
        #endregion

        #region methods 
        /// <summary>
        /// Success starts false, so any path that never reaches the parsing step reports failure,
        /// and the out result then stays null.
        /// </summary>
        public WebApiResult SearchPublicContactbyKeywordSorted(string strToken, string strKeyWord, int iPage, int iPageSize, ContactsimpleinfoSortField contactsimpleinfoSortField, SortDirection asortDirection , out SearchPublicContactbyKeywordSortedResult SearchPublicContactbyKeywordSortedResult)
        {
            SearchPublicContactbyKeywordSortedResult = null;
            WebApiResult webApiResult = new WebApiResult();
            webApiResult.Success = false;
            try
            {
                // The two parts are joined with no separator, so the slash must come from the base
                // URL or from the path.
                string strFinalURL = strURL + WebApiUrl.normal_search.SearchPublicContactbyKeywordSorted;
                var Request = WebRequest.Create(strFinalURL);
                Request.ContentType = "application/x-www-form-urlencoded";
                Request.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
                Request.Headers.Add("X-Auth-Token:" + strToken);
                Request.Method = "POST";
                
                // Only the keyword is URL-encoded; the enums are written as their names. For
                // example, keyword "a b", page 1 and size 20 give
                // "keyWord=a+b&page=1&pageSize=20&...".
                var strKeywordParams = string.Format("keyWord={0}&page={1}&pageSize={2}&contactsimpleinfoSortField={3}&sortDirection={4}",
                                                                             HttpUtility.UrlEncode(strKeyWord),
                                                                             iPage,
                                                                             iPageSize,
                                                                             contactsimpleinfoSortField,
                                                                             asortDirection);

                byte[] postData = System.Text.Encoding.UTF8.GetBytes(strKeywordParams);
                Stream newStream = Request.GetRequestStream();
                
                newStream.Write(postData, 0, postData.Length);
                newStream.Close();
                Request.Timeout = GlobalSetting.TimeOutMilliSecond;
                var Response = Request.GetResponse();
                if (Response != null)
                {
                    StreamReader sr = new StreamReader(Response.GetResponseStream());
                    if (sr != null)
                    {
                        var strResult = sr.ReadToEnd();
                        SearchPublicContactbyKeywordSortedResult = JsonConvert.DeserializeObject<SearchPublicContactbyKeywordSortedResult>(strResult);
                        webApiResult.Success = SearchPublicContactbyKeywordSortedResult.errorCode == (int)ERRORCODE.SUCCESS;
                        webApiResult.RetCode = SearchPublicContactbyKeywordSortedResult.errorCode;
                        webApiResult.RetMsg = SearchPublicContactbyKeywordSortedResult.message; 
                        // RowData keeps the full raw JSON text next to the parsed fields.
                        webApiResult.RowData = strResult;
                    }
                }
            }
            catch (WebException we)
            {
                // The returned object replaces the whole summary, so the earlier false Success no
                // longer applies unless ExceptionResponse sets it.
                webApiResult = ExceptionResponse.ReturnException(we, webApiResult);
            }

            return webApiResult;
        }
        #endregion
    }
}
