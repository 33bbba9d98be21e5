/*
 * Defines the response shape returned with a token: a root object with the token, transaction
 * date, result code and message, and a nested TokenInfo with key fields and an account. Each
 * property is mapped twice, once by XmlElement for XmlSerializer and once by DataMember for
 * DataContractSerializer, so the same object can be written in either format.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace webapilib
{
    [XmlRoot("Response")]
    [DataContract]
    public class Response
    {
        private string _Token;
        private string _TransactionDate;
        private string _ResCode;
        private string _ResMessage;
       
        private TokenInfo _TokenInfo;

        [XmlElement("Token")]
        [DataMember]
        public string Token
        {
            get { return _Token; }
            set { _Token = value; }
        }
        [XmlElement("TransactionDate")]
        [DataMember]
        public string TransactionDate
        {
            get { return _TransactionDate; }
            set { _TransactionDate = value; }
        }
        /// <summary>
        /// No Order is set, so DataContractSerializer writes these members alphabetically (ResCode,
        /// ResMessage, Token, TokenInfo, TransactionDate) rather than in declaration order, while
        /// XmlSerializer keeps declaration order.
        /// </summary>
        [XmlElement("ResCode")]
        [DataMember]
        public string ResCode
        {
            get { return _ResCode; }
            set { _ResCode = value; }
        }
        [XmlElement("ResMessage")]
        [DataMember]
        public string ResMessage
        {
            get { return _ResMessage; }
            set { _ResMessage = value; }
        }
        [XmlElement("TokenInfo")]
        [DataMember]
        public TokenInfo TokenInfo
        {
            get { return _TokenInfo; }
            set { _TokenInfo = value; }
        }
    }
    [DataContract]
    public class TokenInfo
    {
        private string _APIKey;
        private string _SecureKey;
        private string _account;

      
        [XmlElement("APIKey")]
        [DataMember]
        public string APIKey
        {
            get { return _APIKey; }
            set { _APIKey = value; }
        }
        [XmlElement("SecureKey")]
        [DataMember]
        public string SecureKey
        {
            get { return _SecureKey; }
            set { _SecureKey = value; }
        }
        /// <summary>
        /// XML element names are case-sensitive, so this lowercase account element matches input
        /// only when it is spelled exactly that way.
        /// </summary>
        [XmlElement("account")]
        [DataMember]
        public string account
        {
            get { return _account; }
            set { _account = value; }
        }

    }
}
