/*
 * Models a custom-field list response. Each Datum names a field and gives its category and guid,
 * types it with CUSTOMFIELDTYPE, and lists picklist options as content/guid pairs, alongside the
 * usual message, errorCode and exceptionMessage.
 */
using System.Collections.Generic;

namespace WebApiLib
{
    public class CustomFields
    {
        public class PicklistContent
        {
            public string content { get; set; }
            public string guid { get; set; }
        }
        
        public class Datum
        {
            public string customFieldCategory { get; set; }
            public CUSTOMFIELDTYPE customFieldContactAttribute { get; set; }
            public string customFieldName { get; set; }
            public string guid { get; set; }
            public List<PicklistContent> picklistContents { get; set; }
        }

        public List<Datum> data { get; set; }
        public string message { get; set; }
        public int errorCode { get; set; }
        public string exceptionMessage { get; set; }
    }
}
