using System.Collections.Generic;

namespace WebApiLib
{
    // POST /api/notice/send_contacts_shared_notice, JSON body:
    // tells these accounts that the sender (X-Auth-Token's account) shared these contacts with them
    public class Send_contacts_shared_notice
    {
        public List<string> accountGuids { get; set; }   //收到通知的帳號Guid
        public List<string> contactGuids { get; set; }   //分享的名片Guid
    }
}
