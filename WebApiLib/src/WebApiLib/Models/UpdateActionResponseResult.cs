 
/*
 * Reply whose payload is a single SYNCACTION value, with a message, error code and exception text.
 */
namespace WebApiLib
{
	public class UpdateActionResponseResult
	{
		public SYNCACTION data { get; set; }
		public string message { get; set; }
		public int errorCode { get; set; }
		public string exceptionMessage { get; set; }
	}
}
