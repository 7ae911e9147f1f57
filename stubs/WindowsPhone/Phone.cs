// Stand-in for the Windows Phone SDK: pages and the frame that navigates between them
// (Microsoft.Phone.Controls, System.Windows.Navigation), the Panorama, the application's lifetime
// events, the system tray's progress indicator (Microsoft.Phone.Shell), the launchers
// (Microsoft.Phone.Tasks), which print what the phone would open, and the licence
// (Microsoft.Phone.Marketplace), which always answers trial.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Xml.Linq;

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs
    {
        internal NavigationEventArgs(object content) { Content = content; }
        public object Content { get; private set; }
    }

    public class NavigationFailedEventArgs : EventArgs { }

    public class NavigationService
    {
        private readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;
        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame) { this.frame = frame; }

        public bool Navigate(Uri source)
        {
            return frame.Navigate(source);
        }
    }

    public class NavigationContext
    {
        internal NavigationContext(string query)
        {
            QueryString = new Dictionary<string, string>();
            foreach (string pair in query.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = pair.Split(new[] { '=' }, 2);
                QueryString[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
            }
        }

        public IDictionary<string, string> QueryString { get; private set; }
    }
}

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : UserControl
    {
        public NavigationService NavigationService { get; internal set; }
        public NavigationContext NavigationContext { get; internal set; }
        public event EventHandler<CancelEventArgs> BackKeyPress;

        protected virtual void OnNavigatedTo(NavigationEventArgs e) { }
        protected virtual void OnNavigatedFrom(NavigationEventArgs e) { }
        protected virtual void OnBackKeyPress(CancelEventArgs e) { }

        internal void NavigatedTo(NavigationEventArgs e) { OnNavigatedTo(e); }
        internal void NavigatedFrom(NavigationEventArgs e) { OnNavigatedFrom(e); }

        /// <summary>The back key goes first to OnBackKeyPress, then to BackKeyPress's handlers; true when cancelled.</summary>
        internal bool BackKey()
        {
            var e = new CancelEventArgs();
            OnBackKeyPress(e);
            if (BackKeyPress != null) BackKeyPress(this, e);
            return e.Cancel;
        }
    }

    public class PhoneApplicationFrame : ContentControl
    {
        /// <summary>The frame the app creates; the phone navigates it.</summary>
        internal static PhoneApplicationFrame Root;
        private readonly Stack<PhoneApplicationPage> backStack = new Stack<PhoneApplicationPage>();

        public PhoneApplicationFrame() { Root = this; }

        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        /// <summary>Creates the page class named by the XAML's x:Class at that path and shows it.</summary>
        public bool Navigate(Uri source)
        {
            // Navigation finishes before this returns, so the new page has already had
            // OnNavigatedTo and Loaded when Navigate gives true, unlike the phone, where Navigate
            // returns at once and the page arrives later.
            string[] parts = source.OriginalString.Split(new[] { '?' }, 2);
            Assembly assembly = Application.Current.GetType().Assembly;
            XElement xaml = XamlLoader.ReadXaml(assembly, parts[0]);
            if (xaml == null)
            {
                if (NavigationFailed != null) NavigationFailed(this, new NavigationFailedEventArgs());
                return false;
            }
            var page = (PhoneApplicationPage)Activator.CreateInstance(assembly.GetType((string)xaml.Attribute(XamlLoader.X + "Class")));
            page.NavigationContext = new NavigationContext(parts.Length > 1 ? parts[1] : "");
            if (Content != null) backStack.Push((PhoneApplicationPage)Content);
            Show(page);
            return true;
        }

        internal void Show(PhoneApplicationPage page)
        {
            var e = new NavigationEventArgs(page);
            var old = Content as PhoneApplicationPage;
            if (old != null && old != page) old.NavigatedFrom(e);
            page.NavigationService = new NavigationService(this);
            Content = page;
            if (Navigated != null) Navigated(this, e);
            page.NavigatedTo(e);
            page.RaiseLoaded();
        }

        /// <summary>The hardware back key; true when nothing is left to go back to and the app ends.</summary>
        internal bool BackKey()
        {
            var page = (PhoneApplicationPage)Content;
            if (page.BackKey()) return false;
            if (backStack.Count == 0)
            {
                page.NavigatedFrom(new NavigationEventArgs(null));
                return true;
            }
            Show(backStack.Pop());
            return false;
        }
    }

    /// <summary>
    /// Here this is a plain frame, so no transition plays between pages as it does with the
    /// toolkit's TransitionFrame.
    /// </summary>
    public class TransitionFrame : PhoneApplicationFrame { }

    public class Panorama : ItemsControl
    {
        /// <summary>
        /// The value is only stored here, while the phone's Panorama opens on the item that
        /// DefaultItem names.
        /// </summary>
        public object DefaultItem { get; set; }
    }

    public class PanoramaItem : ContentControl
    {
        public object Header { get; set; }
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode { Enabled, Disabled }

    public class LaunchingEventArgs : EventArgs { }
    public class ActivatedEventArgs : EventArgs { }
    public class DeactivatedEventArgs : EventArgs { }
    public class ClosingEventArgs : EventArgs { }

    public class PhoneApplicationService
    {
        public PhoneApplicationService() { Current = this; }

        public static PhoneApplicationService Current { get; private set; }
        public IdleDetectionMode UserIdleDetectionMode { get; set; }
        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
        public event EventHandler<ClosingEventArgs> Closing;

        /// <summary>
        /// The phone raises these lifetime events on its own, but here each one is raised only when
        /// the host calls the matching internal method.
        /// </summary>
        internal void Launch() { if (Launching != null) Launching(this, new LaunchingEventArgs()); }
        internal void Activate() { if (Activated != null) Activated(this, new ActivatedEventArgs()); }
        internal void Deactivate() { if (Deactivated != null) Deactivated(this, new DeactivatedEventArgs()); }
        internal void Close() { if (Closing != null) Closing(this, new ClosingEventArgs()); }
    }

    public class ProgressIndicator : DependencyObject
    {
        public static readonly DependencyProperty IsVisibleProperty =
            DependencyProperty.Register("IsVisible", typeof(bool), typeof(ProgressIndicator), new PropertyMetadata(false));

        public bool IsVisible
        {
            get { return (bool)GetValue(IsVisibleProperty); }
            set { SetValue(IsVisibleProperty, value); }
        }
    }

    public static class SystemTray
    {
        private static readonly DependencyProperty ProgressIndicatorProperty =
            DependencyProperty.Register("ProgressIndicator", typeof(ProgressIndicator), typeof(SystemTray), new PropertyMetadata(null));

        public static void SetProgressIndicator(DependencyObject element, ProgressIndicator progressIndicator)
        {
            element.SetValue(ProgressIndicatorProperty, progressIndicator);
        }

        public static ProgressIndicator GetProgressIndicator(DependencyObject element)
        {
            return (ProgressIndicator)element.GetValue(ProgressIndicatorProperty);
        }
    }
}

namespace Microsoft.Phone.Tasks
{
    public class PhoneCallTask
    {
        public string PhoneNumber { get; set; }
        public string DisplayName { get; set; }
        public void Show() { Console.WriteLine("[PhoneCallTask] PhoneNumber=" + PhoneNumber + " DisplayName=" + DisplayName); }
    }

    public class SmsComposeTask
    {
        public string Body { get; set; }
        public void Show() { Console.WriteLine("[SmsComposeTask] Body=" + Body); }
    }

    public class EmailComposeTask
    {
        public string To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public void Show() { Console.WriteLine("[EmailComposeTask] To=" + To + " Subject=" + Subject + " Body=" + Body); }
    }

    public class WebBrowserTask
    {
        public Uri Uri { get; set; }
        public void Show() { Console.WriteLine("[WebBrowserTask] Uri=" + Uri); }
    }

    public class MarketplaceDetailTask
    {
        public void Show() { Console.WriteLine("[MarketplaceDetailTask] this app's page in the marketplace"); }
    }
}

namespace Microsoft.Phone.Marketplace
{
    /// <summary>No store can be asked here: the app is always a trial.</summary>
    public class LicenseInformation
    {
        private static bool isTrial = true;

        public bool IsTrial()
        {
            return isTrial;
        }
    }
}
