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

    public class PageResponseResult
    {
        public List<ContactSimpleInfo.Datum> data { get; set; }   //該頁的名片
        public string message { get; set; }
        public int totalCount { get; set; }
        public int totalPages { get; set; }
        public int errorCode { get; set; }
        public string exceptionMessage { get; set; }
    }
}
