/*
 * Reply for one private contact: the contact data with message, errorCode and exceptionMessage.
 */
namespace WebApiLib
{
    // GET /api/contact/private/get?contactGuid=...
    public class PrivateContactData
    {
        public SyncContactGetDataResult.Data data { get; set; }
        public string message { get; set; }
        public int errorCode { get; set; }
        public string exceptionMessage { get; set; }
    }
}
