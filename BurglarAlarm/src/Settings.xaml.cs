/*
 * Settings page of a phone motion alarm that lets the user choose the alarm sound, the arming
 * countdown, the motion sensitivity and the message text, switch off running under the lock
 * screen, and try out the accelerometer. The constructor wires the accelerometer and a preview
 * timer once and fills the controls from Vars. Two overlays, the movement test and the sound
 * chooser, are built on demand and added to LayoutRoot. The back key closes whichever overlay is
 * open, and only when none is open does it store the message and save settings. A movement test
 * arms a baseline marker, takes the first reading as the baseline, and ends once X or Y drifts
 * past Vars.SensorMark.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Devices.Sensors;
using WP7X;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using Microsoft.Xna.Framework;
using Microsoft.Devices; //vibrate
using System.Windows.Threading;
using System.IO.IsolatedStorage;

using WP7X.CustomControls;
using Color = System.Windows.Media.Color;


namespace Burglar_Alarm
{
    public partial class Settings : PhoneApplicationPage
    {
        /// <summary>
        /// One sensor instance serves every movement test; its handler is attached once in the
        /// constructor, so tests only Start and Stop it.
        /// </summary>
        Accelerometer acc;
        /// <summary>
        /// Baseline readings in g for the current test, or the 10.0 marker until the first reading
        /// arrives; acc_z is stored but never compared.
        /// </summary>
        double acc_x;
        double acc_y;
        double acc_z;
        /// <summary>
        /// Overlay of the running movement test; replaced by a new Grid on each test and null
        /// before the first one.
        /// </summary>
        Grid grid_testacc;
        /// <summary>
        /// Overlay of the sound chooser, rebuilt on each press of buttonChangeAlarm.
        /// </summary>
        Grid grid_changealarm;

        public Settings()
        {
            
            // Must run before any named control below is touched, since those fields are set up by
            // it.
            InitializeComponent();

            acc = new Accelerometer();
            // Subscribed here, not in ActivateMovementDetection, so repeated tests never stack
            // duplicate handlers.
            acc.CurrentValueChanged += new EventHandler<SensorReadingEventArgs<AccelerometerReading>>(acc_CurrentValueChanged);

            // Label the sound button from the saved Vars.AlarmNo.
            buttonAlarmChangeSet();

            // A sound preview runs until this timer's first tick, about one second after it is
            // started.
            alarmplay.Interval = TimeSpan.FromMilliseconds(1000);
            alarmplay.Tick += new EventHandler(alarmplay_Tick);

            // Loaded from Vars here and written back only by OnBackKeyPress when the page is left.
            textBoxForDarkBackgroundsMessage.Text = Vars.PhoneMovedMessage;

            // Don't display disable lock screen button if application does not have permission
            if (PhoneApplicationService.Current.ApplicationIdleDetectionMode == IdleDetectionMode.Disabled)
            {
                stackpanelDisableLockScreen.Visibility = Visibility.Visible;
            }
            else
            {
                stackpanelDisableLockScreen.Visibility = Visibility.Collapsed;
            }

            // colour change for Field and Fn
            textBoxForDarkBackgroundsMessage.Foreground = new SolidColorBrush(Colors.Blue);                       

            //Sensitivity Slider

            SliderSensitivity.Value = Vars.SensorMark;

            //Start Countdown

            buttonCountdown.Content = "倒计时 " + Vars.ArmCountdown.ToString() + " 秒开启防盗报警器";
        }




        /// <summary>
        /// Adds nothing beyond the base behaviour; all page setup happens in the constructor.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            
        }

        /// <summary>
        /// Shared by all eight sound choices to cut the preview short.
        /// </summary>
        DispatcherTimer alarmplay = new DispatcherTimer();
        
        /// <summary>
        /// Stops itself first so each Start yields exactly one tick, then silences the preview.
        /// </summary>
        void alarmplay_Tick(object sender, EventArgs e)
        {
            alarmplay.Stop();
            Sounds.StopAlarms();
        }

        /// <summary>
        /// Maps Vars.AlarmNo 1 to 8 onto the button label; any other value leaves the current
        /// content unchanged.
        /// </summary>
        private void buttonAlarmChangeSet()
        {
            switch (Vars.AlarmNo)
            {
                case 1: buttonChangeAlarm.Content = "汽车防盗器"; break;
                case 2: buttonChangeAlarm.Content = "入侵警报"; break;
                case 3: buttonChangeAlarm.Content = "电击声"; break;
                case 4: buttonChangeAlarm.Content = "气笛"; break;
                case 5: buttonChangeAlarm.Content = "尖叫"; break;
                case 6: buttonChangeAlarm.Content = "警笛"; break;
                case 7: buttonChangeAlarm.Content = "放屁"; break;
                case 8: buttonChangeAlarm.Content = "高音"; break;
            }
        }

        /// <summary>
        /// The flag is saved at once, but as the message says it only matters after the app is
        /// restarted.
        /// </summary>
        private void buttonDisableLockScreen_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("退出并重启应用以使设置生效","重启防盗报警器",MessageBoxButton.OK);
            
            Vars.RunUnderLockScreen = false;
            Vars.SaveSettings();
        }

        /// <summary>
        /// Steps the countdown by 5 and wraps past 30, so from 30 it goes 35, which is over 30,
        /// back to 5; from an odd saved value such as 7 it runs 12, 17, 22, 27, then 32 wraps to 5.
        /// </summary>
        private void buttonCountdown_Click(object sender, RoutedEventArgs e)
        {
            Vars.ArmCountdown += 5;
            if (Vars.ArmCountdown > 30)
            {
                Vars.ArmCountdown = 5;
            }

            buttonCountdown.Content = "开启防盗报警器倒计时 " + Vars.ArmCountdown.ToString() + " 秒";
        }

       


        /// <summary>
        /// Checks the test overlay before the chooser; while either is open, navigation is
        /// cancelled and only that overlay closes, so settings are saved only when the page is
        /// actually left.
        /// </summary>
        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            if (LayoutRoot.Children.Contains(grid_testacc))
            {
                e.Cancel = true;
                // Stops the sensor as well, otherwise readings would keep arriving and could call
                // OnDetection after the overlay is gone.
                StopMovementDetection();
                LayoutRoot.Children.Remove(grid_testacc);
                base.OnBackKeyPress(e);
            }
            else if (LayoutRoot.Children.Contains(grid_changealarm))
            {
                e.Cancel = true;
                LayoutRoot.Children.Remove(grid_changealarm);
                base.OnBackKeyPress(e);
            }
            else
            {
                // The message box has no change handler, so this is the only place its text
                // reaches Vars.
                Vars.PhoneMovedMessage = textBoxForDarkBackgroundsMessage.Text;
                Vars.SaveSettings();
                base.OnBackKeyPress(e);
            }
        }

        /// <summary>
        /// Shows the overlay before starting the sensor, and takes it away again if the start
        /// fails, so the user is never left on a dead test screen.
        /// </summary>
        private void buttonTestAcc_Click(object sender, RoutedEventArgs e)
        {
            grid_testacc = new Grid();

            grid_testacc.Opacity = 0.80;
            grid_testacc.Background = new SolidColorBrush(Colors.Black);
            
            TextBlock tb = new TextBlock();
            tb.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            tb.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            tb.FontSize = 28;
            tb.TextAlignment = TextAlignment.Center;
            // Near-white text on the 80 percent opaque black overlay.
            tb.Foreground = new SolidColorBrush(Color.FromArgb(255, 254, 255, 255));
            tb.Text = "检测中 ....\n\n请移动您的手机\n\n此界面将在检测到手机移动后消失";
            grid_testacc.Children.Add(tb);

            LayoutRoot.Children.Add(grid_testacc);


            // ActivateMovementDetection returns false only when Start throws
            // AccelerometerFailedException.
            if (!ActivateMovementDetection())
            {
                MessageBox.Show("尝试使用加速度计时出错，请尝试重启应用或手机", "错误", MessageBoxButton.OK);
                LayoutRoot.Children.Remove(grid_testacc);
            }
            
        }


        /// <summary>
        /// Runs from the sensor callback, so the overlay removal is posted to the UI dispatcher
        /// rather than done here; the sensor is stopped first to end further readings.
        /// </summary>
        private void OnDetection()
        {
            StopMovementDetection();

            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                //do UI stuff
                LayoutRoot.Children.Remove(grid_testacc);
            });



        }

        /// <summary>
        /// The baseline is never refreshed during a test, so movement is measured against the
        /// starting position, not the previous reading.
        /// </summary>
        private void acc_CurrentValueChanged(object sender, SensorReadingEventArgs<AccelerometerReading> e)
        {
            // acc_x holds 10.0 only as the marker set by ActivateMovementDetection, a value a
            // real reading in g is not expected to reach, so the first reading after a start
            // becomes the baseline instead of being compared.
            if (acc_x == 10.0)
            {
                acc_x = e.SensorReading.Acceleration.X;
                acc_y = e.SensorReading.Acceleration.Y;
                acc_z = e.SensorReading.Acceleration.Z;
            }
            else
            {
                // Only movement on X and Y can end the test.
                double nowx = e.SensorReading.Acceleration.X;
                // acc_z and the Z reading take no part in detection.
                double nowy = e.SensorReading.Acceleration.Y;


                //Sensitive Detection


                if (acc_x < 0 && nowx < 0)
                {
                    // Between them the two X checks cover every sign pairing, so any X change
                    // beyond SensorMark ends the test; for example a baseline of 0.02, a reading
                    // of 0.35 and a mark of 0.3 give 0.33, which is over 0.3.
                    if (Math.Abs(nowx - acc_x) > Vars.SensorMark)
                    {
                        OnDetection();
                        // Returning stops the Y checks, so one reading causes at most one
                        // OnDetection.
                        return;
                    }
                }
                if (acc_x >= 0 || nowx >= 0)
                {
                    if (Math.Abs(nowx - acc_x) > Vars.SensorMark)
                    {
                        OnDetection();
                        return;
                    }
                }
                if (acc_y < 0 && nowy < 0)
                {
                    if (Math.Abs(nowy - acc_y) > Vars.SensorMark)
                    {
                        OnDetection();
                        return;
                    }
                }
                // The same threshold applies to Y, for example a baseline of -0.5 and a reading of
                // -0.1 differ by 0.4.
                if (acc_y >= 0 || nowy >= 0)
                {
                    if (Math.Abs(nowy - acc_y) > Vars.SensorMark)
                    {
                        OnDetection();
                    }
                }
                //end Sensitive Detection
            }
        }

        /// <summary>
        /// Stored only when the drag ends, not on each value change; the slider value is used as
        /// is, as the threshold in g.
        /// </summary>
        private void SliderSensitivity_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            Vars.SensorMark = SliderSensitivity.Value;
        }

        

        /// <summary>
        /// Resetting the 10.0 marker on every start makes each test take a fresh baseline instead
        /// of reusing the last one.
        /// </summary>
        private bool ActivateMovementDetection()
        {
            try
            {
                acc_x = 10.0;
                acc_y = 10.0;
                acc_z = 10.0;
                acc.Start();
                return true;
            }
            catch (AccelerometerFailedException)
            {
                return false;
            }
        }

        /// <summary>
        /// A failed stop is swallowed so the back key and detection paths continue without error.
        /// </summary>
        private void StopMovementDetection()
        {
            try
            {
                acc.Stop();
            }
            catch (AccelerometerFailedException)
            { }
        }



        /// <summary>
        /// Builds eight touch targets stacked by top margins of 10, 90 and so on up to 570, each 80
        /// apart. The first two always apply; choices 3 to 8 need WPLaunchers.FullVersion and
        /// otherwise only show a message. A chosen sound is set in Vars.AlarmNo, previewed for the
        /// one-second timer, the overlay closes and the button label updates.
        /// </summary>
        private void buttonChangeAlarm_Click(object sender, RoutedEventArgs e)
        {

            //Create selection panel
            grid_changealarm = new Grid();
         
            // The choices go in this inner grid; the overlay added to LayoutRoot is the outer
            // grid_changealarm.
            Grid gr = new Grid();
            gr.Background = new SolidColorBrush(Colors.Black);
            gr.Opacity = 0.9;

            //Car Alarm

            TextBlock tb = new TextBlock();
            tb.Foreground = new SolidColorBrush(Color.FromArgb(255, 254, 255, 255));
            tb.Text = "汽车防盗器";
            tb.FontSize = 44;
            tb.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            tb.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            tb.Margin = new Thickness(0, 10, 0, 0);
            // Acts on ManipulationStarted, so a touch selects at once without waiting for a tap to
            // finish; buttonAlarmChangeSet runs last so it reads the new AlarmNo.
            tb.ManipulationStarted += (s, ev) =>
            {
                Vars.AlarmNo = 1;
                Sounds.PlayAlarm();
                alarmplay.Start();
                LayoutRoot.Children.Remove(grid_changealarm);
                this.buttonAlarmChangeSet();
            };
            gr.Children.Add(tb);

            //Intruder Alarm

            TextBlock tb2 = new TextBlock();
            tb2.Foreground = new SolidColorBrush(Color.FromArgb(255, 254, 255, 255));
            tb2.Text = "入侵警报";
            tb2.FontSize = 44;
            tb2.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            tb2.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            tb2.Margin = new Thickness(0, 90, 0, 0);
            tb2.ManipulationStarted += (s, ev) =>
            {
                Vars.AlarmNo = 2;
                Sounds.PlayAlarm();
                alarmplay.Start();
                LayoutRoot.Children.Remove(grid_changealarm);
                this.buttonAlarmChangeSet();
            };
            gr.Children.Add(tb2);

            //Shock Sound

            TextBlock tb3 = new TextBlock();
            tb3.Foreground = new SolidColorBrush(Color.FromArgb(255, 254, 255, 255));
            tb3.Text = "电击声";
            tb3.FontSize = 44;
            tb3.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            tb3.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            tb3.Margin = new Thickness(0, 170, 0, 0);
            tb3.ManipulationStarted += (s, ev) =>
            {
                // Without the full version nothing changes: no sound, and the chooser stays open.
                if (!WPLaunchers.FullVersion)
                {
                    MessageBox.Show("Available in full version");
                }
                else
                {
                    // Only this choice also vibrates, for one second.
                    VibrateController.Default.Start(TimeSpan.FromSeconds(1));
                    Vars.AlarmNo = 3;
                    Sounds.PlayAlarm();
                    alarmplay.Start();
                    LayoutRoot.Children.Remove(grid_changealarm);
                    this.buttonAlarmChangeSet();
                }
            };
            gr.Children.Add(tb3);

            //Truck Horn

            TextBlock tb4 = new TextBlock();
            tb4.Foreground = new SolidColorBrush(Color.FromArgb(255, 254, 255, 255));
            tb4.Text = "汽笛";
            tb4.FontSize = 44;
            tb4.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            tb4.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            tb4.Margin = new Thickness(0, 250, 0, 0);
            tb4.ManipulationStarted += (s, ev) =>
            {
                if (!WPLaunchers.FullVersion)
                {
                    MessageBox.Show("Available in full version");
                }
                else
                {
                    Vars.AlarmNo = 4;
                    Sounds.PlayAlarm();
                    alarmplay.Start();
                    LayoutRoot.Children.Remove(grid_changealarm);
                    this.buttonAlarmChangeSet();
                }
            };
            gr.Children.Add(tb4);

            //Woman Scream

            TextBlock tb5 = new TextBlock();
            tb5.Foreground = new SolidColorBrush(Color.FromArgb(255, 254, 255, 255));
            tb5.Text = "尖叫";
            tb5.FontSize = 44;
            tb5.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            tb5.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            tb5.Margin = new Thickness(0, 330, 0, 0);
            tb5.ManipulationStarted += (s, ev) =>
            {
                if (!WPLaunchers.FullVersion)
                {
                    MessageBox.Show("Available in full version");
                }
                else
                {
                    Vars.AlarmNo = 5;
                    Sounds.PlayAlarm();
                    alarmplay.Start();
                    LayoutRoot.Children.Remove(grid_changealarm);
                    this.buttonAlarmChangeSet();
                }
            };
            gr.Children.Add(tb5);

            //Siren

            TextBlock tb6 = new TextBlock();
            tb6.Foreground = new SolidColorBrush(Color.FromArgb(255, 254, 255, 255));
            tb6.Text = "警笛";
            tb6.FontSize = 44;
            tb6.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            tb6.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            tb6.Margin = new Thickness(0, 410, 0, 0);
            tb6.ManipulationStarted += (s, ev) =>
            {
                if (!WPLaunchers.FullVersion)
                {
                    MessageBox.Show("Available in full version");
                }
                else
                {
                    Vars.AlarmNo = 6;
                    Sounds.PlayAlarm();
                    alarmplay.Start();
                    LayoutRoot.Children.Remove(grid_changealarm);
                    this.buttonAlarmChangeSet();
                }
            };
            gr.Children.Add(tb6);

            //Fart

            TextBlock tb7 = new TextBlock();
            tb7.Foreground = new SolidColorBrush(Color.FromArgb(255, 254, 255, 255));
            tb7.Text = "放屁";
            tb7.FontSize = 44;
            tb7.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            tb7.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            tb7.Margin = new Thickness(0, 490, 0, 0);
            tb7.ManipulationStarted += (s, ev) =>
            {
                if (!WPLaunchers.FullVersion)
                {
                    MessageBox.Show("Available in full version");
                }
                else
                {
                    Vars.AlarmNo = 7;
                    Sounds.PlayAlarm();
                    alarmplay.Start();
                    LayoutRoot.Children.Remove(grid_changealarm);
                    this.buttonAlarmChangeSet();
                }
            };
            gr.Children.Add(tb7);

            //High

            TextBlock tb8 = new TextBlock();
            tb8.Foreground = new SolidColorBrush(Color.FromArgb(255, 254, 255, 255));
            tb8.Text = "高音";
            tb8.FontSize = 44;
            tb8.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            tb8.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            tb8.Margin = new Thickness(0, 570, 0, 0);
            tb8.ManipulationStarted += (s, ev) =>
            {
                if (!WPLaunchers.FullVersion)
                {
                    MessageBox.Show("Available in full version");
                }
                else
                {
                    Vars.AlarmNo = 8;
                    Sounds.PlayAlarm();
                    alarmplay.Start();
                    LayoutRoot.Children.Remove(grid_changealarm);
                    this.buttonAlarmChangeSet();
                }
            };
            gr.Children.Add(tb8);





            // The inner grid goes into the outer overlay, and the outer one is what OnBackKeyPress
            // and each choice remove from LayoutRoot.
            grid_changealarm.Children.Add(gr);
            LayoutRoot.Children.Add(grid_changealarm);



        }

        

        
    }

    
}
