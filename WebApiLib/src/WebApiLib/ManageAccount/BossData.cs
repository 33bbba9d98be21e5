/*
 * A single boss record, with email, guid, name and status, held in data beside the message,
 * errorCode and exceptionMessage fields; no logic runs here.
 */
namespace WebApiLib
{
    public class BossData
    {
        public Data data { get; set; }
        public string message { get; set; }
        public int errorCode { get; set; }
        public string exceptionMessage { get; set; }
        public class Data
        {
            //信箱
            public string email { get; set; }
            //帳號Guid
            public string guid { get; set; }
            //帳號名稱
            public string name { get; set; }
            //帳號狀態
            public string status { get; set; }
        }
    }
}
