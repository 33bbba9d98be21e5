/*
 * Describes a contact through lists of nested part classes plus single strings for account guids,
 * image file guids, times and notes, two recognition-language ints and a CRM export target enum.
 * Its nested classes are separate types from the same-named ones in SyncContactGetDataResult, and
 * some differ in shape, so values must be copied field by field.
 */
namespace WebApiLib
{
    using System.Collections.Generic;
    
    /// <summary>
    /// No property has an initializer: lists start null, bools false, ints 0 and
    /// exportedCrmTargetType SALESFORCE_CONTACT. A serializer that writes every property, as
    /// Json.NET does by default, emits these defaults for any untouched field.
    /// </summary>
    public class SyncContactData
    {
        public List<Address> addresses { get; set; }

        public bool beCorrected { get; set; }

        public List<BelongingCategory> belongingCategories { get; set; }
        
        public string belongingCategoriesOwnerAccountGuid { get; set; }
        
        public string birthday { get; set; }
        
        /// <summary>
        /// clientCreatedContactGuid and clientCreatedTime are plain strings; nothing here checks
        /// their format or that both are set together.
        /// </summary>
        public string clientCreatedContactGuid { get; set; }
        
        public string clientCreatedTime { get; set; }
        
        public string contentSha1 { get; set; }
        public string creatorAccountGuid { get; set; }

        public List<CustomDataList> customDataList { get; set; }

        public List<Date> dates { get; set; }

        public string displayModifyTime { get; set; }

        public List<Email> emails { get; set; }

        public string exportedCrmAccount { get; set; }

        public string exportedCrmRecordID { get; set; }

        /// <summary>
        /// Non-nullable, so there is no separate unset value: left alone, it reads as
        /// SALESFORCE_CONTACT, the member with value 0.
        /// </summary>
        public ExportedCrmTargetType exportedCrmTargetType { get; set; }

        /// <summary>
        /// Images are referred to by three separate file guid strings (front, rear and logo) rather
        /// than by a list of image objects as in SyncContactGetDataResult.
        /// </summary>
        public string frontImageFileGuid { get; set; }

        public List<Im> ims { get; set; }

        public List<Jobinfo> jobinfos { get; set; }

        public string logoImageFileGuid { get; set; }

        public List<Name> names { get; set; }
        
        public string nickname { get; set; }
    
        public string note { get; set; }
    
        public string ownerAccountGuid { get; set; }
    
        public List<Phone> phones { get; set; }
    
        public string rearImageFileGuid { get; set; }
    
        public int recogLanguageBack { get; set; }
    
        public int recogLanguageFront { get; set; }
    
        /// <summary>
        /// A flat list of guid strings, unlike the BeSharedAccount objects with email, name and
        /// status in SyncContactGetDataResult.
        /// </summary>
        public List<string> shareToAccountGuids { get; set; }
    
        public List<Social> socials { get; set; }
    
        public string uniformNumber { get; set; }

        public List<Url> urls { get; set; }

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

        public class BelongingCategory
        {
            public string guid { get; set; }

            public string name { get; set; }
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
        /// Members take the implicit values 0, 1 and 2 in declaration order. Json.NET writes them
        /// as those numbers unless a string enum converter is configured, so reordering the members
        /// changes the serialized value.
        /// </summary>
        public enum ExportedCrmTargetType
        {
            SALESFORCE_CONTACT,
            SALESFORCE_LEAD,
            SUGAR_CRM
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

        /// <summary>
        /// Has the same fields as SyncContactGetDataResult.Name, prefix and suffix included, so the
        /// two map one to one even though they are different types.
        /// </summary>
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
    }
}
