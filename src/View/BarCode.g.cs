// The part that a phone build generates from BarCode.xaml.
namespace SYVANEX.Express.View
{
    public partial class BarCode : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        internal System.Windows.Controls.Grid LayoutRoot;
        internal System.Windows.Controls.Border viewfinder;
        internal System.Windows.Media.VideoBrush viewfinderBrush;
        internal System.Windows.Controls.TextBlock tipTextBlock;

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
            System.Windows.Application.LoadComponent(this, new System.Uri("/ExpressAssistant;component/View/BarCode.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.viewfinder = ((System.Windows.Controls.Border)(this.FindName("viewfinder")));
            this.viewfinderBrush = ((System.Windows.Media.VideoBrush)(this.FindName("viewfinderBrush")));
            this.tipTextBlock = ((System.Windows.Controls.TextBlock)(this.FindName("tipTextBlock")));
        }
    }
}
