/*
 * Request body that lists the private contacts to delete, and the reply with one entry per contact
 * plus the usual message and errorCode fields.
 */
using System.Collections.Generic;

namespace WebApiLib
{
    // POST /api/contact/private/delete, JSON body
    public class DeleteContactData
    {
        public List<string> contactGuids { get; set; }   //名片Guid
    }

    public class DeleteContactDataResult
    {
        public List<SharedContactData.Datum> data { get; set; }   //每張名片: guid, data = 是否已刪除
        public string message { get; set; }
        public int errorCode { get; set; }
        public string exceptionMessage { get; set; }
    }
}
