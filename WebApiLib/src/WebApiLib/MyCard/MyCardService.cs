/*
 * Client for the my-card endpoints. Each public method builds a path, sometimes with URL-encoded
 * query values, and calls Send<T>. Send<T> POSTs it with the token, deserializes the reply into
 * MyCardResult<T> and summarizes it as a WebApiResult. The public method then copies result.data
 * out when a reply was parsed, and requests without a body pass null as the JSON object.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Web;

namespace WebApiLib.MyCard
{
    class MyCardService
    {
        private string strURL;

        public MyCardService(string strURL)
        {
            this.strURL = strURL;
        }

        public WebApiResult GetMyCard(string strToken, string myCardId, out MyCardInfo myCard)
        {
            myCard = null;
            MyCardResult<MyCardInfo> result;
            WebApiResult wResult = Send(strToken, "/api/my_card/get?myCardId=" + HttpUtility.UrlEncode(myCardId), null, out result);
            // result stays null when Send caught a WebException, so myCard is left null. A parsed
            // reply is copied even when its errorCode is not 200.
            if (result != null)
            {
                myCard = result.data;
            }
            return wResult;
        }

        public WebApiResult GetMyCardImage(string strToken, string myCardId, IMAGETYPE type, out string base64image)
        {
            base64image = null;
            MyCardResult<string> result;
            // IMAGETYPE goes by member name, so REAR gives imageType=REAR.
            WebApiResult wResult = Send(strToken, "/api/my_card/get_image?myCardId=" + HttpUtility.UrlEncode(myCardId) + "&imageType=" + type.ToString(), null, out result);
            if (result != null)
            {
                base64image = result.data;
            }
            return wResult;
        }

        public WebApiResult GetMyCardSetting(string strToken, out MyCardSetting setting1, out MyCardSetting setting2)
        {
            setting1 = null;
            setting2 = null;
            MyCardResult<List<MyCardSetting>> result;
            WebApiResult wResult = Send(strToken, "/api/my_card/get_setting", null, out result);
            // The two settings are filled only when the list has exactly two entries, taken in
            // server order. Any other count leaves both null, while wResult may still report
            // success.
            if (result != null && result.data != null && result.data.Count == 2)
            {
                setting1 = result.data[0];
                setting2 = result.data[1];
            }
            return wResult;
        }

        public WebApiResult UpdateMyCard(string strToken, string myCardId, MyCardInfo myCard)
        {
            MyCardResult<string> result;
            // The card goes as the JSON body and the id travels in the query. The string data of
            // the reply is not returned.
            return Send(strToken, "/api/my_card/update?myCardId=" + HttpUtility.UrlEncode(myCardId), myCard, out result);
        }

        public WebApiResult UpdateMyCardEnableOption(string strToken, string myCardId, bool enabled)
        {
            MyCardResult<string> result;
            // bool.ToString gives True or False, so ToLower makes the query read enabled=true or
            // enabled=false.
            return Send(strToken, "/api/my_card/update_enable_option?myCardId=" + HttpUtility.UrlEncode(myCardId) + "&enabled=" + enabled.ToString().ToLower(), null, out result);
        }

        private WebApiResult Send<T>(string strToken, string strPath, object objJsonData, out MyCardResult<T> result)
        {
            result = null;
            WebApiResult wResult = new WebApiResult();
            try
            {
                WebRequest req = null;
                CommonMethod.CreateRequest(strURL + strPath, strToken, CommonMethod.MethodType.POST, ref req);
                Stream stream = null;
                CommonMethod.PostDataStream(req, objJsonData, ref stream);
                stream.Close();
                req.Timeout = GlobalSetting.TimeOutMilliSecond;
                using (WebResponse resp = req.GetResponse())
                using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                {
                    string streamtoStr = sr.ReadToEnd();
                    result = JsonConvert.DeserializeObject<MyCardResult<T>>(streamtoStr);
                    // Success means errorCode 200 in the body. A reply that fails to parse throws
                    // past the WebException handler.
                    wResult.Success = result.errorCode == 200;
                    wResult.RetCode = result.errorCode;
                    wResult.RetMsg = result.message;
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
