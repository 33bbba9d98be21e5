/*
 * Response shape for shared accounts, with the same envelope fields as ContactSharedAccountsInfo
 * (data, message, errorCode, exceptionMessage).
 */
using System.Collections.Generic;

namespace WebApiLib
{
    public class ContactSharedAccountsResult
    {
        public List<Datum> data { get; set; }
        public string message { get; set; }
        public int errorCode { get; set; }
        public string exceptionMessage { get; set; }
        public class Datum
        {
            public string accountGuid { get; set; }
            public string accountName { get; set; }
            public bool beBoss { get; set; }
            /// <summary>
            /// beOwner and beShared exist here but not in ContactSharedAccountsInfo.Datum, so that
            /// class drops these flags.
            /// </summary>
            public bool beOwner { get; set; }
            public bool beShared { get; set; }
            public bool beSubordinate { get; set; }
            public int sharedContactCount { get; set; }
            public string status { get; set; }
        }
    }
}
