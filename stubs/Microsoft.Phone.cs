// Stand-in for Windows Phone 7.1: Microsoft.Phone (the frame and its pages, the application
// service and its lifecycle, the marketplace and e-mail launchers, the licence) and
// System.Windows.Navigation, with the members the project calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.IsolatedStorage;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs { }

    public class NavigationFailedEventArgs : EventArgs
    {
        public Exception Exception { get; internal set; }
        public bool Handled { get; set; }
    }

    public class NavigationService
    {
        readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;
        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame) { this.frame = frame; }
        public bool Navigate(Uri source) => frame.Navigate(source);
    }
}

namespace Microsoft.Phone.Controls
{
    public class ObscuredEventArgs : EventArgs { }

    public class PhoneApplicationPage : ContentControl
    {
        public NavigationService NavigationService { get; internal set; }
        protected internal virtual void OnNavigatedTo(NavigationEventArgs e) { }
        protected internal virtual void OnBackKeyPress(CancelEventArgs e) { }
    }

    public class PhoneApplicationFrame : ContentControl
    {
        readonly Stack<PhoneApplicationPage> backStack = new Stack<PhoneApplicationPage>();
        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;
        public event EventHandler<ObscuredEventArgs> Obscured;
        public event EventHandler Unobscured;

        /// <summary>Makes the page class that the .xaml's x:Class names and shows it; the page
        /// shown before it waits on the back stack.</summary>
        public bool Navigate(Uri source)
        {
            PhoneApplicationPage page;
            try
            {
                var app = Application.Current.GetType().Assembly;
                var pageClass = (string)Xaml.Read(app, source.OriginalString.TrimStart('/')).Attribute(Xaml.X + "Class");
                page = (PhoneApplicationPage)Activator.CreateInstance(app.GetType(pageClass, true));
            }
            catch (Exception ex)
            {
                var failed = new NavigationFailedEventArgs { Exception = ex is TargetInvocationException ? ex.InnerException : ex };
                NavigationFailed?.Invoke(this, failed);
                if (!failed.Handled)
                    throw;
                return false;
            }
            if (Content is PhoneApplicationPage current)
                backStack.Push(current);
            Show(page);
            return true;
        }

        void Show(PhoneApplicationPage page)
        {
            Content = page;
            page.NavigationService = new NavigationService(this);
            var e = new NavigationEventArgs();
            Navigated?.Invoke(this, e);
            page.OnNavigatedTo(e);
        }

        /// <summary>The Back key: the page may cancel it; else the page before comes back, and on
        /// the first page the app is left.</summary>
        internal void BackKey()
        {
            var e = new CancelEventArgs();
            ((PhoneApplicationPage)Content).OnBackKeyPress(e);
            if (e.Cancel)
                return;
            if (backStack.Count == 0)
                global::Phone.Closed = true;
            else
                Show(backStack.Pop());
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode { Enabled, Disabled }
    public class LaunchingEventArgs : EventArgs { }
    public class ActivatedEventArgs : EventArgs { }
    public class DeactivatedEventArgs : EventArgs { }
    public class ClosingEventArgs : EventArgs { }

    public class PhoneApplicationService
    {
        public static PhoneApplicationService Current { get; private set; }
        public PhoneApplicationService() { Current = this; }
        public IdleDetectionMode UserIdleDetectionMode { get; set; }
        public IdleDetectionMode ApplicationIdleDetectionMode { get; set; }
        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
        public event EventHandler<ClosingEventArgs> Closing;

        /// <summary>The phone starts the app.</summary>
        public void Launch() => Launching?.Invoke(this, new LaunchingEventArgs());

        /// <summary>The user leaves the app: Back on its first page closes it, anything else (the
        /// Start key, another phone page) deactivates it; its settings are saved.</summary>
        public void Leave()
        {
            if (global::Phone.Closed)
                Closing?.Invoke(this, new ClosingEventArgs());
            else
                Deactivated?.Invoke(this, new DeactivatedEventArgs());
            IsolatedStorageSettings.ApplicationSettings.Save();
        }

        /// <summary>Another phone page covers the app until the user returns.</summary>
        internal void LeaveAndReturn()
        {
            Leave();
            Activated?.Invoke(this, new ActivatedEventArgs());
        }
    }
}

namespace Microsoft.Phone.Tasks
{
    public enum MarketplaceContentType { Applications, Music }

    public class MarketplaceDetailTask
    {
        public string ContentIdentifier { get; set; }
        public MarketplaceContentType ContentType { get; set; }
        public void Show() => global::Phone.Open("Marketplace details of " + (ContentIdentifier ?? "this app") + " (" + ContentType + ")");
    }

    public class MarketplaceHubTask
    {
        public MarketplaceContentType ContentType { get; set; }
        public void Show() => global::Phone.Open("Marketplace hub: " + ContentType);
    }

    public class MarketplaceSearchTask
    {
        public MarketplaceContentType ContentType { get; set; }
        public string SearchTerms { get; set; }
        public void Show() => global::Phone.Open("Marketplace search for \"" + SearchTerms + "\" in " + ContentType);
    }

    public class MarketplaceReviewTask
    {
        public void Show() => global::Phone.Open("Marketplace review of this app");
    }

    public class EmailComposeTask
    {
        public string To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public void Show() => global::Phone.Open("E-mail to " + To + ", subject \"" + Subject + "\", body \"" + Body + "\"");
    }
}

namespace Microsoft.Phone.Marketplace
{
    public class LicenseInformation
    {
        /// <summary>This app was not bought: the stand-in answers trial. Only a test sets it.</summary>
        internal static bool Trial = true;
        public bool IsTrial() => Trial;
    }
}
