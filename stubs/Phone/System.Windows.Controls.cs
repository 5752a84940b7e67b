// Stands in for the phone: the controls of the Windows Phone 7.1 Silverlight runtime that the app and its XAML use.
using System.Collections.Generic;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class Panel : FrameworkElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();
        public Brush Background { get; set; }

        internal override IEnumerable<UIElement> Inner()
        {
            return Children;
        }
    }

    public class Grid : Panel
    {
    }

    /// <summary>
    /// This StackPanel does not stack its children: the device draws each at its own margin from
    /// the panel's corner, where the phone's StackPanel lays them out one after another.
    /// </summary>
    public class StackPanel : Panel
    {
    }

    public class Canvas : Panel
    {
        public static void SetZIndex(UIElement element, int value)
        {
            element.ZIndex = value;
        }
    }

    public class Border : FrameworkElement
    {
        public UIElement Child { get; set; }
        public Brush Background { get; set; }
        public Brush BorderBrush { get; set; }
        public Thickness BorderThickness { get; set; }
        public CornerRadius CornerRadius { get; set; }

        internal override IEnumerable<UIElement> Inner()
        {
            return Child == null ? base.Inner() : new[] { Child };
        }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
        public double FontSize { get; set; }
        public FontWeight FontWeight { get; set; }
        public Brush Foreground { get; set; }
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
        public Stretch Stretch { get; set; }
    }

    public class Control : FrameworkElement
    {
        public Brush Foreground { get; set; }
        public Brush Background { get; set; }
        public Brush BorderBrush { get; set; }
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }

        internal override IEnumerable<UIElement> Inner()
        {
            return Content is UIElement element ? new[] { element } : base.Inner();
        }
    }

    public class ScrollViewer : ContentControl
    {
    }

    public class ButtonBase : ContentControl
    {
        public event EventHandler<RoutedEventArgs> Click;

        internal void RaiseClick()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class Button : ButtonBase
    {
    }

    public class HyperlinkButton : ButtonBase
    {
    }
}
