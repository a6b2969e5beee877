using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace WP7X
{
    // This is a static class which stores GPS co-ordinates
    public static class GeoLocations
    {
        /// <summary>
        /// All setters are private and nothing in this class assigns them, so the values stay at
        /// false and 0 unless code inside the class sets them.
        /// </summary>
        private static bool _FoundLocation = false;
        private static double _altitude;
        private static double _latitude;
        /// <summary>
        /// Longitude is spelled with this spelling in the public API, so it must stay as is for
        /// callers.
        /// </summary>
        private static double _longtitude;

        // Checks to see if we actually managed to find the location
        public static bool FoundLocation
        {
            get{ return _FoundLocation;}
            private set { _FoundLocation = value; }
        }
        // Retrieves the Altitude from sea level
        public static double altitude
        {
            get { return _altitude; }
            private set { _altitude = value; }
        }
        // Retrieves the latitude of the location
        public static double latitude
        {
            get { return _latitude; }
            private set { _latitude = value; }
        }
        // Retrieves the longtitude of the location
        public static double longtitude
        {
            get { return _longtitude; }
            private set { _longtitude = value; }
        }
    }
}
