/*
 * Envelope pairing one SyncCategoryData, held under a capitalized Data property, with message, an
 * int errorCode and exceptionMessage.
 */
namespace WebApiLib
{
    public class SyncCategoryDataResult
    {
        public string message { get; set; }

        public SyncCategoryData Data { get; set; }

        public int errorCode { get; set; }

        public string exceptionMessage { get; set; }
    }
}
