// Stand-in for Windows Phone 7.1 (Silverlight): the controls, panels and touch input that the
// project's views and code use, with the members they call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace System.Windows.Controls
{
    public class UIElementCollection : List<UIElement> { }
    public enum Orientation { Vertical, Horizontal }
    public enum ScrollBarVisibility { Disabled, Auto, Hidden, Visible }

    public class Panel : FrameworkElement
    {
        public UIElementCollection Children { get; } = new UIElementCollection();
        public Brush Background { get; set; }
        internal override IEnumerable<UIElement> Parts() => Children;
    }

    public class Grid : Panel { }

    public class StackPanel : Panel
    {
        public Orientation Orientation { get; set; }
    }

    public class Control : FrameworkElement
    {
        public Brush Foreground { get; set; }
        public Brush Background { get; set; }
        public Thickness Padding { get; set; }
        protected object DefaultStyleKey { get; set; }
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }
        internal override IEnumerable<UIElement> Parts() => Content is UIElement e ? new[] { e } : Enumerable.Empty<UIElement>();
        internal override string ScreenText => Content as string;
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        internal override void Release()
        {
            base.Release();
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class ScrollViewer : ContentControl
    {
        public ScrollBarVisibility VerticalScrollBarVisibility { get; set; }
    }

    public class TextBlock : FrameworkElement
    {
        /// <summary>
        /// Null until set in this stub, unlike Silverlight, where a TextBlock's Text starts as an
        /// empty string.
        /// </summary>
        public string Text { get; set; }
        public Brush Foreground { get; set; }
        public double FontSize { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public TextWrapping TextWrapping { get; set; }
        internal override string ScreenText => Text;
    }

    public class TextBox : Control
    {
        public string Text { get; set; } = "";
        internal override string ScreenText => "[" + Text + "]";
    }

    public class Slider : Control
    {
        /// <summary>
        /// Any value is kept in this stub, unlike Silverlight's Slider, which keeps Value between
        /// its Minimum and Maximum.
        /// </summary>
        public double Value { get; set; }
        internal override string ScreenText => Value.ToString(CultureInfo.InvariantCulture);
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
        public Stretch Stretch { get; set; }
        internal override string ScreenText => (Source as BitmapImage)?.UriSource.OriginalString;
    }
}

namespace System.Windows.Input
{
    public class ManipulationStartedEventArgs : RoutedEventArgs { }

    public class ManipulationCompletedEventArgs : RoutedEventArgs
    {
        public ManipulationDelta TotalManipulation { get; } = new ManipulationDelta();
    }

    public class ManipulationDelta
    {
        public Point Translation { get; set; }
    }

    public class MouseButtonEventArgs : RoutedEventArgs { }
    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);
}
