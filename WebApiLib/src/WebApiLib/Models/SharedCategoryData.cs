/*
 * Response listing shared categories, each with type, contact count, GUID, name and update time,
 * plus a message.
 */
using System.Collections.Generic;

namespace WebApiLib
{
    public class SharedCategoryData
    {
        public List<Datum> data { get; set; }
        public string message { get; set; }

        public class Datum
        {
            public string categoryType { get; set; }
            /// <summary>
            /// Count of contacts in the category as reported by the server.
            /// </summary>
            public int contactCount { get; set; }
            public string guid { get; set; }
            public string name { get; set; }
            public string updateTime { get; set; }
        }
    }
}
