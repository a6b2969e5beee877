// Stand-in for Windows Phone 7.1: Microsoft.Devices (the vibration motor) and its Sensors (the
// accelerometer), and Microsoft.Advertising (the ad control, which shows no ads here).
using System;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Xna.Framework;

namespace Microsoft.Devices
{
    public class VibrateController
    {
        public static VibrateController Default { get; } = new VibrateController();
        public void Start(TimeSpan duration) => Console.WriteLine("(the phone vibrates for " + duration.TotalSeconds + " s)");
        public void Stop() => Console.WriteLine("(the phone stops vibrating)");
    }
}

namespace Microsoft.Devices.Sensors
{
    public class AccelerometerReading
    {
        public Vector3 Acceleration { get; internal set; }
    }

    public class SensorReadingEventArgs<T> : EventArgs
    {
        public T SensorReading { get; internal set; }
    }

    public class AccelerometerFailedException : Exception { }

    /// <summary>While started, reports the phone's acceleration (in g) every 20 ms.</summary>
    public class Accelerometer
    {
        internal static TimeSpan Period = TimeSpan.FromMilliseconds(20);
        readonly DispatcherTimer readings = new DispatcherTimer { Interval = Period };
        public event EventHandler<SensorReadingEventArgs<AccelerometerReading>> CurrentValueChanged;

        public Accelerometer()
        {
            // Readings come on the UI thread through a timer in this stub, unlike Windows Phone,
            // which raises CurrentValueChanged on a background thread.
            readings.Tick += (s, e) => CurrentValueChanged?.Invoke(this, new SensorReadingEventArgs<AccelerometerReading>
            {
                SensorReading = new AccelerometerReading { Acceleration = global::Phone.Acceleration }
            });
        }

        public void Start() => readings.Start();
        public void Stop() => readings.Stop();
    }
}

namespace Microsoft.Advertising
{
    public class AdErrorEventArgs : EventArgs
    {
        public Exception Error { get; }
    }
}

namespace Microsoft.Advertising.Mobile.UI
{
    public class AdControl : System.Windows.Controls.Control
    {
        public string AdUnitId { get; set; }
        public string ApplicationId { get; set; }
        public bool IsAutoRefreshEnabled { get; set; }
        public event EventHandler<AdErrorEventArgs> ErrorOccurred;
        internal override string ScreenText => "ad " + ApplicationId + "/" + AdUnitId;
    }
}
