/*
 * Models a full contact sent for update and the reply that returns its stored state. The request
 * holds single values, such as birthday, note, image file ids and recognition languages, together
 * with lists of nested entries. Every nested entry has its own guid, most also keep a
 * recognizeSource code, and many have a type string. The reply Data gives hash strings for the
 * contact text, each image side, the logo, the categories and the viewing accounts. It also
 * returns creation, modification and deletion details.
 */
using System;
using System.Collections.Generic;

namespace WebApiLib
{
    public class SyncUpdateContactData
    {
        /// <summary>
        /// None of the lists has an initializer, so each stays null until set, and code reading
        /// them has to handle null as well as empty.
        /// </summary>
        public List<Address> addresses { get; set; }                //位址   
        public bool beCorrected { get; set; }                       //是否已校正
        /// <summary>
        /// Each category carries both a guid and a name, but the reply Data returns only
        /// categoryGuids.
        /// </summary>
        public List<BelongingCategory> belongingCategories { get; set; }//所屬類別   
        public string birthday { get; set; }                        //生日   
        public string categoryOwnerAccountGuid { get; set; }        //類別資訊表的帳號GUID   
        public string contactGuid { get; set; }                     //名片ID  
        public List<CustomDataList> customDataList { get; set; }    //客製化欄位
        public List<Date> dates { get; set; }                       //日期   
        /// <summary>
        /// displayModifyTime and syncModifyTime are two separate time strings, and the reply Data
        /// returns syncModifyTime next to its own modifyTime.
        /// </summary>
        public string displayModifyTime { get; set; }             //名片修改時間 
        public List<Email> emails { get; set; }                     //Email   
        public string frontImageFileGuid { get; set; }              //名片正面FILE ID  
        public List<Im> ims { get; set; }                           //通訊軟體   
        public List<Jobinfo> jobinfos { get; set; }                 //職務資訊   
        public string logoImageFileGuid { get; set; }               //公司LOGO FILE ID
        public List<Name> names { get; set; }                       //姓名   
        public string nickname { get; set; }                        //暱稱   
        public string note { get; set; }                            //備註   
        public List<Phone> phones { get; set; }                     //電話   
        public string rearImageFileGuid { get; set; }               //名片背面FILE ID
        /// <summary>
        /// Both recognition languages are plain ints that stay 0 until set.
        /// </summary>
        public int recogLanguageBack { get; set; }					//名片背面辨識語言
        public int recogLanguageFront { get; set; }					//名片正面辨識語言
        /// <summary>
        /// Its counterpart in the reply Data is accountGuidsBeShared.
        /// </summary>
        public List<string> shareToAccountGuids { get; set; }      //將名片分享給其他人   
        public List<Social> socials { get; set; }                   //社群   
        public string syncModifyTime { get; set; }                //更新修改時間 
        public string uniformNumber { get; set; }                   //統一編號   
        /// <summary>
        /// Has the same element type as ContactUpdateCheckResult.Data.updateComponents, so a list
        /// from that check fits here as it is.
        /// </summary>
        public List<string> updateComponents { get; set; }          //呼叫端欲更新之掃描值   
        public List<Url> urls { get; set; }                         //網址   

        public class Address
        {
            public int addressFormat { get; set; }       //位址格式類別   
            public string city { get; set; }                //縣市   
            public string countryCode { get; set; }         //國別代碼
            public string countryName { get; set; }         //國別名稱   
            public string guid { get; set; }                //位址Guid   
            /// <summary>
            /// The source code is held as a string rather than an int, so front OCR is the text "2"
            /// and not the number 2; the same holds for every recognizeSource field.
            /// </summary>
            public string recognizeSource { get; set; }     //辨識來源(1.手動  2.正面OCR  3.背面OCR 4.系統同步  5.未知)
            public string state { get; set; }               //省州   
            public string street { get; set; }              //街道   
            public string type { get; set; }                //位址類型   
            public string zip { get; set; }                 //郵遞區號
        }

        public class BelongingCategory
        {
            public string guid { get; set; }                //所屬類別清單Guid   
            public string name { get; set; }                //所屬類別清單名稱   
        }

        public class CustomDataList
        {
            public string customfieldSettingGuid { get; set; }  //客製化欄位設定的GUID
            /// <summary>
            /// The JSON shape expected in textValue depends on this type.
            /// </summary>
            public CUSTOMFIELDTYPE fieldType { get; set; }      //類型(1.短文字 2.長文字 3.blob 4.整數 5.下拉單選 6.下拉複選)
            public string guid { get; set; }                   //guid
            /*    
             * 一般文字格式為{"text":"VALUE"}
             * 地址格式為【{"addressFormat":0,"city":"","countryCode":"PH","countryName":"PH","state":"","street":"","zip":""}】
             * 通訊軟體格式為【{"type":"","value":""}】
             * 社交網站格式為【{"type":"","value":""}】
             */
            public string textValue { get; set; }               //文字 json輸入
            /// <summary>
            /// textValue above is a JSON string, not an object, and its address form uses the same
            /// keys as the Address class minus guid, recognizeSource and type.
            /// </summary>
            public string fieldCaption { get; set; }            //客製化欄位的標題     

        }

        public class Date
        {
            /// <summary>
            /// Unlike most entries here, Date has no recognizeSource, and its value is kept as an
            /// unparsed string.
            /// </summary>
            public string guid { get; set; }                //日期Guid   
            public string type { get; set; }                //日期類型
            public string value { get; set; }               //日期值   
        }

        public class Email
        {
            public string guid { get; set; }                //Email Guid   
            public string recognizeSource { get; set; }     //辨識來源(1.手動  2.正面OCR  3.背面OCR 4.系統同步  5.未知)
            public string type { get; set; }                //Email類型   
            public string value { get; set; }               //Email值   
        }

        public class Im
        {
            public string guid { get; set; }                //通訊軟體Guid   
            public string recognizeSource { get; set; }     //辨識來源(1.手動  2.正面OCR  3.背面OCR 4.系統同步  5.未知)
            public string type { get; set; }                //通訊軟體類型   
            public string value { get; set; }               //通訊軟體值   
        }

        public class Jobinfo
        {
            public string companyName { get; set; }         //公司   
            public string companyPronunce { get; set; }     //公司發音   
            public string department { get; set; }          //部門
            /// <summary>
            /// Company, department and title sit in one entry, so a contact with several jobs holds
            /// several Jobinfo items.
            /// </summary>
            public string guid { get; set; }                //職務資訊Guid   
            public string jobTitle { get; set; }            //頭銜   
            public string recognizeSource { get; set; }     //辨識來源(1.手動  2.正面OCR  3.背面OCR 4.系統同步  5.未知)
        }

        public class Name
        {
            /// <summary>
            /// The existing comments mark firstName as the family name and lastName as the given
            /// name, and each pronunciation field follows its own name field.
            /// </summary>
            public string firstName { get; set; }           //姓   
            public string firstNamePronunce { get; set; }   //姓發音   
            public string guid { get; set; }                //姓名Guid   
            public string lastName { get; set; }            //名   
            public string lastNamePronunce { get; set; }    //名發音   
            public string middleName { get; set; }          //中間名   
            public string prefix { get; set; }              //前綴   
            public string recognizeSource { get; set; }     //辨識來源(1.手動  2.正面OCR  3.背面OCR 4.系統同步  5.未知)
            public string suffix { get; set; }              //後綴   
        }

        public class Phone
        {
            public string guid { get; set; }                //電話Guid   
            public string recognizeSource { get; set; }     //辨識來源(1.手動  2.正面OCR  3.背面OCR 4.系統同步  5.未知)
            public string type { get; set; }                //電話類型   
            public string value { get; set; }               //電話值   
        }

        /// <summary>
        /// Social, Im, Email, Phone and Url each declare the same four properties separately, so a
        /// change to one shape is not carried over to the others.
        /// </summary>
        public class Social
        {
            public string guid { get; set; }                //社群Guid   
            public string recognizeSource { get; set; }     //辨識來源(1.手動  2.正面OCR  3.背面OCR 4.系統同步  5.未知)
            public string type { get; set; }                //社群類型   
            public string value { get; set; }               //社群值   
        }

        public class Url
        {
            public string guid { get; set; }                //網址Guid   
            public string recognizeSource { get; set; }     //辨識來源(1.手動  2.正面OCR  3.背面OCR 4.系統同步  5.未知)
            public string type { get; set; }                //網址類型   
            public string value { get; set; }               //網址值   
        }

    }

    public class SyncUpdateContactDataResult
    {
        public Data data { get; set; }
        public string message { get; set; }
        public int errorCode { get; set; }
        public string exceptionMessage { get; set; }

        public class Data
        {
            public List<string> accountGuidsBeShared { get; set; }  //被分享的帳戶GUID
            public string accountcanviewSha1 { get; set; }    //帳戶可檢視Sha1
            public List<string> categoryGuids { get; set; }  //類別List
            public string categorySha1 { get; set; }          //類別Sha1
            public string createTime { get; set; }            //建立時間
            public string creatorGuid { get; set; }           //建立人的Guid
            /// <summary>
            /// Defaults to false, so a Data object whose flag was never set reads as not deleted.
            /// </summary>
            public bool deleted { get; set; }                 //是否刪除
            /// <summary>
            /// The image hashes here are named front, rear and logo with Sha1 in mixed case, while
            /// ContactUpdateCheck uses front, back and logo and spells SHA1 in capitals.
            /// </summary>
            public string frontImageSha1 { get; set; }        //名片正面的Sha1    
            public string guid { get; set; }                  //名片GUID 
            public string logoImageSha1 { get; set; }         //名片公司Logo的Sha1    
            public string modifyTime { get; set; }            //修改時間
            public string rearImageSha1 { get; set; }         //名片背面Sha1    
            public string syncModifyTime { get; set; }        //更新修改時間
            public string textSha1 { get; set; }              //名片各個欄位Sha1   
        }
    }
}
