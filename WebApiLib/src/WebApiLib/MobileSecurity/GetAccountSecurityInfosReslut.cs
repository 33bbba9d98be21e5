/*
 * Per-platform security settings: each Datum tells whether the account is available and whether
 * device binding is on, and lists bound devices, each with its ipConstraintEnable flag, wrapped
 * with errorCode, errorData, message and exceptionMessage.
 */
using System.Collections.Generic;

namespace WebApiLib
{
    public class GetAccountSecurityInfosReslut
    {
        public List<Datum> data { get; set; }
        public int errorCode { get; set; }
        public ErrorData errorData { get; set; }
        public string exceptionMessage { get; set; }
        public string message { get; set; }

        public class BindingdevicesAndIpConstraint
        {
            public string deviceId { get; set; }
            public string deviceName { get; set; }
            public bool ipConstraintEnable { get; set; }

        }

        public class Datum
        {
            public bool accountAvailable { get; set; }
            public bool bindingDeviceEnable { get; set; }
            public List<BindingdevicesAndIpConstraint> bindingdevicesAndIpConstraint { get; set; }
            public string platform { get; set; }

        }
        /// <summary>
        /// Nested and empty, it shadows the namespace-level ErrorData inside this class, so
        /// errorData has this type.
        /// </summary>
        public class ErrorData
        {
        }
    }
}
