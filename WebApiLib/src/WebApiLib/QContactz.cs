/*
 * Defines the request and response bodies for a one-time-password check and an email result.
 * QContactzAuthToken is sent with an account, a password, and a security type and value. Each
 * result type wraps a Data object with error and message fields.
 */
using Newtonsoft.Json;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Web;

namespace WebApiLib
{
    #region qc connector server verify OTP response

    public class QContactzAuthResult
    {
        /// <summary>
        /// Data starts as a new instance, so it is not null when the JSON lacks a data key, though
        /// an explicit null in the JSON still replaces it.
        /// </summary>
        public QContactzSecurityInfo Data { get; set; } = new QContactzSecurityInfo();
        public int ErrorCode { get; set; }
        public string ErrorData { get; set; }
        public string ExceptionMessage { get; set; }
        public string Message { get; set; }
    }

    public class QContactzSecurityInfo
    {
        int emergencyCount, emergencyLimit;

        public QCSecurityType AnotherVerification { get; set; }

        public bool AuthPassed { get; set; }

        public string SecurityQuestionText { get; set; }
    }

    #endregion

    #region qc connector server verify OTP request

    public class QContactzAuthToken
    {
        [JsonProperty(PropertyName = "account")]
        public string Account { get; set; }

        [JsonProperty(PropertyName = "password")]
        public string Password { get; set; }

        /// <summary>
        /// Newtonsoft.Json writes this as the enum's number unless a string enum converter is
        /// configured.
        /// </summary>
        [JsonProperty(PropertyName = "securityType")]
        public QCSecurityType SecurityType { get; set; }

        [JsonProperty(PropertyName = "securityValue")]
        public string SecurityValue { get; set; }
    }

    #endregion

    class QContactzEmailInfo
    {
        public int EmergencyCount { get; set; }

        public int EmergencyLimit { get; set; }

        public bool SendResult { get; set; }
    }

    class QContactzEmailResult
    {
        public QContactzEmailInfo Data { get; set; } = new QContactzEmailInfo();
        public int ErrorCode { get; set; }
        public string ErrorData { get; set; }
        public string ExceptionMessage { get; set; }
        public string Message { get; set; }
    }
}
