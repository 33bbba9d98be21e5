/*
 * Defines the response shape for sale data: a root with the token, transaction date, result code
 * and message, and a nested TokenInfoSaleData with transaction, company, store, terminal, system
 * time and result values. As in the customer Response, each property is mapped for both
 * XmlSerializer and DataContractSerializer. Here explicit Order values make the DataContract
 * element sequence follow declaration order instead of alphabetical order.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;




namespace webapilib
{
    /// <summary>
    /// The root element name Response is also used by the customer Response class, so the document
    /// alone doesn't say which type to deserialize into, and the caller has to pick the type.
    /// </summary>
    [XmlRoot("Response")]
    [DataContract]
    public class ResponseSaleData
    {
        private string _Token;
        private string _TransactionDate;
        private string _ResCode;
        private string _ResMessage;   
        private TokenInfoSaleData _TokenInfoSaleData;

        [XmlElement("Token")]
        [DataMember(Order = 0)]
        public string Token
        {
            get { return _Token; }
            set { _Token = value; }
        }
        [XmlElement("TransactionDate")]
        [DataMember(Order = 1)]
        public string TransactionDate
        {
            get { return _TransactionDate; }
            set { _TransactionDate = value; }
        }
        [XmlElement("ResCode")]
        [DataMember(Order = 2)]
        public string ResCode
        {
            get { return _ResCode; }
            set { _ResCode = value; }
        }
        [XmlElement("ResMessage")]
        [DataMember(Order = 3)]
        public string ResMessage
        {
            get { return _ResMessage; }
            set { _ResMessage = value; }
        }
        /// <summary>
        /// The two mappings name this element differently: XmlSerializer writes TokenInfo, but
        /// DataContractSerializer has no Name given and so writes TokenInfoSaleData.
        /// </summary>
        [XmlElement("TokenInfo")]
        [DataMember(Order = 4)]
        public TokenInfoSaleData TokenInfoSaleData
        {
            get { return _TokenInfoSaleData; }
            set { _TokenInfoSaleData = value; }
        }
    }
    [DataContract]
    public class TokenInfoSaleData
    {
        private string _TransactionNo;
        private string _CompanyCode;
        private string _StoreCode;
        private string _TerminalNo;
        private string _SystemDateTime;
        private string _Result;

        /// <summary>
        /// Order starts again at 0 because ordering applies only within one data contract, not
        /// across this nested type and its parent.
        /// </summary>
        [XmlElement("TransactionNo")]
        [DataMember(Order = 0)]
        public string TransactionNo
        {
            get { return _TransactionNo; }
            set { _TransactionNo = value; }
        }
        [XmlElement("CompanyCode")]
        [DataMember(Order = 1)]
        public string CompanyCode
        {
            get { return _CompanyCode; }
            set { _CompanyCode = value; }
        }
        [XmlElement("StoreCode")]
        [DataMember(Order = 2)]
        public string StoreCode
        {
            get { return _StoreCode; }
            set { _StoreCode = value; }
        }
        [XmlElement("TerminalNo")]
        [DataMember(Order = 3)]
        public string TerminalNo
        {
            get { return _TerminalNo; }
            set { _TerminalNo = value; }
        }
        [XmlElement("SystemDateTime")]
        [DataMember(Order = 4)]
        public string SystemDateTime
        {
            get { return _SystemDateTime; }
            set { _SystemDateTime = value; }
        }
        [XmlElement("Result")]
        [DataMember(Order = 5)]
        public string Result
        {
            get { return _Result; }
            set { _Result = value; }
        }
    }
}
