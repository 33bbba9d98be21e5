/*
 * A list of resigned-account records: each Datum repeats the account fields of AccountsData.Datum
 * and adds resignDate and inheritDate, wrapped with message, errorCode and exceptionMessage.
 */
using System.Collections.Generic;

namespace WebApiLib
{
    public class ResignedAccountsData
    {
        public List<Datum> data { get; set; }
        public string message { get; set; }
        public int errorCode { get; set; }
        public string exceptionMessage { get; set; }

        public class Datum
        {
            //主管Guid
            public string boss { get; set; }
            /// <summary>
            /// Dates here are kept as plain strings, so any parsing or format check must happen
            /// wherever they are read.
            /// </summary>
            public string createDate { get; set; }
            //信箱
            public string email { get; set; }
            //是否有匯出權限
            public bool exportAbility { get; set; }
            //帳號Guid
            public string guid { get; set; }
            //繼承日期
            public string inheritDate { get; set; }
            //帳號名稱
            public string name { get; set; }
            //離職日期
            public string resignDate { get; set; }
            //角色
            public string role { get; set; }
            //帳號狀態
            public string status { get; set; }
        }
    }
}
