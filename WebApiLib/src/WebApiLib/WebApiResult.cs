/*
 * Summary that each service method returns; RowData holds the raw response text.
 */
namespace WebApiLib
{
    public class WebApiResult
    {
        public bool Success { get; set; }

        public int RetCode { get; set; }

        public string RetMsg { get; set; }

        public string RowData { get; set; }
    }
}
