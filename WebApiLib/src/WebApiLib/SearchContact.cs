/*
 * Conditions that AdvancedSearchService.SearchContact posts, paged by pageIndex and numberPerPage,
 * and the reply type, which adds nothing to ContactSimpleInfo.
 */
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
        /// <summary>
        /// Plain int fields default to 0 when the caller leaves them unset.
        /// </summary>
        public int pageIndex { get; set; }
        public int numberPerPage { get; set; }
    }

    // 名片清單 (data, totalCount, totalPages), 同 ContactSimpleInfo
    public class SearchContactResult : ContactSimpleInfo
    {
    }
}
