/*
 * Holds the values of a LINE2POS request: an APIKey and SecureKey pair, a Code, and the NO_STORE
 * and POS_ID identifiers. It carries no serialization attributes, so any serializer uses the
 * public property names as they stand.
 */
namespace webapilib
{
    public class reqLINE2POS
    {
        private string _APIKey;
        private string _SecureKey;
        private string _Code;
        private string _NO_STORE;
        private string _POS_ID;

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
        public string Code
        {
            get { return _Code; }
            set { _Code = value; }
        }
        public string NO_STORE
        {
            get { return _NO_STORE; }
            set { _NO_STORE = value; }
        }
        public string POS_ID
        {
            get { return _POS_ID; }
            set { _POS_ID = value; }
        }
    }
    
    }
