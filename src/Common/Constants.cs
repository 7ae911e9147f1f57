/*
 * Central string constants: navigation paths of the app's pages, the keys under which settings are
 * persisted, and the UI languages the app accepts.
 */
namespace SYVANEX.Express.Common
{
    public class Constants
    {
        public const string P_AboutPage = "/View/AboutPage.xaml";
        public const string P_SettingPage = "/View/SettingPage.xaml";
        public const string P_PanoramaPage = "/View/PanoramaPage.xaml";
        public const string P_BarCodePage = "/View/BarCode.xaml";
        public const string P_PhraseManagementPage = "/View/PhraseManagementPage.xaml";
        public const string P_LoginWeiboPage = "/OAuths/QQOAuth.xaml";
        public const string P_SendWeiboPage = "/View/SendWeiboPage.xaml";

        /// <summary>
        /// Storage keys read and written by GlobalSettings and App.loadSettings; renaming one makes
        /// values already saved under the old key unreachable.
        /// </summary>
        public const string S_Language = "Language";
        public const string S_PageSize = "PageSize";
        public const string S_SpeakAfterTranslation = "SpeakAfterTranslation";
        public const string S_FromIndex = "FromIndex";
        public const string S_ToIndex = "ToIndex";
        public const string S_LastSource = "LastSource";

        /// <summary>
        /// When no language is stored and the device UI culture is not in this list,
        /// App.loadSettings falls back to zh-CN.
        /// </summary>
        public static readonly string[] UISupportLanguages = new string[] { "zh-CN" };
    }
}
