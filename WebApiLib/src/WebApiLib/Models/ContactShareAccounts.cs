/*
 * Request body that pairs lists of account GUIDs and contact GUIDs with a share behavior string.
 */
using System.Collections.Generic;

namespace WebApiLib
{
    public class ContactShareAccounts
    {
        public List<string> accountGuids { get; set; }
        public List<string> contactGuids { get; set; }
        public string shareBehavior { get; set; }
    }
}
