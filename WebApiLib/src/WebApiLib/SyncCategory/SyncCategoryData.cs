/*
 * Property bag for one category: type, guid, name and update time, all kept as strings.
 */
namespace WebApiLib
{
    public class SyncCategoryData
    {
        public string categoryType { get; set; }
        
        public string guid { get; set; }
        
        public string name { get; set; }
        
        public string updateTime { get; set; }
    }
}
