/*
 * Json-mapped result holding a string payload, a numeric error code, error details and messages.
 */
namespace WebApiLib
{
    public class CreateCateResult
    {
        public string data { get; set; }

        public int errorCode { get; set; }

        public ErrorData errorData { get; set; }

        public string exceptionMessage { get; set; }

        public string message { get; set; }

    }
}
