/*
 * Request and response shapes for setting contacts on several categories at once. The request
 * pairs lists of category and contact guids with a BehaviorType. The result returns one guid with
 * its string data per entry.
 */
using System.Collections.Generic;

namespace WebApiLib
{ 
    public class CategoriesMultiLayerVo
    {
        public List<string> categoryGuids { get; set; }

        public List<string> contactGuids { get; set; }

        public BehaviorType setBehavior { get; set; }
    }


    public class CategoriesMultiLayerResult
    {
        public List<Datum> data { get; set; }

        public int errorCode { get; set; }

        public ErrorData errorData { get; set; }

        public string exceptionMessage { get; set; }

        public string message { get; set; }

        public class Datum
        {
            public string data { get; set; }

            public string guid { get; set; }
        }

        /// <summary>
        /// Has no members, so any fields sent in errorData are dropped on deserialization.
        /// </summary>
        public class ErrorData
        {
        }
    }
}
