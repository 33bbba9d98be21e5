/*
 * Request and result shapes for counting contacts per category. The request sends category guids
 * and the owner guid. The result returns one guid with an integer count per entry.
 */
using System.Collections.Generic;

namespace WebApiLib
{
    public class GetContactNumberSharedByCategoriesVo
    {
        public List<string> categoryGuids { get; set; }

        public string categoryOwnerGuid { get; set; }
    }

    public class GetContactNumberSharedByCategoriesResult
    {
        public List<Datum> data { get; set; }

        public int errorCode { get; set; }

        public ErrorData errorData { get; set; }

        public string exceptionMessage { get; set; }

        public string message { get; set; }

        public class Datum
        {
            /// <summary>
            /// An int here, while CategoriesMultiLayerResult.Datum.data is a string.
            /// </summary>
            public int data { get; set; }

            public string guid { get; set; }
        }

        public class ErrorData
        {
        }
    }
}
