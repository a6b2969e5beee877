// The WP7X example: a page's grid on the phone stand-in, using the library as a page would. It
// reports the theme, fades in a title, places a test ad and shows the "more apps" list; then the
// phone runs on standard input (wait 2, tap an app's picture, back to leave).
using System;
using System.Windows;
using System.Windows.Controls;
using WP7X;

var app = new Application();
var page = new Grid();
app.RootVisual = page;
Console.WriteLine("Theme: " + UIfuncs.DetectTheme());

var title = new TextBlock { Text = "WP7X" };
page.Children.Add(title);
Animate.FadeObject(title, 0, 500, 0, 1, (s, e) => Console.WriteLine("Title faded in, opacity " + title.Opacity));

Ad_Controller.AppID = "example";
Ad_Controller.AdUnit1 = "unit1";
Ad_Controller.AdUnit2 = "unit2";
Ad_Controller.AdUnit3 = "unit3";
Ad_Controller.AdUnit4 = "unit4";
Ad_Controller.AdUnit5 = "unit5";
Ad_Controller.test_mode = true;
Ad_Controller.visible_mode = true;
Ad_Controller.PlaceAdControl(page, 40, 30, 20, 5, 5, "unit1", new Thickness(0, 720, 0, 0));

Applist.DisplayAppsAir(page, true);
Phone.Run();
