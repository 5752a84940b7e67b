// Stands in for the phone: the brushes, colours, images, shapes and frame clock of the Windows Phone 7.1 Silverlight
// runtime that the app uses. Nothing is rendered; the device prints the screen as text.
using System.Windows.Media;

namespace System.Windows.Media
{
    public struct Color
    {
        internal Color(string name)
        {
            Name = name;
        }

        internal string Name { get; }
    }

    public static class Colors
    {
        public static Color White => new Color("White");
        public static Color Gray => new Color("Gray");
        public static Color Red => new Color("Red");
        public static Color Black => new Color("Black");
        public static Color Transparent => new Color("Transparent");
    }

    public class Brush
    {
    }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; }
    }

    public class ImageSource
    {
    }

    public enum Stretch
    {
        Fill,
        Uniform
    }

    public static class CompositionTarget
    {
        // Raised once a frame by the device's clock.
        public static event EventHandler Rendering;

        internal static void RaiseRendering()
        {
            Rendering?.Invoke(null, EventArgs.Empty);
        }

        internal static void Reset()
        {
            Rendering = null;
        }
    }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage : ImageSource
    {
        public Uri UriSource { get; set; }
    }
}

namespace System.Windows.Shapes
{
    public class Rectangle : FrameworkElement
    {
        public Brush Fill { get; set; }
    }
}
