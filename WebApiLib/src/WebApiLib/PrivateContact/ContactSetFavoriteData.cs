using System.Collections.Generic;

namespace WebApiLib
{
    // POST /api/contact/private/toggle_favorite_contacts, JSON body
    public class ContactSetFavoriteData
    {
        public List<string> contactGuids { get; set; }   //名片Guid
        public bool beFavorite { get; set; }             //設為(true)或取消(false)我的最愛
    }
}
