/*
 * Describes a service-status reply whose payload lists open ports by number and name, alongside
 * the message, error code, exception text and an untyped error value.
 */
using System.Collections.Generic;
 
namespace WebApiLib
{
    public class CheckServiceStatusResult
    {
        public string message { get; set; }
        public CheckServiceStatusResult.Data data { get; set; }
        public int errorCode { get; set; }
        public string exceptionMessage { get; set; }
        /// <summary>
        /// This is typed as object, so the class does not fix its shape.
        /// </summary>
        public object errorData { get; set; }

        public class OpenPortList
        {
            public int openPortNum { get; set; }
            public string openPortName { get; set; }

        }

        public class Data
        {
            public List<CheckServiceStatusResult.OpenPortList> openPortList { get; set; }
        }

    }

}
