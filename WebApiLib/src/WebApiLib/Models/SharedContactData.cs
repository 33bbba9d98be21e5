/*
 * Response listing contact GUIDs, each paired with a boolean result, plus a message, error code
 * and exception message.
 */
using System.Collections.Generic;

namespace WebApiLib
{
    public class SharedContactData
    {
        public List<Datum> data { get; set; }
        public string message { get; set; }

        public int errorCode { get; set; }
        public string exceptionMessage { get; set; }

        public class Datum
        {
            public bool data { get; set; }
            public string guid { get; set; }
        }
    }
}
