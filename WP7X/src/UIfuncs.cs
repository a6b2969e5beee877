/*
 * Reports whether the phone's dark or light theme is active by comparing the application's
 * PhoneBackgroundBrush color with opaque white.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace WP7X
{
    public static class UIfuncs
    {
        private static Color lightThemeBackground = Color.FromArgb(255, 255, 255, 255);
        private static Color darkThemeBackground = Color.FromArgb(255, 0, 0, 0);
        public enum CurrentTheme
        {
            dark,
            light
        }
        public static CurrentTheme DetectTheme()
        {
            SolidColorBrush r = Application.Current.Resources["PhoneBackgroundBrush"] as SolidColorBrush;
            // Only an exact match with opaque white (255,255,255,255) yields light; any other
            // color, not just the opaque black of darkThemeBackground, yields dark.
            if (r.Color == lightThemeBackground)
                return CurrentTheme.light;
            else
                return CurrentTheme.dark;


        }
    }
}
