using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Advertising.Mobile.UI;
using Microsoft.Phone.Marketplace;
using Microsoft.Phone.Tasks;
using WP7X;
using Xunit;

/// <summary>The library's jobs, called as a page calls them, on the phone stand-in.</summary>
public class WP7XTests : PhoneTest
{
    /// <summary>
    /// This is the page each test hands to the library. xunit builds a new instance for every test,
    /// so each test starts with an empty Grid.
    /// </summary>
    readonly Grid page = new Grid();

    /// <summary>Shows the page on the phone. Each test calls it first: xunit gives the test method a
    /// thread context of its own, which the phone's application replaces.</summary>
    void Start() => new Application().RootVisual = page;

    static void Wait(double seconds) => Deployment.Current.Dispatcher.Wait(TimeSpan.FromSeconds(seconds));

    [Fact]
    public void WPLaunchers_DetectTheLicenceAndOpenEachPhonePage()
    {
        Start();
        // PhoneTest leaves the licence as a trial, so the first check finds no full version.
        // Clearing Trial and checking again finds one.
        WPLaunchers.DetectLicense();
        Assert.False(WPLaunchers.FullVersion);
        LicenseInformation.Trial = false;
        WPLaunchers.DetectLicense();
        Assert.True(WPLaunchers.FullVersion);

        WPLaunchers.DisplayAppInMarketPlace("a1");
        // An empty id opens this app's own details, and DisplayAppForPurchase does the same, as
        // the second and third expected lines show.
        WPLaunchers.DisplayAppInMarketPlace("");
        WPLaunchers.DisplayAppForPurchase();
        WPLaunchers.LaunchMarketPlaceHub(MarketplaceContentType.Music);
        WPLaunchers.MarketPlaceSearch("torch", MarketplaceContentType.Applications);
        WPLaunchers.RateAndReviewApp();
        // In the printed line, the second argument shows up as the body and the third as the
        // subject ("Hi" subject, "Hello" body).
        WPLaunchers.CreateEmail("a@b.example", "Hello", "Hi");
        Assert.Equal(new[]
        {
            "(the phone opens: Marketplace details of a1 (Applications))",
            "(the phone opens: Marketplace details of this app (Applications))",
            "(the phone opens: Marketplace details of this app (Applications))",
            "(the phone opens: Marketplace hub: Music)",
            "(the phone opens: Marketplace search for \"torch\" in Applications)",
            "(the phone opens: Marketplace review of this app)",
            "(the phone opens: E-mail to a@b.example, subject \"Hi\", body \"Hello\")",
        }, Output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
    }

    [Fact]
    public void Animate_EachAnimationEndsAtItsTargetValueAndCallsBack()
    {
        Start();
        var e = Enumerable.Range(0, 7).Select(_ => new Image()).ToArray();
        var done = 0;
        EventHandler completed = (s, a) => done++;
        // The timings in each call add up to 500 ms, for example 200 + 300 for the rotation and
        // 100 + 400 for the fade. So none of the seven completes at 499 ms and all of them
        // complete at 500 ms.
        Animate.ScaleObject(e[0], 2, 3, 500, new Point(0.5, 0.5), completed);
        Animate.RotateObject(e[1], 200, 300, 90, new Point(0, 0), completed);
        Animate.FadeObject(e[2], 100, 400, 1, 0.2, completed);
        Animate.SpinObjectYAxis(e[3], 0, 500, 0, 180, completed);
        Animate.SpinObjectXAxis(e[4], 0, 500, 0, 45, completed);
        Animate.SkewObject(e[5], 100, 10, 20, 400, completed);
        Animate.MoveObject(e[6], 100, new Point(0, 0), new Point(30, 40), 400, completed);
        Wait(0.499);
        Assert.Equal(0, done);
        Wait(0.001);
        Assert.Equal(7, done);
        // Scale, rotation, skew and move end on the element's CompositeTransform, while the spins
        // end on a PlaneProjection.
        var t = e.Select(x => x.RenderTransform as CompositeTransform).ToArray();
        Assert.Equal((2.0, 3.0), (t[0].ScaleX, t[0].ScaleY));
        Assert.Equal(90, t[1].Rotation);
        Assert.Equal(0.2, e[2].Opacity);
        Assert.Equal(180, ((PlaneProjection)e[3].Projection).RotationY);
        Assert.Equal(45, ((PlaneProjection)e[4].Projection).RotationX);
        Assert.Equal((10.0, 20.0), (t[5].SkewX, t[5].SkewY));
        Assert.Equal((30.0, 40.0), (t[6].TranslateX, t[6].TranslateY));
    }

    [Fact]
    public void Applist_ShowsEachListedAppFromTheServerAndATapOpensItsPage()
    {
        Start();
        // The server listens on a free port (port 0) and serves the entries of apps.txt. The proxy
        // sends the library's request there.
        var server = AppListServer.Start(0, Path.Combine(AppContext.BaseDirectory, "apps.txt"));
        WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", ((IPEndPoint)server.LocalEndpoint).Port);
        Applist.DisplayAppsAir(page, true);
        // Until the reply arrives, the page holds one ScrollViewer showing only "Loading..".
        Assert.Equal("Loading..", ((TextBlock)((ScrollViewer)page.Children.Single()).Content).Text);
        Wait(2);
        server.Stop();
        Assert.Equal(new[] { "Torch Pro", "Unit Converter", "Level Tool" }, Phone.Tree(page).OfType<TextBlock>().Select(t => t.Text));
        // An app's image is tapped by its picture URL, and the tap opens that app's store details.
        Phone.Do("tap http://images.applist.example/units.png");
        Assert.Contains("(the phone opens: Marketplace details of a1b2c3d4-0002 (Applications))", Output.ToString());
        // Passing false takes the list off the page.
        Applist.DisplayAppsAir(page, false);
        Assert.Empty(page.Children);
    }

    [Fact]
    public void Applist_WithoutTheServerSaysItCannotConnectAfterSixSeconds()
    {
        Start();
        // Binding port 0 gives a free port, and stopping the listener leaves nothing on it. The
        // proxy therefore points at a closed port and the request fails.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", ((IPEndPoint)free.LocalEndpoint).Port);
        free.Stop();
        Applist.DisplayAppsAir(page, true);
        // The loading view stays until six seconds have passed, and only then is the message
        // printed and the view removed.
        Wait(5.9);
        Assert.Single(page.Children);
        Wait(0.1);
        Assert.Contains("Cannot connect to the internet right now", Output.ToString());
        Assert.Empty(page.Children);
    }

    static void SetIds()
    {
        Ad_Controller.AppID = "app";
        Ad_Controller.AdUnit1 = "unit1";
        Ad_Controller.AdUnit2 = "unit2";
        Ad_Controller.AdUnit3 = "unit3";
        Ad_Controller.AdUnit4 = "unit4";
        Ad_Controller.AdUnit5 = "unit5";
    }

    [Fact]
    public void AdController_PlacesOneAdOfTheUnitTheWeightsDraw_RemoveTakesItAway()
    {
        Start();
        SetIds();
        // Each round gives all 100 of the weight to one unit, so the draw must pick it. With unit
        // 2, for example, the ad is "unit3". The ad is 480×80 with the given margin, and each
        // placement leaves one ad on the page.
        for (var unit = 0; unit < 5; unit++)
        {
            var w = new int[5];
            w[unit] = 100;
            Ad_Controller.PlaceAdControl(page, w[0], w[1], w[2], w[3], w[4], "unit1", new Thickness(0, 10, 0, 0));
            var ad = Assert.IsType<AdControl>(Assert.Single(page.Children));
            Assert.Equal(("unit" + (unit + 1), "app", 480.0, 80.0, new Thickness(0, 10, 0, 0), Visibility.Visible),
                (ad.AdUnitId, ad.ApplicationId, ad.Width, ad.Height, ad.Margin, ad.Visibility));
        }
        Ad_Controller.RemoveAdControl(page);
        Assert.Empty(page.Children);
    }

    [Fact]
    public void AdController_TestModeUsesTheTestIdsAndStaysHiddenUnlessVisibleMode()
    {
        Start();
        SetIds();
        // In test mode the ad uses the test ids and stays collapsed until visible_mode is also
        // set.
        Ad_Controller.test_mode = true;
        Ad_Controller.PlaceAdControl(page, 40, 30, 20, 5, 5, "unit1", new Thickness());
        Assert.Equal(("Image480_80", "test_client", Visibility.Collapsed), (Ad_Controller.adcontrol.AdUnitId, Ad_Controller.adcontrol.ApplicationId, Ad_Controller.adcontrol.Visibility));
        Ad_Controller.visible_mode = true;
        Ad_Controller.PlaceAdControl(page, 40, 30, 20, 5, 5, "unit1", new Thickness());
        Assert.Equal(Visibility.Visible, Assert.IsType<AdControl>(Assert.Single(page.Children)).Visibility);
    }

    [Fact]
    public void AdController_PlacesNothingWithoutIdsOrWhenTheWeightsMissAHundred()
    {
        Start();
        Ad_Controller.PlaceAdControl(page, 100, 0, 0, 0, 0, "unit1", new Thickness());
        SetIds();
        // These weights add up to 40 + 30 + 20 + 5 + 4 = 99, not 100, so nothing is placed.
        Ad_Controller.PlaceAdControl(page, 40, 30, 20, 5, 4, "unit1", new Thickness());
        Assert.Empty(page.Children);
    }

    [Fact]
    public void UIfuncs_DetectsTheDarkThemeAndALightBackground()
    {
        Start();
        Assert.Equal(UIfuncs.CurrentTheme.dark, UIfuncs.DetectTheme());
        Application.Current.Resources["PhoneBackgroundBrush"] = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
        Assert.Equal(UIfuncs.CurrentTheme.light, UIfuncs.DetectTheme());
    }
}
