using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace WP7X
{
    public static class Animate
    {
        // This function accepts:
        // -scaleobject: the object that will be scaled
        // -scaleX/scaleY: the new scale for X and Y
        // -scaletime: the amount of time the animation will take to complete
        // -Center: describes where the scale animation will originate from.  Values like
        // '0,0.5' mean the center of the object vertically starting at 0 horiztonally.
        // -AnimationCompletedEventHandler: the callback function when the animation is complete
        public static void ScaleObject(FrameworkElement scaleobject, double scaleX, double scaleY, double scaletime, Point Center, EventHandler AnimationCompletedEventHandler)
        {
            // Center is relative to the element's size, so 0.5,0.5 scales around the middle
            // whatever the element's pixel size is.
            scaleobject.RenderTransformOrigin = Center;
            // A fresh transform on every call resets any earlier scale, rotation, skew or move, so
            // the new scale always starts from 1.
            scaleobject.RenderTransform = new CompositeTransform();

            Storyboard storyboard = new Storyboard();
            // The handler is attached before Begin so a very short animation cannot finish before
            // it is subscribed.
            if (AnimationCompletedEventHandler != null)
                storyboard.Completed += AnimationCompletedEventHandler;

            // There is no From value, so the animation starts at the transform's current value,
            // which is always 1 on a fresh transform.
            DoubleAnimation da = new DoubleAnimation()
            {
                Duration = TimeSpan.FromMilliseconds(scaletime),
                To = scaleX
            };
            storyboard.Children.Add(da);

            DoubleAnimation da2 = new DoubleAnimation()
            {
                Duration = TimeSpan.FromMilliseconds(scaletime),
                To = scaleY
            };
            storyboard.Children.Add(da2);

            // These paths only resolve because the RenderTransform set above is a
            // CompositeTransform, and a different transform type would fail when the storyboard
            // begins.
            Storyboard.SetTargetProperty(da, new PropertyPath("(UIElement.RenderTransform).(CompositeTransform.ScaleX)"));
            Storyboard.SetTargetProperty(da2, new PropertyPath("(UIElement.RenderTransform).(CompositeTransform.ScaleY)"));

            // Both animations target the same element, so X and Y finish together when they share
            // one duration.
            Storyboard.SetTarget(da, scaleobject);
            Storyboard.SetTarget(da2, scaleobject);

            // Durations are in milliseconds, so a scaletime of 500 gives half a second.
            storyboard.Begin();
        }

        // This function accepts:
        // -RotateObj: the object we are going to rotate
        // -Delay: the delay from the start of the rotation
        // -RotateTime: the amount of time we take to do the rotation
        // -RotateValue: the amount the object is to be rotated
        // -Center: describes where the rotation will originate from.  Values like
        // '0,0.5' mean the center of the object vertically starting at 0 horiztonally.
        // -AnimationCompletedEventHandler: the callback function when the animation is complete
        public static void RotateObject(FrameworkElement RotateObj, double Delay, double RotateTime, double RotateValue, Point Center, EventHandler AnimationCompletedEventHandler)
        {
            RotateObj.RenderTransformOrigin = Center;
            // This replaces the whole transform, so any scale or move applied earlier is dropped
            // and the rotation starts from 0.
            RotateObj.RenderTransform = new CompositeTransform();

            Storyboard storyboard = new Storyboard();
            if (AnimationCompletedEventHandler != null)
                storyboard.Completed += AnimationCompletedEventHandler;

            // RotateValue is in degrees. BeginTime delays the start, so a Delay of 200 with a
            // RotateTime of 300 finishes 500 ms after Begin.
            DoubleAnimation da = new DoubleAnimation()
            {
                Duration = TimeSpan.FromMilliseconds(RotateTime),
                BeginTime = TimeSpan.FromMilliseconds(Delay),
                To = RotateValue
            };

            storyboard.Children.Add(da);

            Storyboard.SetTargetProperty(da, new PropertyPath("(UIElement.RenderTransform).(CompositeTransform.Rotation)"));
            Storyboard.SetTarget(da, RotateObj);

            storyboard.Begin();
        }

        // This function accepts:
        // -fadeobj: the object that we will fade
        // -Delay: the delay from the start of the fade
        // -FadeTime: how long the fade takes
        // -From/To: Indicate the fading range of Opacity
        // -AnimationCompletedEventHandler: the callback function when the animation is complete
        // Note: 0 is transparent, 1.0 is 100% opaque
        public static void FadeObject(FrameworkElement fadeobj, double Delay, double FadeTime,
            double From, double To, EventHandler AnimationCompletedEventHandler)
        {
            // The RenderTransform is left as it is, so a fade can run alongside a scale, move or
            // skew on the same element.
            Storyboard storyboard = new Storyboard();
            if (AnimationCompletedEventHandler != null)
                storyboard.Completed += AnimationCompletedEventHandler;

            // From is set explicitly, so the opacity jumps to From when the animation starts, even
            // if it currently has another value.
            DoubleAnimation da = new DoubleAnimation()
            {
                Duration = TimeSpan.FromMilliseconds(FadeTime),
                To = To,
                From = From,
                BeginTime = TimeSpan.FromMilliseconds(Delay)
            };


            storyboard.Children.Add(da);

            Storyboard.SetTargetProperty(da, new PropertyPath("(UIElement.Opacity)"));
            Storyboard.SetTarget(da, fadeobj);

            storyboard.Begin();
        }

        // This function accepts:
        // -SpinObj: the object will spin on the Y axis
        // -Delay: the delay from the start of the spin
        // -SpinTime: the amount of time we take to do the spin
        // -SpinValueFrom: the position where the spin will start from
        // -SpinValueTo: the position where the spin will stop at
        // -AnimationCompletedEventHandler: the callback function when the animation is complete
        public static void SpinObjectYAxis(FrameworkElement SpinObj, double Delay, double SpinTime, double SpinValueFrom, double SpinValueTo, EventHandler AnimationCompletedEventHandler)
        {
            // A new PlaneProjection on every call resets both axes, so running a Y spin drops any
            // X spin that was left in place.
            SpinObj.Projection = new PlaneProjection();

            Storyboard storyboard = new Storyboard();
            if (AnimationCompletedEventHandler != null)
                storyboard.Completed += AnimationCompletedEventHandler;

            // Values are in degrees. Going from 0 to 360 gives one full turn, and 0 to 90 turns
            // the element edge-on, where it cannot be seen.
            DoubleAnimation da = new DoubleAnimation()
            {
                Duration = TimeSpan.FromMilliseconds(SpinTime),
                BeginTime = TimeSpan.FromMilliseconds(Delay),
                To = SpinValueTo,
                From = SpinValueFrom
            };

            storyboard.Children.Add(da);

            Storyboard.SetTargetProperty(da, new PropertyPath("(UIElement.Projection).(PlaneProjection.RotationY)"));
            Storyboard.SetTarget(da, SpinObj);

            storyboard.Begin();
        }

        // This function accepts:
        // -SpinObj: the object will spin on the X axis (From a 3D perspective)
        // -Delay: the delay from the start of the spin
        // -SpinTime: the amount of time we take to do the spin
        // -SpinValueFrom: the position where the spin will start from
        // -SpinValueTo: the position where the spin will stop at
        // -AnimationCompletedEventHandler: the callback function when the animation is complete
        public static void SpinObjectXAxis(FrameworkElement SpinObj, double Delay, double SpinTime, double SpinValueFrom, double SpinValueTo,
            EventHandler AnimationCompletedEventHandler)
        {
            // This replaces the projection just as the Y spin does, so X and Y spins cannot be
            // combined through these helpers.
            SpinObj.Projection = new PlaneProjection();

            Storyboard storyboard = new Storyboard();
            if (AnimationCompletedEventHandler != null)
                storyboard.Completed += AnimationCompletedEventHandler;

            DoubleAnimation da = new DoubleAnimation()
            {
                Duration = TimeSpan.FromMilliseconds(SpinTime),
                BeginTime = TimeSpan.FromMilliseconds(Delay),
                To = SpinValueTo,
                From = SpinValueFrom
            };

            storyboard.Children.Add(da);

            // RotationX tilts the element toward or away from the viewer around its horizontal
            // axis.
            Storyboard.SetTargetProperty(da, new PropertyPath("(UIElement.Projection).(PlaneProjection.RotationX)"));
            Storyboard.SetTarget(da, SpinObj);

            storyboard.Begin();
        }

        // This function accepts:
        // -SkewObj: the object which will be skewed
        // -Delay: the delay from the start of the skew
        // -SkewX: how much the object will be skewed along the X axis
        // -SkewY: how much the oject will be skewed along the Y axis
        // -SkewTime: how long the skew will take
        // -AnimationCompletedEventHandler: the callback function when the animation is complete
        public static void SkewObject(FrameworkElement SkewObj, double Delay, double SkewX, double SkewY, double SkewTime,
            EventHandler AnimationCompletedEventHandler)
        {
            // The RenderTransformOrigin is not set here, so the skew pivots around whatever origin
            // an earlier call left behind.
            SkewObj.RenderTransform = new CompositeTransform();

            Storyboard storyboard = new Storyboard();
            if (AnimationCompletedEventHandler != null)
                storyboard.Completed += AnimationCompletedEventHandler;

            // Skew values are in degrees and start from 0 on the fresh transform.
            DoubleAnimation da = new DoubleAnimation()
            {
                Duration = TimeSpan.FromMilliseconds(SkewTime),
                BeginTime = TimeSpan.FromMilliseconds(Delay),
                To = SkewX
            };
            storyboard.Children.Add(da);

            DoubleAnimation da2 = new DoubleAnimation()
            {
                Duration = TimeSpan.FromMilliseconds(SkewTime),
                BeginTime = TimeSpan.FromMilliseconds(Delay),
                To = SkewY
            };
            storyboard.Children.Add(da2);


            Storyboard.SetTargetProperty(da, new PropertyPath("(UIElement.RenderTransform).(CompositeTransform.SkewX)"));
            Storyboard.SetTargetProperty(da2, new PropertyPath("(UIElement.RenderTransform).(CompositeTransform.SkewY)"));
            Storyboard.SetTarget(da, SkewObj);
            Storyboard.SetTarget(da2, SkewObj);

            storyboard.Begin();
        }

        // This function accepts:
        // -moveobject: the object we are going to move
        // -Delay: the delay from the start of the move
        // -From: the point where the move starts
        // -To: the point where the move stops
        // -MoveTime: the about of time to do the move
        // -AnimationCompletedEventHandler: the callback function when the animation is complete
        public static void MoveObject(FrameworkElement moveobject, double Delay, Point From, Point To, double MoveTime,
            EventHandler AnimationCompletedEventHandler)
        {
            // The previous transform is replaced, so a move drops any scale, rotation or skew that
            // was applied earlier.
            moveobject.RenderTransform = new CompositeTransform();

            Storyboard storyboard = new Storyboard();
            if (AnimationCompletedEventHandler != null)
                storyboard.Completed += AnimationCompletedEventHandler;

            // Translation is in pixels, relative to the element's layout position, not in absolute
            // screen coordinates.
            DoubleAnimation XDA = new DoubleAnimation()
            {
                Duration = TimeSpan.FromMilliseconds(MoveTime),
                BeginTime = TimeSpan.FromMilliseconds(Delay),
                To = To.X,
                From = From.X
            };

            storyboard.Children.Add(XDA);

            DoubleAnimation YDA = new DoubleAnimation()
            {
                Duration = TimeSpan.FromMilliseconds(MoveTime),
                BeginTime = TimeSpan.FromMilliseconds(Delay),
                To = To.Y,
                From = From.Y
            };

            storyboard.Children.Add(YDA);

            Storyboard.SetTargetProperty(XDA, new PropertyPath("(UIElement.RenderTransform).(CompositeTransform.TranslateX)"));
            Storyboard.SetTargetProperty(YDA, new PropertyPath("(UIElement.RenderTransform).(CompositeTransform.TranslateY)"));
            Storyboard.SetTarget(XDA, moveobject);
            Storyboard.SetTarget(YDA, moveobject);

            storyboard.Begin();
        }
    }
}
