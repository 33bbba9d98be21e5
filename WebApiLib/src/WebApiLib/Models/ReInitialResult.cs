 
/*
 * Flat reply with admin password, email and license code, plus error code and exception text.
 */
namespace WebApiLib
{
public class ReInitialResult
{
  public string adminPassword { get; set; }
  public string email { get; set; }
  public string licenseCode { get; set; }
  public int errorCode { get; set; }
  public string exceptionMessage { get; set; }
}

}
