/*
 * Pairs a request with a reply. The request carries hash strings for a contact's text, its images,
 * its logo and its categories, and the reply gives a status and the components to update.
 */
using System.Collections.Generic;
 
namespace WebApiLib
{
	public class ContactUpdateCheck
	{
		public string accountGuid { get; set; }
		/// <summary>
		/// This is named back here, while SyncUpdateContactDataResult calls the same side rear.
		/// </summary>
		public string backImageSHA1 { get; set; }
		public string categorySHA1 { get; set; }
		public string contactGuid { get; set; }
		public string contentSHA1 { get; set; }
		public string frontImageSHA1 { get; set; }
		public string lastModifyTime { get; set; }
		public string logoSHA1 { get; set; }
	}
    public class ContactUpdateCheckResult
    {
        public Data data { get; set; }
        public string message { get; set; }
        public int errorCode { get; set; }
        public string exceptionMessage { get; set; }

        public class Data
        {
            public string contactStatus { get; set; }  //檢查結果
            public List<string> updateComponents { get; set; } //更新檢查組件
        }
    }

}
