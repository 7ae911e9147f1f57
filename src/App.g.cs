// The part that a phone build generates from App.xaml.
namespace SYVANEX.Express
{
    public partial class App : System.Windows.Application
    {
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/ExpressAssistant;component/App.xaml", System.UriKind.Relative));
        }
    }
}
