using System.Collections.Generic;

namespace WebApiLib
{
    // POST WebApiUrl.Contact.ExportContactsToSalesforce?salesforceTarget=...[&salesforceAccountId=...]
    // and WebApiUrl.Contact.ExportContactsToContactServer, JSON body
    public class ContactListtoSalesforce
    {
        public List<string> contactGuids { get; set; }   //要匯出的名片Guid
    }
}
