using System.Collections.Generic;

namespace WebApiLib
{
    // POST /api/contact/private/add_or_set_categories, JSON body
    public class ContactSetCategories
    {
        public List<string> categoryGuids { get; set; }      //類別Guid
        public List<string> contactGuids { get; set; }       //名片Guid
        public BehaviorType setBehavior { get; set; }        //ADD: 加入類別, SET: 只屬於這些類別
    }

    // add_or_set_categories 與 /api/contact/public/set_owner_of_contacts 的回應
    public class ContactSetCategoriesResult
    {
        public List<CategoriesMultiLayerResult.Datum> data { get; set; }   //每張名片的結果 (guid: 名片Guid)
        public string message { get; set; }
        public int errorCode { get; set; }
        public string exceptionMessage { get; set; }
    }
}
