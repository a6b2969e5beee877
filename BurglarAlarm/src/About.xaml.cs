/*
 * Builds the About page: its version label reads as full or trial according to
 * WP7X.WPLaunchers.FullVersion, and its buttons hand off to WP7X.WPLaunchers to compose a feedback
 * email, open the rating page or search the store for more apps.
 */
using Microsoft.Phone.Tasks;
using System.Windows;
using Microsoft.Phone.Controls;

namespace Burglar_Alarm
{
    public partial class About : PhoneApplicationPage
    {
        public About()
        {
            InitializeComponent();
            // The label is set only once, in the constructor, so a change in FullVersion appears
            // only when the page is built again.
            if (WP7X.WPLaunchers.FullVersion == true)
            {
                textBlockVersion.Text = "完全版本: 1.6";
            }
            else
            {
                textBlockVersion.Text = "Trial Version 1.6";
            }
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
        }

        private void buttonEmail_Click(object sender, RoutedEventArgs e)
        {
            WP7X.WPLaunchers.CreateEmail("support@evvitec.example", "", "Burglar Alarm feedback");
        }

        private void buttonRate_Click(object sender, RoutedEventArgs e)
        {
            WP7X.WPLaunchers.RateAndReviewApp();
        }

        private void buttonMoreApps_Click(object sender, RoutedEventArgs e)
        {
            WP7X.WPLaunchers.MarketPlaceSearch("brarivio software", MarketplaceContentType.Applications);
        }
    }
}
