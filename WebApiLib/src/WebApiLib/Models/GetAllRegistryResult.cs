/*
 * Deserialization target for the registry-list response read by Registry.getAllRegistry, holding
 * registry entries plus the status envelope.
 */
using System.Collections.Generic;

namespace WebApiLib
{
    public class getAllRegistryResult
    {
        public List<Datum> data { get; set; }
        /// <summary>
        /// Registry.getAllRegistry treats the call as successful when this equals 200 and copies it
        /// to WebApiResult.RetCode.
        /// </summary>
        public int errorCode { get; set; }
        public ErrorData errorData { get; set; }
        public string exceptionMessage { get; set; }
        public string message { get; set; }

        public class Datum
        {
            public string acdate { get; set; }
            public string cmd { get; set; }
            public string email { get; set; }
            public string hwid { get; set; }
            public string hwid2 { get; set; }
            public bool isExpired { get; set; }
            public bool isTrial { get; set; }
            public int licenseCount { get; set; }
            public string snid { get; set; }
            public string updateTime { get; set; }
            public string validateDate { get; set; }
        }

        /// <summary>
        /// Has no members, so any content inside errorData is dropped when deserialized.
        /// </summary>
        public class ErrorData
        {
        }
    }
}
