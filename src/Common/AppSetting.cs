namespace SYVANEX.Express.Common
{
    /// <summary>
    /// These values live in memory only. Nothing here saves them.
    /// </summary>
    public class AppSetting
    {
        /// <summary>
        /// 内网IP
        /// </summary>
        public static string IpAddress { get; set; }
        /// <summary>
        /// 端口号
        /// </summary>
        public static string Port { get; set; }
        /// <summary>
        /// 登录后回调的页面
        /// </summary>
        public static string CallbackPage { get; set; }
    }
}
