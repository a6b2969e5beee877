/*
 * Shows, inside a given Grid, a scrollable list of apps downloaded as text from a web page, each
 * entry an image plus its name, where tapping the image opens the app's marketplace page.
 * DisplayAppsAir adds a "Loading.." placeholder and starts a one-second DispatcherTimer, then
 * DownloadApplist starts an asynchronous request. The request's completion handler parses the
 * response into the static arrays and sets DownloadStringComplete. The timer polls that flag and
 * builds the list once it is set, or removes the view and reports no connection after six ticks.
 * After one parse has completed, later calls reuse the stored records without downloading again.
 */
using System;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using Microsoft.Advertising.Mobile.UI;
using Microsoft.Phone.Tasks;
using System.Windows.Threading;

namespace WP7X
{
    public static class Applist
    {
        public static bool ApplistShowing = false;
        public static bool AboutPageNavigatedFresh = false;
        private static ScrollViewer sc;
        /// <summary>
        /// Parallel arrays indexed by record number from 1 to NoOfApps; slot 0 is never filled, so
        /// at most 99 records fit.
        /// </summary>
        private static string[] AppName = new string[100];
        private static string[] ProdId = new string[100];
        private static string[] ImageLink = new string[100];
        private static string[] Desc = new string[100];
        private static int NoOfApps;
        /// <summary>
        /// Counts timer ticks for the current wait; it is reset only when DownloadApplist returns
        /// true.
        /// </summary>
        private static int timeout = 0;
        /// <summary>
        /// Set only by the completion handler after a non-empty response has been parsed, and never
        /// cleared, so DownloadApplist skips every later request.
        /// </summary>
        public static bool DownloadStringComplete = false;

        public static void DisplayAppsAir(Grid layout, bool show)
        {
            if (show)
            {
                ApplistShowing = true;
                sc = new ScrollViewer();
                sc.Background = new SolidColorBrush(Colors.Black);
                sc.Padding = new Thickness(5, 10, 5, 10);
                sc.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;         

                TextBlock tb1 = new TextBlock();
                tb1.Foreground = new SolidColorBrush(Color.FromArgb(255, 254, 255, 255));
                tb1.Text = "Loading..";
                tb1.FontSize = 36;
                tb1.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                tb1.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                sc.Content = tb1;
                layout.Children.Add(sc);          

                DispatcherTimer dt = new DispatcherTimer();
                dt.Interval = TimeSpan.FromMilliseconds(1000);
                dt.Tick += new EventHandler((object s, EventArgs ev) =>
                    {
                        // With a 1000 ms interval the sixth tick (timeout 6) ends the wait, about
                        // six seconds after start; the timeout test runs before the flag test, so
                        // the timeout wins if both hold on the same tick.
                        timeout++;
                        if (timeout > 5)
                        {
                            dt.Stop();
                            layout.Children.Remove(sc);
                            MessageBox.Show("Cannot connect to the internet right now, check your connection or try again later..");
                        }
                        else if (DownloadStringComplete)
                        {
                            dt.Stop();
                            StackPanel stp = new StackPanel();
                            stp.Orientation = Orientation.Vertical;                            

                            // Starts at 1 to match the parser, which fills slots 1 to NoOfApps.
                            for (int n = 1; n <= NoOfApps; n++)
                            {
                                Image im1 = new Image();
                                im1.Source = new BitmapImage(new Uri("http://" + ImageLink[n], UriKind.Absolute));
                                im1.Width = 100;
                                im1.Height = 100;
                                im1.Stretch = System.Windows.Media.Stretch.None;
                                im1.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                                // The tag carries the product id to the tap handler below.
                                im1.Tag = ProdId[n];
                                im1.ManipulationCompleted += new EventHandler<System.Windows.Input.ManipulationCompletedEventArgs>((object s1, System.Windows.Input.ManipulationCompletedEventArgs ev1) =>
                                    {                                        
                                        if (ev1.TotalManipulation.Translation.Y == 0) //Ensure that this was a click and not a scroll
                                        {
                                            WPLaunchers.DisplayAppInMarketPlace(im1.Tag.ToString());
                                        }                                        
                                    });
                                stp.Children.Add(im1);
                                TextBlock tb2 = new TextBlock();
                                tb2.Foreground = new SolidColorBrush(Color.FromArgb(255, 254, 255, 255));
                                tb2.Text = AppName[n];
                                tb2.FontSize = 36;
                                tb2.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                                // The top margin of -100 pulls the name up beside the preceding
                                // 100-pixel-high image, and the left margin of 120 clears the
                                // image's width.
                                tb2.Margin = new System.Windows.Thickness(120, -100, 0, 0);
                                stp.Children.Add(tb2);
                            }
                            sc.Content = stp;                            
                        }
                    });
                // When records are already parsed, a 1 ms interval makes the first tick build the
                // list almost at once instead of after a full second.
                if (DownloadStringComplete) dt.Interval = TimeSpan.FromMilliseconds(1);
                // Returns false only when starting the request throws WebException synchronously;
                // failures reported later leave the flag false, so the timer's timeout handles
                // them.
                if (DownloadApplist())
                {
                    timeout = 0;
                    dt.Start();
                }
                else
                {
                    layout.Children.Remove(sc);
                    MessageBox.Show("Cannot connect to the internet right now, check your connection or try again later..");
                }
            }
            else
            {
                ApplistShowing = false;
                // Removes the viewer created by the latest show call.
                layout.Children.Remove(sc);
            }
        }

        private static bool DownloadApplist()
        {
            // A previously parsed list is reused, so no second request is made.
            if (DownloadStringComplete) return true;
            DownloadStringComplete = false;
            NoOfApps = 0;
            Random rnd = new Random();
            // The random number makes each request URL differ, so a response cached for an earlier
            // URL cannot be returned.
            Uri url = new Uri("http://www.applist.example/wp7applist/viewapps.aspx?Unused" + rnd.Next().ToString());
            WebClient client = new WebClient();
            client.DownloadStringCompleted += new DownloadStringCompletedEventHandler(client_DownloadStringCompleted);
            try
            {
                client.DownloadStringAsync(url);
            }
            catch (WebException)
            {
                return false;
            }
            return true;
        }
        private static void client_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            string Content = "";
            try
            {
                // e.Result throws when the download failed or was cancelled; the exception is
                // swallowed, Content stays empty, and the flag stays false so the waiting timer
                // times out.
                Content = e.Result;
            }
            catch (Exception)
            {
            }
            if (Content != "")
            {
                // Stopping before Length - 5 keeps Substring(n, 6) in range; the scan starts at 1,
                // so a tag at index 0 is not found.
                for (int n = 1; n < Content.Length - 5; n++) //BoundaryCheck
                {
                    if (Content.Substring(n, 6) == "<span>")
                    {
                        // Stops parsing once 99 records are stored, since index 0 is unused.
                        if (NoOfApps >= AppName.Length - 1) break;
                        NoOfApps++;
                        // The record's ";" leaves n on itself, so the loop's own n++ resumes
                        // scanning just past it, where the next record's tag may start.
                        n = n + 6;
                        // After the tag each record has four colon-terminated fields (name,
                        // product id, image link, description) and then a flag ending in ";". For
                        // example "<span>Foo:42:host/a.png:Text:Y;" stores Foo, 42, host/a.png and
                        // Text in slot NoOfApps. If a delimiter is missing, that field keeps its
                        // earlier value and n does not move.
                        int k2 = n;
                        for (; k2 < Content.Length; k2++)
                            if (Content.Substring(k2, 1) == ":")
                            {
                                AppName[NoOfApps] = Content.Substring(n, k2 - n);
                                n = k2 + 1; break;
                            }
                        k2 = n;
                        for (; k2 < Content.Length; k2++)
                            if (Content.Substring(k2, 1) == ":")
                            {
                                ProdId[NoOfApps] = Content.Substring(n, k2 - n);
                                n = k2 + 1; break;
                            }
                        k2 = n;
                        for (; k2 < Content.Length; k2++)
                            if (Content.Substring(k2, 1) == ":")
                            {
                                ImageLink[NoOfApps] = Content.Substring(n, k2 - n);
                                n = k2 + 1; break;
                            }
                        k2 = n;
                        for (; k2 < Content.Length; k2++)
                            if (Content.Substring(k2, 1) == ":")
                            {
                                Desc[NoOfApps] = Content.Substring(n, k2 - n);
                                n = k2 + 1; break;
                            }
                        k2 = n;
                        for (; k2 < Content.Length; k2++)
                            if (Content.Substring(k2, 1) == ";")
                            {
                                string r = Content.Substring(n, k2 - n);
                                // A flag of "N" drops the record, and the next record then
                                // overwrites the same slot.
                                if (r == "N") NoOfApps--;
                                n = k2; break;
                            }
                    }
                }
                // Set even when no record was found, so the timer shows an empty list instead of
                // reporting a timeout.
                DownloadStringComplete = true;
            }
        }
    }
}
