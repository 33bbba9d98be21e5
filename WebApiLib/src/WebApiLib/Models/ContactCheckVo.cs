 
/*
 * Names one contact of one account, an action on it and its modification time.
 */
namespace WebApiLib
{
	public class ContactCheckVo
	{
		public string accountID { get; set; }
		public ACTION actionType { get; set; }
		public string contactID { get; set; }
		public string modifyTime { get; set; }
	}
}
