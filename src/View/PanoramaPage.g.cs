// The part that a phone build generates from PanoramaPage.xaml.
namespace SYVANEX.Express.View
{
    public partial class PanoramaPage : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        internal System.Windows.Controls.Grid mainGrid;
        internal Microsoft.Phone.Controls.Panorama mainPanorama;
        internal Microsoft.Phone.Controls.ListPicker expressNamePicker;
        internal Microsoft.Phone.Controls.PhoneTextBox expressNumberTextBox;
        internal System.Windows.Controls.Button queryButton;
        internal System.Windows.Controls.Image queryLogoImage;
        internal System.Windows.Controls.TextBlock expressNumberTextBlock;
        internal System.Windows.Controls.Image checkedImage;
        internal System.Windows.Controls.Image shareImage;
        internal System.Windows.Controls.ListBox trackResult;
        internal SmartMad.Ads.WindowsPhone7.WPF.AdView adView1;
        internal Microsoft.Phone.Controls.LongListSelector expressList;
        internal SmartMad.Ads.WindowsPhone7.WPF.AdView adView2;
        internal System.Windows.Controls.ListBox recentlyListBox;
        internal SmartMad.Ads.WindowsPhone7.WPF.AdView adView4;
        internal Microsoft.Phone.Controls.ListPicker lp_language;
        internal Microsoft.Phone.Controls.ListPicker lp_pageSize;
        internal System.Windows.Controls.Image saveImage;
        internal System.Windows.Controls.Button removeAdButton;
        internal SmartMad.Ads.WindowsPhone7.WPF.AdView adView3;

        private bool _contentLoaded;

        /// <summary>
        /// 初始化组件
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/ExpressAssistant;component/View/PanoramaPage.xaml", System.UriKind.Relative));
            this.mainGrid = ((System.Windows.Controls.Grid)(this.FindName("mainGrid")));
            this.mainPanorama = ((Microsoft.Phone.Controls.Panorama)(this.FindName("mainPanorama")));
            this.expressNamePicker = ((Microsoft.Phone.Controls.ListPicker)(this.FindName("expressNamePicker")));
            this.expressNumberTextBox = ((Microsoft.Phone.Controls.PhoneTextBox)(this.FindName("expressNumberTextBox")));
            this.queryButton = ((System.Windows.Controls.Button)(this.FindName("queryButton")));
            this.queryLogoImage = ((System.Windows.Controls.Image)(this.FindName("queryLogoImage")));
            this.expressNumberTextBlock = ((System.Windows.Controls.TextBlock)(this.FindName("expressNumberTextBlock")));
            this.checkedImage = ((System.Windows.Controls.Image)(this.FindName("checkedImage")));
            this.shareImage = ((System.Windows.Controls.Image)(this.FindName("shareImage")));
            this.trackResult = ((System.Windows.Controls.ListBox)(this.FindName("trackResult")));
            this.adView1 = ((SmartMad.Ads.WindowsPhone7.WPF.AdView)(this.FindName("adView1")));
            this.expressList = ((Microsoft.Phone.Controls.LongListSelector)(this.FindName("expressList")));
            this.adView2 = ((SmartMad.Ads.WindowsPhone7.WPF.AdView)(this.FindName("adView2")));
            this.recentlyListBox = ((System.Windows.Controls.ListBox)(this.FindName("recentlyListBox")));
            this.adView4 = ((SmartMad.Ads.WindowsPhone7.WPF.AdView)(this.FindName("adView4")));
            this.lp_language = ((Microsoft.Phone.Controls.ListPicker)(this.FindName("lp_language")));
            this.lp_pageSize = ((Microsoft.Phone.Controls.ListPicker)(this.FindName("lp_pageSize")));
            this.saveImage = ((System.Windows.Controls.Image)(this.FindName("saveImage")));
            this.removeAdButton = ((System.Windows.Controls.Button)(this.FindName("removeAdButton")));
            this.adView3 = ((SmartMad.Ads.WindowsPhone7.WPF.AdView)(this.FindName("adView3")));
        }
    }
}
