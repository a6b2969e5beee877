// Stand-in for Windows Phone 7.1 (Silverlight): colours, brushes, transforms, images and the
// storyboards that animate them, with the members the project calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;

namespace System.Windows.Media
{
    public record struct Color(byte A, byte R, byte G, byte B)
    {
        public static Color FromArgb(byte a, byte r, byte g, byte b) => new Color(a, r, g, b);
    }

    public static class Colors
    {
        public static Color Black => Color.FromArgb(255, 0, 0, 0);
        public static Color Blue => Color.FromArgb(255, 0, 0, 255);
    }

    public class Brush { }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color) { Color = color; }
        public Color Color { get; set; }
    }

    public enum Stretch { Fill, None }
    public class ImageSource { }
    public class Transform { }

    public class CompositeTransform : Transform
    {
        public double ScaleX { get; set; } = 1;
        public double ScaleY { get; set; } = 1;
        public double Rotation { get; set; }
        public double SkewX { get; set; }
        public double SkewY { get; set; }
        public double TranslateX { get; set; }
        public double TranslateY { get; set; }
    }

    public class Projection { }

    public class PlaneProjection : Projection
    {
        public double RotationX { get; set; }
        public double RotationY { get; set; }
    }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage : ImageSource
    {
        public BitmapImage(Uri uriSource) { UriSource = uriSource; }
        public Uri UriSource { get; set; }
    }
}

namespace System.Windows.Media.Animation
{
    public class DoubleAnimation
    {
        public TimeSpan Duration { get; set; }
        public TimeSpan? BeginTime { get; set; }
        public double? From { get; set; }
        public double? To { get; set; }
        internal object Target;
        internal PropertyPath Path;

        /// <summary>Sets the target property named by a path such as "(UIElement.RenderTransform).(CompositeTransform.ScaleX)".</summary>
        internal void Set(double value)
        {
            // Only paths made of parenthesised Type.Property steps are read here, unlike
            // Silverlight, which also takes a plain property name such as "Opacity".
            var steps = Path.Path.Split(").(").Select(s => s.Trim('(', ')').Split('.')[1]).ToArray();
            var owner = steps.SkipLast(1).Aggregate(Target, (o, name) => o.GetType().GetProperty(name).GetValue(o));
            owner.GetType().GetProperty(steps.Last()).SetValue(owner, value);
        }
    }

    public class Storyboard
    {
        public List<DoubleAnimation> Children { get; } = new List<DoubleAnimation>();
        public event EventHandler Completed;

        public static void SetTarget(DoubleAnimation element, object value) => element.Target = value;
        public static void SetTargetProperty(DoubleAnimation element, PropertyPath path) => element.Path = path;

        /// <summary>Starts each animation from its From value; once the longest has run its delay and
        /// duration, every target holds its To value and Completed is raised.</summary>
        public void Begin()
        {
            foreach (var a in Children.Where(a => a.From != null))
                a.Set(a.From.Value);
            // Until the end the targets keep their From values in this stub, unlike Silverlight,
            // which moves them through the values in between.
            var end = new DispatcherTimer { Interval = Children.Max(a => (a.BeginTime ?? TimeSpan.Zero) + a.Duration) };
            end.Tick += (s, e) =>
            {
                end.Stop();
                foreach (var a in Children)
                    a.Set(a.To.Value);
                Completed?.Invoke(this, EventArgs.Empty);
            };
            end.Start();
        }
    }
}
