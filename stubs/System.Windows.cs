// Stand-in for Windows Phone 7.1 (Silverlight): System.Windows, the application, its elements'
// base classes, the dispatcher's owner and the message box, with the members the project calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Windows.Threading;

namespace System.Windows
{
    public class Application
    {
        public static Application Current { get; private set; }
        public ResourceDictionary Resources { get; } = new ResourceDictionary();
        public List<object> ApplicationLifetimeObjects { get; } = new List<object>();
        public UIElement RootVisual { get; set; }
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public Application()
        {
            // The stub always fills in the dark theme's black background brush. On the phone this
            // resource follows the theme the user picked, so a light theme only shows up here when
            // a caller replaces the entry.
            Current = this;
            // The phone's dark theme.
            Resources["PhoneBackgroundBrush"] = new SolidColorBrush(Colors.Black);
            SynchronizationContext.SetSynchronizationContext(Deployment.Current.Dispatcher);
        }

        /// <summary>Builds the component's element tree from its .xaml, embedded in its assembly.</summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            var path = resourceLocator.OriginalString;
            Xaml.Load(component, path.Substring(path.IndexOf("component/") + 10));
        }

        internal void OnUnhandledException(ApplicationUnhandledExceptionEventArgs e) => UnhandledException?.Invoke(this, e);
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception e) { ExceptionObject = e; }
        public Exception ExceptionObject { get; }
        public bool Handled { get; set; }
    }

    public class ResourceDictionary : Dictionary<object, object> { }

    public class Deployment
    {
        public static Deployment Current = new Deployment();
        public Dispatcher Dispatcher = new Dispatcher();
    }

    public enum MessageBoxButton { OK, OKCancel }
    public enum MessageBoxResult { None, OK, Cancel }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText) => Show(messageBoxText, "", MessageBoxButton.OK);

        /// <summary>Shows the dialog; OK/Cancel waits for the user's "ok" or "cancel" (Back cancels).</summary>
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            // The phone shows a modal dialog, but the stub prints the caption and text to the
            // console instead. An OK box returns OK at once without reading input, and an OKCancel
            // box that runs out of input lines returns Cancel.
            Console.WriteLine("[" + caption + "] " + messageBoxText + (button == MessageBoxButton.OKCancel ? "  (ok / cancel)" : ""));
            if (button == MessageBoxButton.OK)
                return MessageBoxResult.OK;
            string line;
            while ((line = Console.ReadLine()?.Trim()) != null)
            {
                if (line == "ok")
                    return MessageBoxResult.OK;
                if (line == "cancel" || line == "back")
                    return MessageBoxResult.Cancel;
            }
            return MessageBoxResult.Cancel;
        }
    }

    public record struct Point(double X, double Y);
    public record struct Thickness(double Left, double Top, double Right, double Bottom);
    public enum Visibility { Visible, Collapsed }
    public enum HorizontalAlignment { Left, Center, Right, Stretch }
    public enum VerticalAlignment { Top, Center, Bottom, Stretch }
    public enum TextAlignment { Center, Left, Right }
    public enum TextWrapping { NoWrap, Wrap }

    public class RoutedEventArgs : EventArgs { }
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class PropertyPath
    {
        public PropertyPath(string path) { Path = path; }
        public string Path { get; }
    }

    public class UIElement
    {
        public Visibility Visibility { get; set; }
        public double Opacity { get; set; } = 1;
        public Transform RenderTransform { get; set; }
        public Point RenderTransformOrigin { get; set; }
        public Projection Projection { get; set; }
        public event EventHandler<ManipulationStartedEventArgs> ManipulationStarted;
        public event EventHandler<ManipulationCompletedEventArgs> ManipulationCompleted;
        public event MouseButtonEventHandler MouseLeftButtonDown;

        /// <summary>The elements inside this one.</summary>
        internal virtual IEnumerable<UIElement> Parts() => Enumerable.Empty<UIElement>();
        /// <summary>What the screen shows of this element, if it shows text or a picture.</summary>
        internal virtual string ScreenText => null;

        /// <summary>A finger touches the element.</summary>
        internal void Press()
        {
            ManipulationStarted?.Invoke(this, new ManipulationStartedEventArgs());
            MouseLeftButtonDown?.Invoke(this, new MouseButtonEventArgs());
        }

        /// <summary>The finger lifts without moving.</summary>
        internal virtual void Release() => ManipulationCompleted?.Invoke(this, new ManipulationCompletedEventArgs());
    }

    public class FrameworkElement : UIElement
    {
        public string Name { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public Thickness Margin { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
        public object Tag { get; set; }

        public object FindName(string name) => Phone.Tree(this).OfType<FrameworkElement>().FirstOrDefault(e => e.Name == name);
    }
}

namespace System.Windows.Ink
{
    /// <summary>The namespace is named by the library's usings; nothing in it is called.</summary>
    public class Stroke { }
}
