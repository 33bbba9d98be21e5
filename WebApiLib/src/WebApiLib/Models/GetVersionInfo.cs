 
/*
 * Carries a server version reply with a name, description, server type, version string and four
 * integer parts, plus an empty error payload.
 */
namespace WebApiLib
{
public class GetVersionInfo
{
  public GetVersionInfo.Data data { get; set; }
  public int errorCode { get; set; }
  public GetVersionInfo.ErrorData errorData { get; set; }
  public string exceptionMessage { get; set; }
  public string message { get; set; }

  public class Data
  {
    public string apiName { get; set; }
    public string describe { get; set; }
    /// <summary>
    /// None of the integer parts has an initializer, so each stays 0 until set.
    /// </summary>
    public int major { get; set; }
    public int minor { get; set; }
    public int number { get; set; }
    public int release { get; set; }
    public string serverType { get; set; }
    public string version { get; set; }

  }

  public class ErrorData
  {

  }

    }

}
