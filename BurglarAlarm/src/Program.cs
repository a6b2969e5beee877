using System;
using Microsoft.Phone.Shell;

namespace Burglar_Alarm
{
    /// <summary>
    /// The phone's part in starting the app: it makes the App, raises Launching, shows the first
    /// page, runs until the user leaves the app, then raises Closing (Back on the first page) or
    /// Deactivated (input ends: the Start key).
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var app = new App();
            PhoneApplicationService.Current.Launch();
            app.RootFrame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
            Phone.Run();
            PhoneApplicationService.Current.Leave();
        }
    }
}
