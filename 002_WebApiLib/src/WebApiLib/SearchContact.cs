using System.Collections.Generic;

namespace WebApiLib
{
    // 進階搜尋條件: 空白的條件不比對
    public class SearchContactVo
    {
        public string fullname { get; set; }
        public string company { get; set; }
        public string department { get; set; }
        public string jobTitle { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string address { get; set; }
        public string categoryGuid { get; set; }
        public int pageIndex { get; set; }
        public int numberPerPage { get; set; }
    }

    public class SearchContactResult
    {
        public List<ContactSimpleInfo.Datum> data { get; set; }
        public string message { get; set; }
        public int totalCount { get; set; }
        public int totalPages { get; set; }
        public int errorCode { get; set; }
        public string exceptionMessage { get; set; }
    }
}
