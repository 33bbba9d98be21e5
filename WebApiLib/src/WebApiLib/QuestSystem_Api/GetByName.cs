/*
 * Response for a single category looked up by name. Error fields sit beside a Data object that
 * carries the guid, the name, the type, the parent, the update time, and the children and toggled
 * flags.
 */
using WebApiLib;

namespace WebApiLib
{
    public class GetByNameResult
    {
        public string message { get; set; }

        public Data data { get; set; }

        public int errorCode { get; set; }

        public string exceptionMessage { get; set; }

        /// <summary>
        /// Typed as object, so it takes any JSON value.
        /// </summary>
        public object errorData { get; set; }

        public class Data
        {
            public string guid { get; set; }

            public string name { get; set; }

            public CATEGORYTYPE categoryType { get; set; }

            public string updateTime { get; set; }

            /// <summary>
            /// Typed as object, while GetOneLayerListResult types the same field as string.
            /// </summary>
            public object secretaryAccountGuid { get; set; }

            public string parentCategoryGuid { get; set; }

            public bool hasChildren { get; set; }

            public bool isToggled { get; set; }
        }
    }
}
