// Stand-in for the SmartMad ad control. There is no ad server here, so it shows nothing and its
// events never fire.
using System;
using System.Windows.Controls;

namespace SmartMad.Ads.WindowsPhone7
{
    public class AdViewEventArgs : EventArgs { }
    public class AdViewFullscreenEventArgs : EventArgs { }
}

namespace SmartMad.Ads.WindowsPhone7.WPF
{
    public class AdView : Control
    {
        public event EventHandler<AdViewEventArgs> AdViewEvent;
        public event EventHandler<AdViewFullscreenEventArgs> AdViewFullscreenEvent;
    }
}
