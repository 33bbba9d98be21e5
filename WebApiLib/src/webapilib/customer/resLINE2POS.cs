/*
 * Holds the values of a LINE2POS reply: an APIKey and SecureKey pair together with returnCode,
 * returnDateTime and returnMessage. Every field is kept as a string, including the date and the
 * code, so any parsing or range checking is left to whoever reads these values.
 */
namespace webapilib
{
        public class resLINE2POS
    {
        private string _APIKey;
        private string _SecureKey;
        private string _returnCode;
        private string _returnDateTime;
        private string _returnMessage;
      
      

        public string APIKey
        {
            get { return _APIKey; }
            set { _APIKey = value; }
        }
        public string SecureKey
        {
            get { return _SecureKey; }
            set { _SecureKey = value; }
        }
        public string returnCode
        {
            get { return _returnCode; }
            set { _returnCode = value; }
        }
        public string returnDateTime
        {
            get { return _returnDateTime; }
            set { _returnDateTime = value; }
        }

        public string returnMessage
        {
            get { return _returnMessage; }
            set { _returnMessage = value; }
        }

    }
}
