/*
 * Request body assigning the listed contacts to a new owner account.
 */
using System.Collections.Generic;

namespace WebApiLib
{
    public class SetOwnerofContacts
    {
        public List<string> contactGuids { get; set; }
        public string newOwnerAccountGuid { get; set; }
    }
}
