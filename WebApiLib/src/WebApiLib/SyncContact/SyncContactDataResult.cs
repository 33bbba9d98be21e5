/*
 * Declares the namespace-level Data type, which holds a contact's identifiers, times, category
 * guids, shared-account guids, a deleted flag and several Sha1 strings. SyncContactDataResult
 * wraps one Data with message, an int errorCode and exceptionMessage.
 */
namespace WebApiLib
{
    using System.Collections.Generic;
    
    /// <summary>
    /// Inside SyncGetCategoryData, SyncContactGetDataResult or SyncDeleteContactDataResult, a plain
    /// Data resolves to that type's own nested Data; elsewhere the name means this type.
    /// </summary>
    public class Data
    {
        public List<string> accountGuidsBeShared { get; set; }
    
        public string accountcanviewSha1 { get; set; }
    
        public List<string> categoryGuids { get; set; }
        
        public string categorySha1 { get; set; }
        
        public string createTime { get; set; }
        
        public string creatorGuid { get; set; }
        
        public bool deleted { get; set; }
        
        public string frontImageSha1 { get; set; }
        
        public string guid { get; set; }
        
        public string logoImageSha1 { get; set; }
        
        public string modifyTime { get; set; }
        
        public string rearImageSha1 { get; set; }
        
        public string syncModifyTime { get; set; }
        
        public string textSha1 { get; set; }
    }
    
    public class SyncContactDataResult
    {
        public Data data { get; set; }

        public string message { get; set; }

        public int errorCode { get; set; }

        public string exceptionMessage { get; set; }
    }
}
