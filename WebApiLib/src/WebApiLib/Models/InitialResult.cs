 
/*
 * Returns a token with its creation, expiry and invalidation times, all kept as unparsed strings,
 * plus a message, error code and exception text.
 */
namespace WebApiLib
{
    public class InitialResult
    {
        public Data data { get; set; }
        public string message { get; set; }
        public int errorCode { get; set; }
        public string exceptionMessage { get; set; }

        public class Data
        {
            public string createdTime { get; set; }
            public string expiredTime { get; set; }
            public string invalidTime { get; set; }
            public string token { get; set; }
        }
    }

}
