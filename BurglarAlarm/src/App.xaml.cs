/*
 * Sets up the phone application. The constructor hooks the unhandled-exception handler, builds the
 * root frame, loads every sound through Sounds and turns off user idle detection. Launching and
 * Activated both reload persisted settings from Vars and run license detection; the stored
 * lock-screen flag decides whether application idle detection is disabled, which is what lets the
 * app keep running under the lock screen. Deactivated writes the settings back. Navigation
 * failures and unhandled exceptions are marked handled and only their message is shown, so the app
 * is not terminated.
 */
using System;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.IO.IsolatedStorage;
using System.Windows.Threading;
using Microsoft.Devices.Sensors;

namespace Burglar_Alarm
{
    public partial class App : Application
    {
        /// <summary>
        /// 提供对电话应用程序的根框架的轻松访问。
        /// </summary>
        /// <returns>电话应用程序的根框架。</returns>
        public PhoneApplicationFrame RootFrame { get; private set; }
        /// <summary>
        /// Guard so the root frame and its handlers are created once even if
        /// InitializePhoneApplication is called again.
        /// </summary>
        private bool phoneApplicationInitialized = false;
        /// <summary>
        /// 构造对象实例。
        /// </summary>
        public App()
        {
            UnhandledException += Application_UnhandledException;
            InitializeComponent();
            InitializePhoneApplication();
            Sounds.InitiateSounds();
            // With user idle detection disabled the screen does not lock by itself for lack of
            // touch input.
            PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
        }

        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
            Vars.LoadSettings();
            WP7X.WPLaunchers.DetectLicense();
            // The prompt appears only while the flag is false; Cancel leaves it false, so the user
            // is asked again on the next launch.
            if (Vars.RunUnderLockScreen == false)
            {
                MessageBoxResult result = MessageBox.Show("建议您在锁屏模式下运行防盗报警器，这样防盗报警器才会完全有效。\n选择确定以接受。", "在锁屏模式下运行 ?", MessageBoxButton.OKCancel);
                if (result == MessageBoxResult.OK)
                {
                    Vars.RunUnderLockScreen = true;
                    // Saved at once so an accepted choice survives even if the app never reaches
                    // Deactivated.
                    Vars.SaveSettings();
                    PhoneApplicationService.Current.ApplicationIdleDetectionMode = IdleDetectionMode.Disabled;
                }
            }
            else
            {
                PhoneApplicationService.Current.ApplicationIdleDetectionMode = IdleDetectionMode.Disabled;
            }
        }

        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
            // Settings are reloaded on activation because the static fields may have been reset if
            // the process was tombstoned; a new process also needs lock-screen mode set again.
            Vars.LoadSettings();
            WP7X.WPLaunchers.DetectLicense();
            if (Vars.RunUnderLockScreen == true)
            {
                PhoneApplicationService.Current.ApplicationIdleDetectionMode = IdleDetectionMode.Disabled;
            }
        }

        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
            Vars.SaveSettings();
        }

        private void Application_Closing(object sender, ClosingEventArgs e)
        {
        }

        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            // Marking it handled keeps the app alive; only the exception message reaches the user.
            e.Handled = true;
            MessageBox.Show(e.Exception.Message);
        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            e.Handled = true;
            MessageBox.Show(e.ExceptionObject.Message);
        }

        #region 电话应用程序初始化

        private void InitializePhoneApplication()
        {
            if (phoneApplicationInitialized)
                return;
            // RootVisual is not set here; it is assigned in CompleteInitializePhoneApplication
            // once the first navigation completes.
            RootFrame = new PhoneApplicationFrame();
            RootFrame.Navigated += CompleteInitializePhoneApplication;
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;
           
            RootFrame.Obscured += (s, obev) =>
            {
            }; 
            RootFrame.Unobscured += (s, unob) =>
            {
            }; 
            phoneApplicationInitialized = true;
        }

        // 不要向此方法添加任何其他代码
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;
            // Unsubscribing makes the root-visual assignment happen on the first navigation only.
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }
        #endregion
    }
}
