/*
 * Wraps recent-login results; with no nested types here, data holds the namespace-level Datum
 * (guid and name) and errorData the namespace-level ErrorData.
 */
using System.Collections.Generic;

namespace WebApiLib
{
    public class GetRecentLoginDevicesByPlatformResult
    {

        public List<Datum> data { get; set; }
        public int errorCode { get; set; }
        public ErrorData errorData { get; set; }
        public string exceptionMessage { get; set; }
        public string message { get; set; }
    }
}
