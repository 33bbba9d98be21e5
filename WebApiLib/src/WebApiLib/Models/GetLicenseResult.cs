 
/*
 * Carries license information, with the mode and server registration state as enums, the
 * subscription state as text, and an empty error payload.
 */
namespace WebApiLib
{
public class GetLicenseResult
{
  public GetLicenseResult.Data data { get; set; }
  public int errorCode { get; set; }
  public GetLicenseResult.ErrorData errorData { get; set; }
  public string exceptionMessage { get; set; }
  public string message { get; set; }

  public class Data
  {
    public GetLicenseResult.licenseMode licenseMode { get; set; }
    public GetLicenseResult.serverRegisterStatus serverRegisterStatus { get; set; }
    /// <summary>
    /// This is a plain string, so its values are not checked against the nested subscriptionStatus
    /// enum.
    /// </summary>
    public string subscriptionStatus { get; set; }

  }

  public class ErrorData
  {

  }

    /// <summary>
    /// licenseMode
    /// </summary>
    public enum licenseMode
    {
        /// <summary>
        /// NONE comes first in every enum here, so it equals 0 and is each enum's default value,
        /// and reordering the members changes their numbers.
        /// </summary>
        NONE,
        BUYOUT,
        SUBSCRIPTION,
    }

    /// <summary>
    /// serverRegisterStatus
    /// </summary>
    public enum serverRegisterStatus
    {
        NONE,
        NOT_ACTIVED,
        NEED_REINITIAL,
        TRIAL_EXPIRED,
        TRIAL_USE,
        ACTIVED,
    }

    /// <summary>
    /// subscriptionStatus
    /// </summary>
    public enum subscriptionStatus
    {
        NONE,
        BUYOUT,
        TRIAL,
        SUBSCRIPTION,
        TRIAL_LEFT_2_WEEK,
        SUBSCRIPTION_LEFT_2_WEEK,
        OUT_OF_TRIAL,
        OUT_OF_SUBSCRIPTION,
        LOCK,
    }

}

}
