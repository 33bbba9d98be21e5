/*
 * Maps a numeric error code to a fixed English message.
 */
namespace WebApiLib
{
    public class ErrorProc
    {

        public static string GetErrorMsg(int errorCode)
        {
            switch (errorCode)
            {
                case 404:
                    return "Resource item not found in system.";
                case 422:
                    return "Request required parameters not valid.";
                case 469:
                    return "Access with unbinding device or not-allowed IP address";
                case 500:
                    return "Unknow exception, check error message or contact your Administrator.";

                // Code 500 and every unlisted code share this text, so 403 gives the same message
                // as 500.
                default:
                    return "Unknow exception, check error message or contact your Administrator.";
            }
        }
    }
}
