/*
 * A list of user account records whose subscription state uses the nested SubscriptType enum,
 * wrapped with message, errorCode and exceptionMessage.
 */
using System.Collections.Generic;

namespace WebApiLib
{
    public class UserAccountsData
    {
        public List<Datum> data { get; set; }
        public string message { get; set; }
        public int errorCode { get; set; }
        public string exceptionMessage { get; set; }

        public class Datum
        {
            public SubscriptType accountSubscriptionStatus { get; set; }

            public string email { get; set; }

            public string guid { get; set; }

            public string name { get; set; }

            public string status { get; set; }
        }

        /// <summary>
        /// With no explicit values, IN_SUBSCRIPTION is 0 and TEMPLATE_INVALIDATE is 1, so an unset
        /// accountSubscriptionStatus reads as IN_SUBSCRIPTION.
        /// </summary>
        public enum SubscriptType
        {
            IN_SUBSCRIPTION,
            TEMPLATE_INVALIDATE
        }
    }
}
