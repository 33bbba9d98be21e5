 
/*
 * Holds setup input: an admin account name and password, the company name and phone, an email and
 * a license code.
 */
namespace WebApiLib
{
	public class SystemInitialVo
	{
		public string adminAcountName { get; set; }
		public string adminPassword { get; set; }
		public string companyName { get; set; }
		public string companyTel { get; set; }
		public string email { get; set; }
		public string licenseCode { get; set; }
	}
}
