/*
 * A guid and name pair; GetRecentLoginDevicesByPlatformResult lists these in its data.
 */
namespace WebApiLib
{
    public class Datum
    {
        public string guid { get; set; }
        public string name { get; set; }
    }
}
