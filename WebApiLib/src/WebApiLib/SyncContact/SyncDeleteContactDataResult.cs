/*
 * Holds a message and a nested Data with three comparison flags, afterNow, beforeNow and equalNow;
 * unlike the sibling envelopes, it declares no errorCode or exceptionMessage.
 */
namespace WebApiLib
{
    public class SyncDeleteContactDataResult
    {
        public Data data { get; set; }
        
        public string message { get; set; }
        
        public class Data
        {
            public bool afterNow { get; set; }
            
            public bool beforeNow { get; set; }
            
            public bool equalNow { get; set; }
        }
    }
}
