using System.Collections.Generic;

namespace WebApiLib
{
    // POST /api/contact/private/get_by_category, JSON body
    public class ContactGetByCategoryData
    {
        public string categoryGuid { get; set; }                                //類別Guid
        public GetContactsSharedByCategoryVo.PageInfo pageInfo { get; set; }   //分頁 (pageIndex 從0開始)
    }

    public class ContactGetByCategoryDataResult
    {
        public List<ContactSimpleInfo.Datum> data { get; set; }
        public string message { get; set; }
        public int totalCount { get; set; }
        public int totalPages { get; set; }
        public int errorCode { get; set; }
        public string exceptionMessage { get; set; }
    }
}
