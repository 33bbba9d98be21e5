/*
 * Builds authenticated JSON web requests and writes their bodies. A caller first calls a
 * CreateRequest overload, which hands back a new WebRequest through the ref parameter, with the
 * content type, an X-Auth-Token header and the GET or POST method set. For a POST, the caller then
 * calls a PostDataStream overload, which UTF-8 encodes a Json.NET-serialized object or a ready
 * string and writes it to the request stream. QueryDataUri instead appends data to the URI as a
 * query string.
 */
using Newtonsoft.Json;
using System.IO;
using System.Net;
using System.Text;

namespace WebApiLib
{
    public class CommonMethod
    {
        public static string ContentTypeforJson = "application/json";

        public static string ContentTypeforUTF8 = "application/json;charset=UTF-8";

        public enum MethodType
        {
            GET,
            POST

        }
        /// <summary>
        /// Same as the overload below, except that the caller chooses the content type, for example
        /// ContentTypeforUTF8.
        /// </summary>
        public static void CreateRequest(string strCreateUri, string strToken, MethodType strMethod, string  ContentType, ref WebRequest req)
        {
            req = WebRequest.Create(strCreateUri);

            req.ContentType = ContentType;

            req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
            // The single-string Add form parses "name:value", so the token becomes the value of
            // the X-Auth-Token header.
            req.Headers.Add("X-Auth-Token:" + strToken);
            // The enum member's name becomes the HTTP verb, so only "GET" or "POST" can be set.
            req.Method = strMethod.ToString();

        }

        public static void CreateRequest(string strCreateUri, string strToken, MethodType strMethod, ref WebRequest req)
        {
            req = WebRequest.Create(strCreateUri);

            req.ContentType = ContentTypeforJson;

            req.Headers.Add(HttpRequestHeader.AcceptLanguage, "application/json;charset=UTF-8");
            req.Headers.Add("X-Auth-Token:" + strToken);
            req.Method = strMethod.ToString();

        }
        /// <summary>
        /// The stream is left open and returned through ref, so the caller owns it and must close
        /// it.
        /// </summary>
        public static void PostDataStream(WebRequest req, object objJsonData, ref Stream stream)
        {

            var postData = JsonConvert.SerializeObject(objJsonData);

            byte[] bin = Encoding.UTF8.GetBytes(postData);

            stream = req.GetRequestStream();
            // 实体内容发送到服务器       
            stream.Write(bin, 0, bin.Length);
        }

        public static void PostDataStream(WebRequest req, string strPostData, ref Stream stream)
        {
            byte[] bin = Encoding.UTF8.GetBytes(strPostData);

            stream = req.GetRequestStream();

            // 实体内容发送到服务器       
            stream.Write(bin, 0, bin.Length);
            // Unlike the object overload, this one closes the request stream itself.
            stream.Close();
        }


        public static void QueryDataUri(ref string ReqUri, string strPostData)
        {
            // Nothing is escaped, so strPostData must already be a formatted query string such as
            // "a=1&b=2".
            ReqUri = ReqUri + "?" + strPostData;
        }

    }
}
