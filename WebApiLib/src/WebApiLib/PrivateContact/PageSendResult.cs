using System.Collections.Generic;

namespace WebApiLib
{
    // POST WebApiUrl.Contact.GetByGuidList, JSON body
    public class PageSendResult
    {
        public List<string> contactGuids { get; set; }   //名片Guid
        public int page { get; set; }                    //頁 (從0開始)
        public int size { get; set; }                    //每頁筆數
    }

    // 名片清單 (data, totalCount, totalPages), 同 ContactSimpleInfo
    public class PageResponseResult : ContactSimpleInfo
    {
    }
}
