using System.Windows.Data;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace WPCommon
{
    /// <summary>
    /// Gives every page the frame navigates to a progress indicator in the system tray, shown while
    /// the page's ShowProgress property is true.
    /// </summary>
    public class IndicatorHelper
    {
        private static readonly IndicatorHelper instance = new IndicatorHelper();

        public static IndicatorHelper Instance
        {
            get { return instance; }
        }

        public void Initialize(PhoneApplicationFrame frame)
        {
            frame.Navigated += OnFrameNavigated;
        }

        private void OnFrameNavigated(object sender, NavigationEventArgs e)
        {
            PhoneApplicationPage page = e.Content as PhoneApplicationPage;
            if (page == null)
            {
                return;
            }

            ProgressIndicator indicator = new ProgressIndicator();
            BindingOperations.SetBinding(indicator, ProgressIndicator.IsVisibleProperty, new Binding("ShowProgress") { Source = page });
            SystemTray.SetProgressIndicator(page, indicator);
        }
    }
}
