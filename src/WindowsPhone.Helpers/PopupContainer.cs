using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Microsoft.Phone.Controls;

namespace WindowsPhone.Helpers
{
    /// <summary>
    /// Shows a control in a popup over a page. The page's back key closes the popup.
    /// </summary>
    public class PopupContainer
    {
        private readonly PhoneApplicationPage page;
        private Popup popup;

        public PopupContainer(PhoneApplicationPage page)
        {
            this.page = page;
        }

        public bool IsShown
        {
            get { return popup != null && popup.IsOpen; }
        }

        public void Show(UIElement control)
        {
            popup = new Popup { Child = control, IsOpen = true };
            page.BackKeyPress += Page_BackKeyPress;
        }

        private void Page_BackKeyPress(object sender, CancelEventArgs e)
        {
            page.BackKeyPress -= Page_BackKeyPress;
            if (IsShown)
            {
                popup.IsOpen = false;
                e.Cancel = true;
            }
        }
    }

    public static class PopupManager
    {
        /// <summary>
        /// Closes the popup that holds the control.
        /// </summary>
        public static void CloseMeAsPopup(FrameworkElement control)
        {
            Popup popup = control.Parent as Popup;
            if (popup != null)
            {
                popup.IsOpen = false;
            }
        }
    }
}
