// Stand-in for System.Windows.Media (+ .Imaging, .Animation) of Silverlight for Windows Phone:
// brushes, image sources and projections hold their values; nothing is drawn. A storyboard has no
// timing: Begin raises Completed at once, and its targets are left as they are.
using System.Collections.Generic;
using Microsoft.Devices;

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A, R, G, B;

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }

        public override string ToString()
        {
            return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", A, R, G, B);
        }
    }

    public static class Colors
    {
        public static Color White { get { return Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF); } }
    }

    public class Brush : DependencyObject { }

    public class SolidColorBrush : Brush
    {
        /// <summary>
        /// The colour is fixed when the brush is made here, whereas Silverlight's SolidColorBrush
        /// also lets Color be set later.
        /// </summary>
        public SolidColorBrush(Color color) { Color = color; }
        public Color Color { get; private set; }
        public override string ToString() { return Color.ToString(); }
    }

    /// <summary>Paints the camera's preview; here it only holds the camera.</summary>
    public class VideoBrush : Brush
    {
        internal PhotoCamera Source;

        public void SetSource(PhotoCamera camera)
        {
            Source = camera;
        }
    }

    public class ImageSource : DependencyObject { }

    public class Projection : DependencyObject { }

    public class PlaneProjection : Projection
    {
        public static readonly DependencyProperty RotationXProperty =
            DependencyProperty.Register("RotationX", typeof(double), typeof(PlaneProjection), new PropertyMetadata(0.0));
    }

    public static class VisualTreeHelper
    {
        public static DependencyObject GetChild(DependencyObject reference, int childIndex)
        {
            return ((FrameworkElement)reference).Kids[childIndex];
        }
    }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage : ImageSource
    {
        public BitmapImage(Uri uriSource) { UriSource = uriSource; }
        public Uri UriSource { get; private set; }
        public override string ToString() { return UriSource.OriginalString; }
    }
}

namespace System.Windows.Media.Animation
{
    public enum EasingMode { EaseOut }

    public interface IEasingFunction { }

    public class QuadraticEase : IEasingFunction
    {
        public EasingMode EasingMode { get; set; }
    }

    public struct KeyTime
    {
        /// <summary>
        /// The TimeSpan is dropped, so every KeyTime made from one is the same empty value, unlike
        /// Silverlight's KeyTime, which keeps its time.
        /// </summary>
        public static implicit operator KeyTime(TimeSpan timeSpan) { return new KeyTime(); }
    }

    public class EasingDoubleKeyFrame : DependencyObject
    {
        public KeyTime KeyTime { get; set; }
        public double Value { get; set; }
        public IEasingFunction EasingFunction { get; set; }
    }

    public class Timeline : DependencyObject { }

    public class DoubleAnimationUsingKeyFrames : Timeline
    {
        public DoubleAnimationUsingKeyFrames() { KeyFrames = new List<EasingDoubleKeyFrame>(); }
        public List<EasingDoubleKeyFrame> KeyFrames { get; private set; }
    }

    public class Storyboard : Timeline
    {
        public Storyboard() { Children = new List<Timeline>(); }
        public List<Timeline> Children { get; private set; }
        public event EventHandler Completed;

        public static void SetTarget(Timeline timeline, DependencyObject target) { }
        public static void SetTargetProperty(Timeline element, PropertyPath path) { }

        public void Begin()
        {
            if (Completed != null) Completed(this, EventArgs.Empty);
        }
    }
}
