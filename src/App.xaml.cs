using System;
using System.Diagnostics;
using System.Resources;
using System.Windows;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using SYVANEX.Express.Common;
using SYVANEX.Express.Model;
using SYVANEX.Express.ViewModel;
using System.Windows.Controls;
using Microsoft.Phone.Marketplace;
using WPCommon;
using System.Linq;
using System.Globalization;

namespace SYVANEX.Express
{
    public partial class App : Application
    {
        /// <summary>
        /// IsTrial is queried on launch and again on every activation.
        /// </summary>
        static LicenseInformation _licenseInfo = new LicenseInformation();

        /// <summary>
        /// Starts as true, so anything that runs before Launching or Activated treats the app as a
        /// trial.
        /// </summary>
        private static bool _isTrial = true;
        public static bool IsTrial
        {
            get { return _isTrial; }
        }

        /// <summary>
        /// Provides easy access to the root frame of the Phone Application.
        /// </summary>
        /// <returns>The root frame of the Phone Application.</returns>
        public PhoneApplicationFrame RootFrame { get; private set; }

        /// <summary>
        /// Constructor for the Application object.
        /// </summary>
        public App()
        {
            // Global handler for uncaught exceptions. 
            UnhandledException += Application_UnhandledException;

            // Standard Silverlight initialization
            InitializeComponent();

            // Phone-specific initialization
            InitializePhoneApplication();


            // Show graphics profiling information while debugging.
            if (Debugger.IsAttached)
            {
                // Display the current frame rate counters.
                Application.Current.Host.Settings.EnableFrameRateCounter = true;

                // Disable the application idle detection by setting the UserIdleDetectionMode property of the
                // application's PhoneApplicationService object to Disabled.
                // Caution:- Use this under debug mode only. Application that disables user idle detection will continue to run
                // and consume battery power when the user is not using the phone.
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }

            // Settings must be loaded before LoadReferenceData, which receives
            // GlobalSettings.Language.
            loadSettings();
            
            // Called before the view model opens its connection string against the database.
            DataBaseManager.MoveReferenceDatabase();
            viewModel = new ExpressViewModel(DataBaseManager.DBConnectionString);
            viewModel.LoadReferenceData(GlobalSettings.Language);
            }

        // Load settings from IsolatedStorage.
        private void loadSettings()
        {
            // The stored language is used if it is not empty. Otherwise the phone's UI culture is
            // used if it is in UISupportLanguages, else zh-CN. For example, an en-US phone with
            // nothing stored gets zh-CN. The result is saved, so later launches skip this
            // detection.
            GlobalSettings.Language = PersistHelper.LoadSettingFromStorage<string>(Constants.S_Language, "");
            string language = GlobalSettings.Language;
            if (language == "")
            {
                language = System.Globalization.CultureInfo.CurrentUICulture.Name;
                if (!Constants.UISupportLanguages.Contains(language))
                {
                    language = "zh-CN";
                }
            }
            GlobalSettings.Language = language;

            // Loading and saving back pins PageSize to the stored value. When nothing is stored,
            // 10 is used and written.
            GlobalSettings.PageSize = PersistHelper.LoadSettingFromStorage<int>(Constants.S_PageSize, 10);

        }

        private void CheckLicense()
        {
            // Checked again on activation, so a purchase made while the app was in the background
            // is picked up.
            _isTrial = _licenseInfo.IsTrial();
        }

        // Code to execute when the application is launching (eg, from Start)
        // This code will not execute when the application is reactivated
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
            CheckLicense();
        }

        // Code to execute when the application is activated (brought to foreground)
        // This code will not execute when the application is first launched
        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
            CheckLicense();
        }

        // Code to execute when the application is deactivated (sent to background)
        // This code will not execute when the application is closing
        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
        }

        // Code to execute when the application is closing (eg, user hit Back)
        // This code will not execute when the application is deactivated
        private void Application_Closing(object sender, ClosingEventArgs e)
        {
        }

        // Code to execute if a navigation fails
        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                // A navigation has failed; break into the debugger
                Debugger.Break();
            }
        }

        // Code to execute on Unhandled Exceptions
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                // An unhandled exception has occurred; break into the debugger
                Debugger.Break();
            }
        }

        #region Phone application initialization

        // Avoid double-initialization
        private bool phoneApplicationInitialized = false;

        // Do not add any additional code to this method
        private void InitializePhoneApplication()
        {
            if (phoneApplicationInitialized)
                return;

            // Create the frame but don't set it as RootVisual yet; this allows the splash
            // screen to remain active until the application is ready to render.
            this.RootFrame = new TransitionFrame();
            // The indicator helper is attached to the frame before the frame becomes the root
            // visual.
            IndicatorHelper.Instance.Initialize(this.RootFrame);

            this.RootFrame.Navigated += CompleteInitializePhoneApplication;

            // Handle navigation failures
            this.RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            // Ensure we don't initialize again
            phoneApplicationInitialized = true;
        }

        // Do not add any additional code to this method
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // Set the root visual to allow the application to render
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // Remove this handler since it is no longer needed
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        #endregion

        /// <summary>
        /// Set once in the App constructor after the settings are loaded. It is null until then.
        /// </summary>
        private static ExpressViewModel viewModel;

        public static ExpressViewModel ViewModel
        {
            get { return viewModel; }
        }

        /// <summary>
        /// Holds the single text-to-speech player that GlobalFunctions.Speak replaces on each call.
        /// </summary>
        public static MediaElement AppMediaElement { get; set; }

    }
}
