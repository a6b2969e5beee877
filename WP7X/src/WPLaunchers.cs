using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Marketplace;
using Microsoft.Phone.Tasks;


namespace WP7X
{
    // This static class holds some helper functions
    // regarding marketplace stuff

    public static class WPLaunchers
    {
        /// <summary>
        /// The default is the full version until DetectLicense runs, so calls made before it treat
        /// a trial as full.
        /// </summary>
        public static bool FullVersion = true;

        // Determines if we're the full or trial version
        // Sets our property above
        public static void DetectLicense()
        {
            LicenseInformation li = new LicenseInformation();

            // IsTrial is queried anew on each call, so calling again after a purchase updates the
            // flag.
            if (li.IsTrial())
                FullVersion = false;
            else
                FullVersion = true;
        }

        // This function launches the marketplace for product id
        // You are free to modify this, read on
        // Useful if you want to disable the ability to impulse buy!
        // Docs http://msdn.microsoft.com/en-us/library/ee703895(v=VS.92).aspx
        public static void DisplayAppInMarketPlace(string productID)
        {
            MarketplaceDetailTask marketplaceDetailTask = new MarketplaceDetailTask();
            // An empty productID leaves ContentIdentifier unset, so the store opens the current
            // app's own page. A null value is not equal to the empty string and is assigned as it
            // is.
            if (productID != "")
            {
                marketplaceDetailTask.ContentIdentifier = productID;
            }

            marketplaceDetailTask.ContentType = MarketplaceContentType.Applications;
            marketplaceDetailTask.Show();

        }

        // This function launches the marketplace for this apps id
        // You are free to modify this, read on
        // Useful if you want to disable the ability to impulse buy!
        // Docs http://msdn.microsoft.com/en-us/library/ee703895(v=VS.92).aspx
        public static void DisplayAppForPurchase()
        {
            // With no ContentIdentifier the task shows this app's page, where a trial user can buy
            // it.
            MarketplaceDetailTask task = new MarketplaceDetailTask();
            task.Show();
        }

        // This function launches the marketplace to the app/game hub
        public static void LaunchMarketPlaceHub(MarketplaceContentType mt)
        {
            MarketplaceHubTask task = new MarketplaceHubTask
            {
                ContentType = mt
            };
            task.Show();
        }

        // Performs a marketplace search based on ContentType
        public static void MarketPlaceSearch(string searchstring, MarketplaceContentType mt)
        {
            MarketplaceSearchTask task = new MarketplaceSearchTask
            {
                ContentType = mt,
                SearchTerms = searchstring
            };
            task.Show();
        }

        // This function launches the marketplace for our app id
        // Lets us rate our app, or leave a review :)
        public static void RateAndReviewApp()
        {
            MarketplaceReviewTask task = new MarketplaceReviewTask();
            task.Show();
        }

        // Launcher for sending emails
        public static void CreateEmail(string to, string body, string subject)
        {
            // Each field is only prefilled, and the user still edits and sends the message in the
            // mail app.
            EmailComposeTask email = new EmailComposeTask
            {
                To = to,
                Body = body,
                Subject = subject
            };
            email.Show();
        }
    }
}
