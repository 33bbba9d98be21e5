/*
 * Data shapes for the my-card endpoints: the card fields with images as base64 text, the per-card
 * enable setting, and a generic reply envelope.
 */
using System.Collections.Generic;

namespace WebApiLib.MyCard
{
    // 我的名片
    public class MyCardInfo
    {
        public string fullname { get; set; }
        public string company { get; set; }
        public string department { get; set; }
        public string jobTitle { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string address { get; set; }
        public string frontImage { get; set; }      // base64
        public string rearImage { get; set; }       // base64
        public string logoImage { get; set; }       // base64
    }

    // 我的名片設定
    public class MyCardSetting
    {
        public string myCardId { get; set; }
        public bool enabled { get; set; }
    }

    /// <summary>
    /// Generic reply wrapper that MyCardService.Send&lt;T&gt; deserializes. T is MyCardInfo, string
    /// or List&lt;MyCardSetting&gt;, depending on the call.
    /// </summary>
    class MyCardResult<T>
    {
        public T data { get; set; }
        public string message { get; set; }
        public int errorCode { get; set; }
        public string exceptionMessage { get; set; }
    }
}
