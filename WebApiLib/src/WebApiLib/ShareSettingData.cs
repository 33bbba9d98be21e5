/*
 * An account paired with the shared item, and the reply that lists accounts as AccountsData.Datum
 * with message and errorCode.
 */
using System.Collections.Generic;

namespace WebApiLib
{
    // 分享對象
    public class ShareSettingData
    {
        public string accountGuid { get; set; }
        public string shareItem { get; set; }
    }

    public class GetShareSettingData
    {
        public List<AccountsData.Datum> data { get; set; }
        public string message { get; set; }
        public int errorCode { get; set; }
        public string exceptionMessage { get; set; }
    }
}
