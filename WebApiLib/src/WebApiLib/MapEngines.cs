/*
 * Carries a map-engine list response, where data is a plain list of strings wrapped with message,
 * errorCode and exceptionMessage.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace WebApiLib
{
    public class MapEnginesData
    {
        public List<string> data { get; set; }
        public string message { get; set; }
        public int errorCode { get; set; }
        public string exceptionMessage { get; set; }
    }

}
