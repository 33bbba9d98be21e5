/*
 * Frames one contact sync step. The request sends an account, its last recorded time, its
 * first-sync and continue-seek state, and the contacts it knows about. The reply returns updated
 * times and flags plus an action for each contact. Each time or flag in the request has a
 * counterpart in the reply Data, named with Result or isNeed. The reply's contact entries carry a
 * SYNCACTION where the request carries the action as text.
 */
using System.Collections.Generic;

namespace WebApiLib
{
    public class StartSyncData
    {
        public string accountGuid { get; set; }                     //帳戶Guid
        public string contactLastRecTime { get; set; }               //名片列表最後時間
        public List<ContactSyncInfoList> contactSyncInfoList { get; set; }
        public bool isContactFirstSync { get; set; }  //是否首次呼叫
        public string contactContinueSeekTime { get; set; }  //名片增量下載結束時間
        public bool isContactContinueSeek { get; set; }  //是否繼續增量下載

        /// <summary>
        /// 第一次同步時間
        /// </summary>
        public string firstSyncTime { get; set; }

        /// <summary>
        /// Despite its name, each instance describes one contact, and contactSyncInfoList holds the
        /// list of them.
        /// </summary>
        public class ContactSyncInfoList
        {
            public string action { get; set; }
            public string contactGuid { get; set; }
            public string lastModifyTime { get; set; }
        }
    }
    public class StartSyncDataResult
    {
        public Data data { get; set; }
        public string message { get; set; }
        public int errorCode { get; set; }
        public string exceptionMessage { get; set; }

        public class CategorycompareActionList
        {
            public SYNCACTION updateAction { get; set; }
            public string categoryGuid { get; set; }
            public string categoryName { get; set; }
            public string categoryType { get; set; }
            public string modifyTime { get; set; }
        }

        /// <summary>
        /// Has the same three string properties as StartSyncData.ContactSyncInfoList.
        /// </summary>
        public class ContactSyncInfo
        {
            public string action { get; set; }
            public string contactGuid { get; set; }
            public string lastModifyTime { get; set; }
        }

        public class ContactcompareActionList
        {
            public string contactGuid { get; set; }
            public SYNCACTION updateAction { get; set; }
            public string lastModifyTime { get; set; }
        }

        public class Data
        {
            public string contactContinueSeekTimeResult { get; set; }  //名片增量下載結束時間結果
            public bool isNeedContactContinueSeek { get; set; }  //是否須繼續增量下載
            public string contactLastRecTimeResult { get; set; }  //名片增量結果時間
            /// <summary>
            /// No list here has an initializer, so this stays null until it is assigned.
            /// </summary>
            public List<ContactcompareActionList> contactcompareActionList { get; set; }
            public string firstSyncTimeResult { get; set; }  //首次同步時間
        }
    }
}
