using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using Microsoft.Advertising.Mobile.UI;

namespace WP7X
{
    // Static class that controls displaying ads in the submitted grid
    public static class Ad_Controller
    {
        // *AdUnit1 - 5 are the ID for the Ad Units for weighted display control
        // *AppID is your Application ID
        // *test_mode runs in the 1 ad unit in test mode
        // *visible_mode allows you to see the control in test mode


        // *PlaceAdControl is where you'll submit the grid, weights for the ads, a default ad unit which will
        // be used in case none of the ads get served, and finally a margin for the container

        // Property Settings
        public static AdControl adcontrol;

        private static bool _test_mode = false;
        private static bool _visible_mode = false;

        private static string _AppID;
        private static string _AdUnit1;
        private static string _AdUnit2;
        private static string _AdUnit3;
        private static string _AdUnit4;
        private static string _AdUnit5;

        public static string AppID
        {
            get { return _AppID; }
            set { _AppID = value; }
        }
        public static string AdUnit1
        {
            get { return _AdUnit1; }
            set { _AdUnit1 = value; }
        }
        public static string AdUnit2
        {
            get { return _AdUnit2; }
            set { _AdUnit2 = value; }
        }
        public static string AdUnit3
        {
            get { return _AdUnit3; }
            set { _AdUnit3 = value; }
        }
        public static string AdUnit4
        {
            get { return _AdUnit4; }
            set { _AdUnit4 = value; }
        }
        public static string AdUnit5
        {
            get { return _AdUnit5; }
            set { _AdUnit5 = value; }
        }
        public static bool test_mode
        {
            get { return _test_mode; }
            set { _test_mode = value; }
        }
        public static bool visible_mode
        {
            get { return _visible_mode; }
            set { _visible_mode = value; }
        }


        public static void PlaceAdControl(Grid grid, int AdUnit1Weight, int AdUnit2Weight, int Adunit3Weight,
            int Adunit4Weight, int AdUnit5Weight, string defaultAdUnit, Thickness margin)
        {
            // Configuration is checked before any layout work. With a debugger attached it breaks
            // and then carries on, and without one it silently places no ad.
            if (AdUnit1 == null || AdUnit2 == null || AdUnit3 == null || AdUnit4 == null || AdUnit5 == null || AppID == null)
            {
                if (System.Diagnostics.Debugger.IsAttached)
                    System.Diagnostics.Debugger.Break();
                else return;
            }

            // The weights are treated as percentages, and a sum other than 100 would leave some
            // draws falling to the wrong unit.
            if (AdUnit1Weight + AdUnit2Weight + Adunit3Weight + Adunit4Weight + AdUnit5Weight != 100)
            {
                if (System.Diagnostics.Debugger.IsAttached)
                    System.Diagnostics.Debugger.Break();
                else return;
            }

            // A new Random is created on every call, so two calls made within the same clock tick
            // can draw the same unit.
            Random rnd = new Random();

            // Remove the contents in the grid if present

            grid.Children.Remove(adcontrol);

            adcontrol = new AdControl();

            // Assign an event handler for error handling
            adcontrol.ErrorOccurred += adcontrol_ErrorOccurred;

            // r falls in the range 1 to 100 inclusive. With weights 40,30,20,5,5, r=40 picks unit
            // 1, r=70 picks unit 2, r=90 picks unit 3, r=95 picks unit 4, and r=96 or higher picks
            // unit 5.
            int r = rnd.Next(1, 101);

            // The default is kept only if no range matches. Because the last test covers
            // everything above the first four sums, that happens only when weights are negative.
            string chosenAdunit = defaultAdUnit;

            if (r <= AdUnit1Weight)
                chosenAdunit = AdUnit1;

            if (r > AdUnit1Weight && r < AdUnit1Weight + AdUnit2Weight + 1)
                chosenAdunit = AdUnit2;

            if (r > AdUnit1Weight + AdUnit2Weight && r < AdUnit1Weight + AdUnit2Weight + Adunit3Weight + 1)
                chosenAdunit = AdUnit3;

            if (r > AdUnit1Weight + AdUnit2Weight + Adunit3Weight && r < AdUnit1Weight + AdUnit2Weight + Adunit3Weight + Adunit4Weight + 1)
                chosenAdunit = AdUnit4;

            if (r > AdUnit1Weight + AdUnit2Weight + Adunit3Weight + Adunit4Weight)
                chosenAdunit = AdUnit5;

            // Test mode ignores the chosen unit and the AppID and uses the SDK's test identifiers.
            if (test_mode)
            {
                adcontrol.AdUnitId = "Image480_80";
                adcontrol.ApplicationId = "test_client";
            }
            else
            {
                adcontrol.AdUnitId = chosenAdunit;
                adcontrol.ApplicationId = AppID;
            }
            // These dimensions match the test unit name, which is 480 by 80.
            adcontrol.Width = 480;
            adcontrol.Height = 80;
            adcontrol.IsAutoRefreshEnabled = true; // *much* easier than doing it manually!

            adcontrol.HorizontalAlignment = HorizontalAlignment.Left;
            adcontrol.VerticalAlignment = VerticalAlignment.Top;
            adcontrol.Margin = margin;

            // In test mode the ad stays hidden unless visible_mode is also set, while it still
            // loads and refreshes.
            if (!visible_mode && test_mode)
                adcontrol.Visibility = Visibility.Collapsed;

            grid.Children.Add(adcontrol);
        }

        // Internal function used to error-check
        private static void adcontrol_ErrorOccurred(object sender, Microsoft.Advertising.AdErrorEventArgs e)
        {
            if(System.Diagnostics.Debugger.IsAttached)
            {
                // The error is shown only while debugging, so outside a debugger ad errors pass
                // silently.
                MessageBox.Show(e.Error.Message);
                System.Diagnostics.Debugger.Break();
            }
        }

        // Removes the adcontrol from the grid
        public static void RemoveAdControl(Grid grid)
        {
            // This relies on the static field, so it only removes the control most recently placed
            // by PlaceAdControl.
            grid.Children.Remove(adcontrol);
        }
    }
}
