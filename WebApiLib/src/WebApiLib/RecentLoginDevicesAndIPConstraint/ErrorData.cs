/*
 * Empty class with no members; it is the type of GetRecentLoginDevicesByPlatformResult.errorData.
 */
namespace WebApiLib
{
    public class ErrorData
    {
    }
}
