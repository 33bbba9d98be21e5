using System.Collections.Generic;

namespace WebApiLib
{
    // POST /api/contact/private/create_with_image, multipart: part "contactCreationVo" (JSON) + files frontImage, rearImage, logoImage
    public class ContactWithImageData
    {
        public List<SyncContactData.Address> addresses { get; set; }              //位址
        public bool beCorrected { get; set; }                                     //是否已校正
        public string birthday { get; set; }                                      //生日
        public List<SyncContactData.CustomDataList> customDataList { get; set; }  //客製化欄位
        public List<SyncContactData.Date> dates { get; set; }                     //日期
        public List<SyncContactData.Email> emails { get; set; }                   //Email
        public List<SyncContactData.Im> ims { get; set; }                         //通訊軟體
        public List<SyncContactData.Jobinfo> jobinfos { get; set; }               //職務資訊
        public List<SyncContactData.Name> names { get; set; }                     //姓名
        public string nickname { get; set; }                                      //暱稱
        public string note { get; set; }                                          //備註
        public List<SyncContactData.Phone> phones { get; set; }                   //電話
        public List<SyncContactData.Social> socials { get; set; }                 //社群
        public string uniformNumber { get; set; }                                 //統一編號
        public List<SyncContactData.Url> urls { get; set; }                       //網址
    }

    // POST /api/contact/private/create_with_pre_upload_image, JSON body;
    // the file guids are those /api/contact/private/upload_image answered
    public class ContactWithPreuploadImageData : ContactWithImageData
    {
        public string frontImageFileGuid { get; set; }   //名片正面FILE ID
        public string rearImageFileGuid { get; set; }    //名片背面FILE ID
        public string logoImageFileGuid { get; set; }    //公司LOGO FILE ID
    }

    // POST /api/contact/private/create_with_pre_upload_image_for_account?contactReceiverAccountGuid=..., JSON body
    public class ContactWithPreuploadImageDataForAccount : ContactWithPreuploadImageData
    {
    }
}
