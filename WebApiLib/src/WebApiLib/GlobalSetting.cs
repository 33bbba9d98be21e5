namespace WebApiLib
{
    public class GlobalSetting
    {
        public GlobalSetting()
        {

        }

        /// <summary>
        /// 非重試
        /// </summary>
        public static int NonRetry =0;

        /// <summary>
        /// 非公有雲自動重連
        /// </summary>
        public static int RetryCnt = 10;

        // WebApiHelp HttpWebRequest Default TimeOut Setting
        /// <summary>
        /// 三十秒
        /// </summary>
        public static int TimeOutMilliSecond = 30000;

        /// <summary>
        /// 三十秒
        /// </summary>
        public static int TimeOut2Login = 30000;

        /// <summary>
        /// 一分鐘
        /// </summary>
        public static int SpecilTimeOutMilliSecond = 60000;
    }
}
