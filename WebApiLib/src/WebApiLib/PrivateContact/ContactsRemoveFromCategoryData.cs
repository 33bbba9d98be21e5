using System.Collections.Generic;

namespace WebApiLib
{
    // POST /api/contact/private/remove_list_from_category, JSON body
    public class ContactsRemoveFromCategoryData
    {
        public string categoryGuid { get; set; }         //類別Guid
        public List<string> contactGuids { get; set; }   //名片Guid
    }
}
