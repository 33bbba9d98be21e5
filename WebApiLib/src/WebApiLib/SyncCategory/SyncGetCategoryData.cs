/*
 * Envelope with message, an int errorCode and exceptionMessage around a nested Data. That Data
 * repeats the category fields of SyncCategoryData and adds an int contactCount, which is 0 when
 * unset.
 */
namespace WebApiLib
{
    public class SyncGetCategoryData
    {
        public Data data { get; set; }

        public string message { get; set; }

        public int errorCode { get; set; }

        public string exceptionMessage { get; set; }

        public class Data
        {
            public string categoryType { get; set; }

            public int contactCount { get; set; }

            public string guid { get; set; }

            public string name { get; set; }

            public string updateTime { get; set; }
        }
    }
}
