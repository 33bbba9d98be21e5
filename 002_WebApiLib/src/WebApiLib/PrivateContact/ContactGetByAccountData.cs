using System.Collections.Generic;

namespace WebApiLib
{
    // POST /api/contact/private/get_uncorrected_list: the service sends no body,
    // the list is the one of the X-Auth-Token's account; so nothing to carry.
    public class ContactGetByAccountData
    {
    }

    public class ContactGetByAccountDataResult
    {
        public List<ContactSimpleInfo.Datum> data { get; set; }   //未校正的名片
        public string message { get; set; }
        public int errorCode { get; set; }
        public string exceptionMessage { get; set; }
    }
}
