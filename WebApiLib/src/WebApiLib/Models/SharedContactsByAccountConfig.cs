/*
 * Request body selecting one account's shared contacts, with paging and sorting options and a time
 * window whose bounds are passed as strings.
 */
namespace WebApiLib
{
    public class SharedContactsByAccountConfig
    {
        public string accountGuid { get; set; }
        public PageInfo pageInfo { get; set; }
        public IntervalFilter intervalFilter { get; set; }

        public class IntervalFilter
        {
            public string timeEnd { get; set; }
            public string timeStart { get; set; }
        }

        /// <summary>
        /// Page index and page size decide the slice returned, while fieldOrderBy and
        /// ascendingOrder set its ordering.
        /// </summary>
        public class PageInfo
        {
            public bool ascendingOrder { get; set; }
            public string fieldOrderBy { get; set; }
            public int numberPerPage { get; set; }
            public int pageIndex { get; set; }
        }
    }
}
