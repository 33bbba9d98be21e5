/*
 * Plain property holders for account records: AccountData carries one account's fields as a single
 * object, while AccountsData wraps a list of records together with message, errorCode and
 * exceptionMessage.
 */
using System.Collections.Generic;

namespace WebApiLib
{
    /// <summary>
    /// Unlike AccountsData.Datum, it has logoTmpGuid but no guid, createDate or status.
    /// </summary>
    public class AccountData
    {
        public string boss { get; set; }
        public string email { get; set; }
        public bool exportAbility { get; set; }
        public string logoTmpGuid { get; set; }
        public string name { get; set; }
        public string role { get; set; }
    }

    public class AccountsData
    {
        /// <summary>
        /// Holds the nested AccountsData.Datum, not the namespace-level Datum, because the nested
        /// class is found first; it stays null until assigned.
        /// </summary>
        public List<Datum> data { get; set; }
        public string message { get; set; }
        public int errorCode { get; set; }
        public string exceptionMessage { get; set; }
        public class Datum
        {
            //主管Guid
            public string boss { get; set; }
            //加入时间
            public string createDate { get; set; }
            //信箱
            public string email { get; set; }
            //是否有匯出權限
            public bool exportAbility { get; set; }
            //帳號Guid
            public string guid { get; set; }
            //帳號名稱
            public string name { get; set; }
            //角色
            public string role { get; set; }
            //帳號狀態
            public string status { get; set; }
        }
    }
}
