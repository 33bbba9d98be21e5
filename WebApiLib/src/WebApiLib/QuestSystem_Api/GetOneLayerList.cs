/*
 * Json-mapped list of categories at one level. Each entry gives the guid, name, type, parent,
 * toggled and has-children flags, the update time, and an integer Count.
 */
using System.Collections.Generic;

namespace WebApiLib
{
    public class GetOneLayerListResult
    {
        public List<Datum> data { get; set; }

        public int errorCode { get; set; }

        public ErrorData errorData { get; set; }

        public string exceptionMessage { get; set; }

        public string message { get; set; }

        public class Datum
        {
            public CATEGORYTYPE categoryType { get; set; }

            public string guid { get; set; }

            public bool hasChildren { get; set; }

            public bool isToggled { get; set; }

            public string name { get; set; }

            public string parentCategoryGuid { get; set; }

            public string secretaryAccountGuid { get; set; }

            public string updateTime { get; set; }

            /// <summary>
            /// Json.NET matches property names case-insensitively by default, so a "count" field
            /// also fills this property.
            /// </summary>
            public int Count { get; set; }
        }

        public class ErrorData
        {
        }
    }
}
