 
/*
 * Plain data holder for a system re-initialisation: admin password, email, licence code, message
 * and a nested token record.
 */
namespace WebApiLib
{
	public class SystemReInitialVo
	{
		public SystemReInitialVo.Data data { get; set; }
		public string message { get; set; }
		public string adminPassword { get; set; }
		public string email { get; set; }
		public string licenseCode { get; set; }

		public class Data
		{
			/// <summary>
			/// Times stay unparsed strings; no format is checked here.
			/// </summary>
			public string createdTime { get; set; }
			public string expiredTime { get; set; }
			public string invalidTime { get; set; }
			public string token { get; set; }
		}
	}
}
