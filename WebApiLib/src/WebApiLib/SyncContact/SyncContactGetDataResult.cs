/*
 * Describes a contact as a tree of plain property classes. The outer type is an envelope with
 * message, errorCode and exceptionMessage around a Data object. Data gathers scalar fields, Sha1
 * strings, times and lists of small part classes such as Address, Phone, Name or BelongCategory.
 * Nothing here validates or converts values: times stay strings and every list is kept as given.
 */
namespace WebApiLib
{
    using System.Collections.Generic;
    
    public class SyncContactGetDataResult
    {
        /// <summary>
        /// Inside this class the name Data means the nested SyncContactGetDataResult.Data, not the
        /// namespace-level WebApiLib.Data, so this property has the full contact shape.
        /// </summary>
        public Data data { get; set; }

        /// <summary>
        /// errorCode is a string here, whereas SyncContactDataResult and the category envelopes use
        /// int, so comparing it with a numeric code such as 200 needs parsing first.
        /// </summary>
        public string errorCode { get; set; }

        public string exceptionMessage { get; set; }

        public string message { get; set; }

        /// <summary>
        /// These nested part classes share names with the ones in SyncContactData but are separate
        /// types, so moving a value between the two needs field-by-field copying.
        /// </summary>
        public class Address
        {
            public int addressFormat { get; set; }

            public string city { get; set; }

            public string countryCode { get; set; }

            public string countryName { get; set; }

            public string guid { get; set; }
            public string recognizeSource { get; set; }

            public string state { get; set; }

            public string street { get; set; }

            public string type { get; set; }

            public string zip { get; set; }
        }
        
        public class BeSharedAccount
        {
            public string email { get; set; }
            
            public string guid { get; set; }
            
            public string name { get; set; }
            
            public string status { get; set; }
        }
        
        /// <summary>
        /// Carries categoryType and updateTime besides guid and name, unlike
        /// SyncContactData.BelongingCategory, which has only guid and name.
        /// </summary>
        public class BelongCategory
        {
            public string categoryType { get; set; }

            public string guid { get; set; }

            public string name { get; set; }

            public string updateTime { get; set; }
        }


        public class CustomDataList
        {
            public string customfieldSettingGuid { get; set; }

            public CUSTOMFIELDTYPE fieldType { get; set; }

            public string guid { get; set; }

            public string textValue { get; set; }

            public string fieldCaption { get; set; }
        }

        public class Date
        {
            public string guid { get; set; }

            public string type { get; set; }

            public string value { get; set; }
        }
        
        public class Email
        {
            public string guid { get; set; }

            public string recognizeSource { get; set; }

            public string type { get; set; }

            public string value { get; set; }
        }
        
        /// <summary>
        /// Holds only a guid, a sha1 string and a type; no image content is kept in this shape.
        /// </summary>
        public class Image
        {
            public string guid { get; set; }

            public string sha1 { get; set; }

            public string type { get; set; }
        }
        
        public class Name
        {

            public string firstName { get; set; }

            public string firstNamePronunce { get; set; }

            public string guid { get; set; }

            public string lastName { get; set; }

            public string lastNamePronunce { get; set; }

            public string middleName { get; set; }

            public string prefix { get; set; }
            public string recognizeSource { get; set; }

            public string suffix { get; set; }
        }
        
        public class Im
        {
            public string guid { get; set; }

            public string recognizeSource { get; set; }

            public string type { get; set; }

            public string value { get; set; }
        }

        public class Jobinfo
        {
            public string companyName { get; set; }

            public string companyPronunce { get; set; }

            public string department { get; set; }

            public string guid { get; set; }

            public string jobTitle { get; set; }

            public string recognizeSource { get; set; }
        }
        
        public class Phone
        {
            public string guid { get; set; }

            public string recognizeSource { get; set; }

            public string type { get; set; }

            public string value { get; set; }
        }
        
        public class Social
        {
            public string guid { get; set; }

            public string recognizeSource { get; set; }

            public string type { get; set; }

            public string value { get; set; }
        }

        public class Url
        {
            public string guid { get; set; }

            public string recognizeSource { get; set; }

            public string type { get; set; }

            public string value { get; set; }
        }

        public class Data
        {
            /// <summary>
            /// Spelled accountscanviewSha1, whereas WebApiLib.Data uses accountcanviewSha1, and
            /// each property binds only to a key with its own spelling.
            /// </summary>
            public string accountscanviewSha1 { get; set; }

            /// <summary>
            /// None of these lists has an initializer, so any that are not filled in are null
            /// rather than empty; check before iterating.
            /// </summary>
            public List<Address> addresses { get; set; }

            /// <summary>
            /// beCorrected and beFavorite default to false, so an absent value cannot be told apart
            /// from an explicit false.
            /// </summary>
            public bool beCorrected { get; set; }

            public bool beFavorite { get; set; }

            public List<BeSharedAccount> beSharedAccounts { get; set; }

            public List<BelongCategory> belongCategories { get; set; }

            public string birthday { get; set; }

            public string categorySha1 { get; set; }

            public string contentSha1 { get; set; }

            public string createTime { get; set; }

            public string creatorGuid { get; set; }

            public string creatorName { get; set; }

            public List<CustomDataList> customDataList { get; set; }

            public List<Date> dates { get; set; }

            public string editorGuid { get; set; }

            public string editorName { get; set; }

            public List<Email> emails { get; set; }

            public string guid { get; set; }

            public List<Image> images { get; set; }

            public List<Im> ims { get; set; }

            public List<Jobinfo> jobinfos { get; set; }

            public string modifyTime { get; set; }

            public string modifyTimeForDisplay { get; set; }

            public List<Name> names { get; set; }

            public string nickname { get; set; }

            public string note { get; set; }

            public string ownerGuid { get; set; }

            public string ownerName { get; set; }

            public List<Phone> phones { get; set; }

            /// <summary>
            /// recogLanguageBack and recogLanguageFront are plain ints that read 0 when not set.
            /// </summary>
            public int recogLanguageBack { get; set; }

            public int recogLanguageFront { get; set; }

            public List<Social> socials { get; set; }

            public string syncModifyTime { get; set; }

            public string uniformNumber { get; set; }

            public List<Url> urls { get; set; }
        }
    }
}
