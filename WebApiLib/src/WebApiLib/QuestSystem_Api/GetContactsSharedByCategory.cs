/*
 * Two property-only classes hold the input and output of one query: a category and owner guid, a
 * time window and paging settings go in, and contact rows, error fields and total counts come
 * back.
 */
using System.Collections.Generic;

namespace WebApiLib
{
    //GetContactsSharedByCategory
    public class GetContactsSharedByCategoryVo
    {
        public string categoryGuid { get; set; }

        public string categoryOwnerAccountGuid { get; set; }

        /// <summary>
        /// timeStart and timeEnd are plain strings, so no date format or ordering between them is
        /// checked here.
        /// </summary>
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



            /// <summary>
            /// numberPerPage and pageIndex are unchecked ints; nothing here fixes whether paging
            /// starts at zero or one.
            /// </summary>
            public int numberPerPage { get; set; }

            public int pageIndex { get; set; }
        }
    }

    //GetContactsSharedByCategory
    public class GetContactsSharedByCategoryResult
    {
        public List<Datum> data { get; set; }

        public int errorCode { get; set; }

        public ErrorData errorData { get; set; }

        public string exceptionMessage { get; set; }

        public string message { get; set; }

        /// <summary>
        /// totalCount and totalPages are set apart from data, which may hold just one page of rows.
        /// </summary>
        public int totalCount { get; set; }

        public int totalPages { get; set; }

        public class Datum
        {
            public string company { get; set; }

            public string contactGuid { get; set; }

            public int contactImageNum { get; set; }

            public string createdTime { get; set; }

            public string department { get; set; }

            public string fullname { get; set; }

            public bool iscorrected { get; set; }

            public bool isdownloadedtoprivate { get; set; }

            public bool isexportedtosalesforce { get; set; }

            public bool isexportedtosugarcrm { get; set; }

            public string jobTitle { get; set; }

            public string ownerAccountGuid { get; set; }

            public string ownerAccountName { get; set; }
        }

        /// <summary>
        /// ErrorData declares no members, so errorCode and the message strings carry all error
        /// details.
        /// </summary>
        public class ErrorData
        {
        }
    }
}
