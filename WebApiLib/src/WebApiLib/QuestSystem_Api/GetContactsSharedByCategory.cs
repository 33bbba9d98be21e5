namespace WebApiLib
{
    //GetContactsSharedByCategory
    public class GetContactsSharedByCategoryVo
    {
        public string categoryGuid { get; set; }

        public string categoryOwnerAccountGuid { get; set; }

        public IntervalFilter intervalFilter { get; set; }

        public PageInfo pageInfo { get; set; }

        public class IntervalFilter
        {
            public string timeEnd { get; set; }

            public string timeStart { get; set; }
        }

        public class PageInfo
        {
            public bool ascendingOrder { get; set; }

            public fieldOrderBy fieldOrderBy { get; set; }



            public int numberPerPage { get; set; }

            public int pageIndex { get; set; }
        }
    }
}
