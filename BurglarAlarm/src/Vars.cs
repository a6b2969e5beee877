/*
 * Holds the app's shared static state and user settings, with defaults in the field initializers.
 * LoadSettings copies a value from IsolatedStorageSettings only when its key exists, so on a first
 * run the defaults stay in force. SaveSettings writes back the lock-screen flag, message, alarm
 * number, sensor value and countdown. The trial counter is loaded with the rest but left out of
 * SaveSettings; savetrialtrry increments and stores it instead.
 */
using System.IO.IsolatedStorage;
using System.Windows.Threading;
using Microsoft.Devices.Sensors;
using System;

namespace Burglar_Alarm
{
    public class Vars
    {
        public static int ArmCountdown = 10;
        public static int AlarmNo = 1;
        public static DispatcherTimer dt_alarmcountdown = new DispatcherTimer();
        public static Accelerometer acc = new Accelerometer();
        public static string PhoneMovedMessage = "您未被授权使用本手机";
        public static bool RunUnderLockScreen = false;
        public static bool IsPhoneArmed = false;
        public static double SensorMark = 0.15;
        public static bool IntruderMessage = true;
        /// <summary>
        /// Per-application key/value store shared by LoadSettings, SaveSettings and savetrialtrry.
        /// </summary>
        public static IsolatedStorageSettings AppStorage = IsolatedStorageSettings.ApplicationSettings;
        public static int trialtries = 0;

        public static void LoadSettings()
        {
            if (AppStorage.Contains("LockScreen"))
            {
                // These casts unbox, so a stored value of another type would throw
                // InvalidCastException.
                RunUnderLockScreen = (bool)AppStorage["LockScreen"];
            }
            if (AppStorage.Contains("Message"))
            {
                // Unlike the casts, `as string` yields null instead of throwing if the stored
                // value is not a string.
                PhoneMovedMessage = AppStorage["Message"] as string;
            }
            if (AppStorage.Contains("AlarmNo"))
            {
                AlarmNo = (int)AppStorage["AlarmNo"];
            }
            if (AppStorage.Contains("SensorMark"))
            {
                SensorMark = (double)AppStorage["SensorMark"];
            }
            if (AppStorage.Contains("Countdown"))
            {
                ArmCountdown = (int)AppStorage["Countdown"];
            }
            if (AppStorage.Contains("TrialTries"))
            {
                Vars.trialtries = (int)AppStorage["TrialTries"];
            }
        }

        public static void SaveSettings()
        {
            // Add throws when the key already exists, so each key is written through the indexer
            // when present and added otherwise.
            if (AppStorage.Contains("LockScreen"))
            {
                AppStorage["LockScreen"] = RunUnderLockScreen;
            }
            else
            {
                AppStorage.Add("LockScreen", RunUnderLockScreen);
            }
            if (AppStorage.Contains("Message"))
            {
                AppStorage["Message"] = PhoneMovedMessage;
            }
            else
            {
                AppStorage.Add("Message", PhoneMovedMessage);
            }
            if (AppStorage.Contains("AlarmNo"))
            {
                AppStorage["AlarmNo"] = AlarmNo;
            }
            else
            {
                AppStorage.Add("AlarmNo", AlarmNo);
            }
            if (AppStorage.Contains("SensorMark"))
            {
                AppStorage["SensorMark"] = SensorMark;
            }
            else
            {
                AppStorage.Add("SensorMark", SensorMark);
            }
            if (AppStorage.Contains("Countdown"))
            {
                AppStorage["Countdown"] = ArmCountdown;
            }
            else
            {
                AppStorage.Add("Countdown", ArmCountdown);
            }
        }

        public static void savetrialtrry()
        {
            // Incremented before storing, e.g. a count of 2 becomes 3 and 3 is stored; nothing
            // here calls Save on the store.
            trialtries++;
            if (AppStorage.Contains("TrialTries"))
            {
                AppStorage["TrialTries"] = trialtries;
            }
            else
            {
                AppStorage.Add("TrialTries", trialtries);
            }
        }
    }
}
