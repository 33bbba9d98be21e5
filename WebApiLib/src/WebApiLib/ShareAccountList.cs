/*
 * Pairs a list of account guids with one shareItem, so every listed account shares the same item.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace WebApiLib
{
    public class ShareAccountList
    {
        public List<string> accountGuids { get; set; }
        public string shareItem { get; set; }

    }
}
