/*
 * Runs an anti-theft alarm page: holding a finger on the activation image plays a scan animation,
 * and if the finger stays down until it ends, the phone is armed. Arming shows a black countdown
 * overlay driven by the shared one-second timer in Vars. When the count reaches zero the
 * accelerometer starts, and its first reading becomes a baseline that later X and Y readings are
 * compared against. A change larger than Vars.SensorMark is passed to the UI thread, where
 * PhoneMoved stops the sensor, sounds the alarm and shows a message overlay. The back key unwinds
 * these overlays, and trial builds refuse to start once Vars.trialtries exceeds 10.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Phone.Controls;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Devices;
using Microsoft.Devices.Sensors;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.ComponentModel;

namespace Burglar_Alarm
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// Set when the finger lifts before the scan animation ends, so the animation's completion
        /// callback skips arming.
        /// </summary>
        bool scancompletecancelled = false;
        /// <summary>
        /// Seconds left in the arming countdown; ArmPhone resets it from Vars.ArmCountdown and each
        /// timer tick lowers it by one.
        /// </summary>
        int localctd = Vars.ArmCountdown;
        /// <summary>
        /// Back presses seen while the alarm screen is shown; the third press silences the alarm.
        /// </summary>
        int backbuttonpresses = 0;
        /// <summary>
        /// Baseline reading. A value of 10 in acc_x means no baseline has been taken since the
        /// sensor was last started.
        /// </summary>
        double acc_x, acc_y, acc_z;
        Image scanner;
        /// <summary>
        /// Arm overlay, rebuilt on each arming; it is the countdown screen and, once emptied, the
        /// black cover shown while armed.
        /// </summary>
        public static Grid gridarmscreen;
        /// <summary>
        /// Countdown number inside gridarmscreen, rewritten on every timer tick.
        /// </summary>
        TextBlock textblockarmcountdown;
        Grid gridphonemoved;

        // Constructor
        public MainPage()
        {
           InitializeComponent();

            Vars.acc = new Accelerometer();
            Vars.acc.CurrentValueChanged += new EventHandler<SensorReadingEventArgs<AccelerometerReading>>(acc_CurrentValueChanged);
            // The timer ticks once a second, so Vars.ArmCountdown is a count of seconds.
            Vars.dt_alarmcountdown.Interval = TimeSpan.FromSeconds(1);
            Vars.dt_alarmcountdown.Tick += new EventHandler(dt_alarmcountdown_Tick);
            Vars.IsPhoneArmed = false;
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            if (WP7X.WPLaunchers.FullVersion == true)
            { 
                // A full-version install has no use for the purchase button.
                buttonFullVersion.Visibility = System.Windows.Visibility.Collapsed;         
            }
            base.OnNavigatedTo(e);
        }

        private void imageActivate_ManipulationStarted(object sender, ManipulationStartedEventArgs e)
        {
            // The trial limit is checked before any animation, so a refused press leaves the
            // screen unchanged.
            if (WP7X.WPLaunchers.FullVersion == false)
            {
                if (Vars.trialtries > 10)
                {
                    MessageBox.Show("To continue to use Burlgar Alarm please purchase full version.");

                    return;
                }
            }

            scancompletecancelled = false;

            // A new scanner bar is made for every press, and ManipulationCompleted removes it.
            scanner = new Image();

            scanner.Source = new BitmapImage(new Uri("Images/Scanner.png", UriKind.Relative));
            scanner.Width = 480;
            scanner.Height = 40;
            scanner.Stretch = Stretch.None;
            scanner.Margin = new Thickness(0, 0, 0, 0);
            scanner.VerticalAlignment =  System.Windows.VerticalAlignment.Top;
            scanner.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;

            LayoutRoot.Children.Add(scanner);

            WP7X.Animate.FadeObject(imagebg, 0, 0, 0.5, 1, null);
            // The scanner bar moves down the page while the background fades; the callback
            // reverses the fade and decides whether to arm.
            WP7X.Animate.MoveObject(scanner, 0, new Point(0, 0), new Point(0, 900), 600, (s, ev) =>
                {
                    WP7X.Animate.FadeObject(imagebg, 0, 0, 1, 0.5, null);

                    // Lifting the finger earlier has set scancompletecancelled, so only a press
                    // held through the whole sweep arms the phone.
                    if (scancompletecancelled == false)
                    {
                        ArmPhone();
                    }

                });

            Sounds.FingerPress.Play();
        }
        private void imageActivate_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            WP7X.Animate.FadeObject(imagebg, 0, 0, 1, 0.5, null);
            LayoutRoot.Children.Remove(scanner);
            // This flag, not the removal of the bar, is what stops the pending callback from
            // arming.
            scancompletecancelled = true;
        }

        void acc_CurrentValueChanged(object sender, SensorReadingEventArgs<AccelerometerReading> e)
        {

            // The sentinel 10 makes the first reading after each start the baseline instead of a
            // comparison; the baseline then stays fixed, so slow drift accumulates until it
            // crosses the mark.
            if (acc_x == 10)
            {
                acc_x = e.SensorReading.Acceleration.X;
                acc_y = e.SensorReading.Acceleration.Y;
                acc_z = e.SensorReading.Acceleration.Z;
            }
            else
            {
                double x = e.SensorReading.Acceleration.X;
                double y = e.SensorReading.Acceleration.Y;

                // Only X and Y are compared. For example, a baseline of 0.10 and a reading of 0.45
                // differ by 0.35, which trips the alarm if it exceeds SensorMark. A reading that
                // crosses zero is tested by the second check of its axis.
                if ((acc_x < 0) && (x < 0))
                {
                    if (Math.Abs(x - acc_x) > Vars.SensorMark)
                    {
                        // Sensor events arrive off the UI thread, so PhoneMoved, which changes the
                        // layout, is queued on the dispatcher.
                        Deployment.Current.Dispatcher.BeginInvoke(() =>
                        {
                            PhoneMoved();
                        });

                        // Returning after the first trip keeps one reading from queuing PhoneMoved
                        // more than once.
                        return;
                    }
                }

                if ((acc_x >= 0) || (x >= 0))
                {
                    // For example, a baseline of -0.1 and a reading of 0.3 skip the check above
                    // and land here with a difference of 0.4.
                    if (Math.Abs(x - acc_x) > Vars.SensorMark)
                    {
                        Deployment.Current.Dispatcher.BeginInvoke(() =>
                        {
                            PhoneMoved();
                        });

                        return;
                    }
                }

                if ((acc_y < 0) && (y < 0))
                {
                    if (Math.Abs(y - acc_y) > Vars.SensorMark)
                    {
                        Deployment.Current.Dispatcher.BeginInvoke(() =>
                        {
                            PhoneMoved();
                        });

                        return;
                    }
                }

                if ((acc_y >= 0) || (y >= 0))
                {
                    if (Math.Abs(y - acc_y) > Vars.SensorMark)
                    {
                        Deployment.Current.Dispatcher.BeginInvoke(() =>
                        {
                            PhoneMoved();
                        });
                    }
                }

            }



        }
        bool ActivateMovementDetection()
        {
            try
            {
                // The sentinel has to be set before Start so that the first reading taken becomes
                // the new baseline.
                acc_x = 10;
                acc_y = 10;
                acc_z = 10;

                Vars.acc.Start();
                return true;
            }
            catch (AccelerometerFailedException)
            {
                // Returns false when the sensor cannot be started.
                return false;
            }
        }
        void StopMovementDetection()
        {
            try
            {
                // A failure to stop is swallowed so the disarm and alarm paths carry on.
                Vars.acc.Stop();
            }
            catch (AccelerometerFailedException)
            {
            }
        }

        void ArmPhone()
        {
            if (WP7X.WPLaunchers.FullVersion == false)
            {
                // In the trial, each arming counts toward the limit checked on the activation
                // press.
                Vars.savetrialtrry();
            }
            // While this is true, the alarm screen shows Vars.PhoneMovedMessage.
            Vars.IntruderMessage = true;

            GridArmInit();
            textblockarmcountdown.Text = Vars.ArmCountdown.ToString();
            LayoutRoot.Children.Add(gridarmscreen);
            // The countdown restarts from the configured value on every arming.
            localctd = Vars.ArmCountdown;

            Vars.dt_alarmcountdown.Start();
            // The phone counts as armed from the start of the countdown, although the sensor only
            // starts when the count reaches zero.
            Vars.IsPhoneArmed = true;

        }
        void dt_alarmcountdown_Tick(object sender, EventArgs e)
        {
            // With Vars.ArmCountdown at 5, the next five ticks show 4, 3, 2, 1 and 0, and the
            // fifth tick stops the timer and starts detection.
            localctd--;
            textblockarmcountdown.Text = localctd.ToString();

            if (localctd == 0)
            {
                Vars.dt_alarmcountdown.Stop();
                ActivateMovementDetection();
                // The grid is emptied rather than removed, so a black screen stays up while armed
                // and the back key can still find it to disarm.
                gridarmscreen.Children.Clear();
                backbuttonpresses = 0;
            }
        }
        void PhoneMoved()
        {
            // Readings queued before the sensor stopped find the phone disarmed and do nothing.
            if (Vars.IsPhoneArmed == false)
            {
                return;
            }

            StopMovementDetection();
            Vars.IsPhoneArmed = false;

            Sounds.PlayAlarm();

            // Alarm choice 3 also vibrates for three seconds; the back key stops the vibration.
            if (Vars.AlarmNo == 3)
            {
                VibrateController.Default.Start(TimeSpan.FromSeconds(3));
            }

            GridPhoneMovedInit();
            LayoutRoot.Children.Add(gridphonemoved);
            // Removing the arm grid sends later back presses to the alarm-screen branch.
            LayoutRoot.Children.Remove(gridarmscreen);
        }

        void GridArmInit()
        {
            // Each arming builds a new grid and a new textblockarmcountdown, so the tick handler
            // writes into the grid on screen.
            gridarmscreen = new Grid();

            gridarmscreen.Background = new SolidColorBrush(Colors.Black);

            TextBlock textb1 = new TextBlock();
            // The first message depends on whether running under the lock screen is enabled.
            if (Vars.RunUnderLockScreen == true)
            {
                textb1.Text = "如需进入“锁屏模式”请在倒计时完成前按下电源键";
            }
            else
            {
                textb1.Text = "现在程序已禁用锁屏模式运行，放置手机后请不要按下电源键。";
            }
                textb1.Foreground = new SolidColorBrush(Color.FromArgb(255, 254, 255, 255));
                textb1.FontSize = 24;
                // All children share one grid cell and are stacked by top margin: 200, 400, 440
                // and 540 pixels.
                textb1.Margin = new Thickness(0, 200, 0, 0);
                textb1.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                textb1.TextAlignment = TextAlignment.Left;
                textb1.TextWrapping = TextWrapping.Wrap;

                TextBlock textb2 = new TextBlock();
                textb2.Text = "此设备将在";
                textb2.Foreground = new SolidColorBrush(Color.FromArgb(255, 254, 255, 255));
                textb2.FontSize = 24;
                textb2.Margin = new Thickness(0, 400, 0, 0);
                textb2.TextWrapping = TextWrapping.Wrap;
                textb2.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;

                textblockarmcountdown = new TextBlock();
                textblockarmcountdown.Text = Vars.ArmCountdown.ToString();
                textblockarmcountdown.Foreground = new SolidColorBrush(Color.FromArgb(255, 254, 255, 255));
                textblockarmcountdown.FontSize = 72;
                textblockarmcountdown.Margin = new Thickness(0, 440, 0, 0);
                textblockarmcountdown.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;

                TextBlock textb3 = new TextBlock();
                textb3.Text = "秒后自动开启警报";
                textb3.Foreground = new SolidColorBrush(Color.FromArgb(255, 254, 255, 255));
                textb3.FontSize = 24;
                textb3.Margin = new Thickness(0, 540, 0, 0);
                textb3.TextWrapping = TextWrapping.Wrap;
                textb3.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;


                gridarmscreen.Children.Add(textb1);
                gridarmscreen.Children.Add(textb2);
                gridarmscreen.Children.Add(textb3);
                gridarmscreen.Children.Add(textblockarmcountdown);
        }
        void GridPhoneMovedInit()
        {
            gridphonemoved = new Grid();
            gridphonemoved.Background = new SolidColorBrush(Color.FromArgb(255, 254, 255, 255));
            gridphonemoved.Background = new SolidColorBrush(Colors.Black);

            TextBlock textb1 = new TextBlock();

            if (Vars.IntruderMessage == true)
            {
                textb1.Text = Vars.PhoneMovedMessage;
            }
            else
            {
                textb1.Text = "按返回按钮停用警报";
            }
            textb1.Foreground = new SolidColorBrush(Color.FromArgb(255, 254, 255, 255));
            textb1.FontSize = 28;
            textb1.Margin = new Thickness(0, 200, 0, 0);
            textb1.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            textb1.TextAlignment = TextAlignment.Left;
            textb1.TextWrapping = TextWrapping.Wrap;

            gridphonemoved.Children.Add(textb1);
        }

        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            // On the alarm screen backbuttonpresses goes 1, 2, 3: the first two presses are
            // swallowed, and the third stops the timer, vibration and sounds, removes the screen
            // and resets the count to 0.
            if (LayoutRoot.Children.Contains(gridphonemoved))
            {
                backbuttonpresses++;
                if (backbuttonpresses > 2)
                {
                    backbuttonpresses = 0;
                    Vars.dt_alarmcountdown.Stop();
                    if (Vars.AlarmNo == 3)
                    {
                        VibrateController.Default.Stop();
                    }
                    Sounds.StopAlarms();
                    if (LayoutRoot.Children.Contains(gridarmscreen) || LayoutRoot.Children.Contains(gridphonemoved))
                    {
                        // Cancelling keeps the page open, so the press closes the overlay instead
                        // of navigating back.
                        e.Cancel = true;

                        if (LayoutRoot.Children.Contains(gridphonemoved))
                        {
                            LayoutRoot.Children.Remove(gridphonemoved);
                        }
                    }
                }
                else
                {
                    e.Cancel = true;
                }
            }


            // This also runs straight after the moved-screen branch. Pressing back during the
            // countdown, or after the arm grid has been emptied, disarms the phone, stops the
            // sensor and removes that grid.
            if (LayoutRoot.Children.Contains(gridarmscreen))
            {
                e.Cancel = true;
                Vars.dt_alarmcountdown.Stop();
                StopMovementDetection();
                Vars.IsPhoneArmed = false;
                LayoutRoot.Children.Remove(gridarmscreen);
            }
            // With no overlay up, the press is not cancelled and normal back navigation happens.
            base.OnBackKeyPress(e);
        }
        private void imageInfo_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Sounds.FXIcon();
            // The icon sound plays before each navigation.
            NavigationService.Navigate(new Uri("/About.xaml", UriKind.Relative));
        }

        private void imageSettings_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Sounds.FXIcon();
            NavigationService.Navigate(new Uri("/Settings.xaml", UriKind.Relative));
        }

        private void buttonFullVersion_Click(object sender, RoutedEventArgs e)
        {
            // The purchase request is handed to WP7X.WPLaunchers.
            WP7X.WPLaunchers.DisplayAppForPurchase();
        }
    }
}
