 
/*
 * Reports a yes-or-no outcome with a message, an error code and exception text.
 */
namespace WebApiLib
{
	public class CheckResult
	{
		public bool data { get; set; }
		public string message { get; set; }
		public int errorCode { get; set; }
		public string exceptionMessage { get; set; }
	}

}
