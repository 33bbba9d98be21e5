/*
 * Json-mapped response with a string payload, a message, an error code and exception text.
 */
using System.Diagnostics.CodeAnalysis;

namespace WebApiLib
{
    /// <summary>
    /// Silences code-analysis warning CA1812 for this class.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Reviewed. Suppression is OK here.")]
    public class GlobalData
    {
        public string data { get; set; }

        public string message { get; set; }

        public int errorCode { get; set; }

        public string exceptionMessage { get; set; }

    }
}
