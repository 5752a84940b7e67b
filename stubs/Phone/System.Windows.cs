// Stands in for the phone: the part of System.Windows, in the Windows Phone 7.1 Silverlight runtime, that the app
// calls. Application.LoadComponent reads a page's XAML, as the phone's XAML loader does.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;

namespace System.Windows
{
    public class Application
    {
        internal const string Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";

        public static Application Current { get; private set; }
        public UIElement RootVisual { get; set; }
        public IList ApplicationLifetimeObjects { get; } = new List<object>();
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public Application()
        {
            Current = this;
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            Fill(component, ReadXaml(resourceLocator) ?? throw new ArgumentException("No XAML file at " + resourceLocator), component);
        }

        internal bool RaiseUnhandledException(Exception exception)
        {
            var args = new ApplicationUnhandledExceptionEventArgs(exception);
            UnhandledException?.Invoke(this, args);
            return args.Handled;
        }

        // "/Page.xaml" names a XAML file of the app, "/Assembly;component/Page.xaml" one of that assembly.
        internal static XElement ReadXaml(Uri uri)
        {
            string path = uri.OriginalString.TrimStart('/');
            Assembly assembly = Current.GetType().Assembly;
            int component = path.IndexOf(";component/");
            if (component >= 0)
            {
                assembly = Assembly.Load(path.Substring(0, component));
                path = path.Substring(component + ";component/".Length);
            }
            using (var stream = assembly.GetManifestResourceStream(path))
                return stream == null ? null : XDocument.Load(stream).Root;
        }

        // Sets the attributes the stand-in's types have, wires events to the component's methods of that name and
        // adds the children; theme resources, attached properties and what the types lack are skipped.
        private static void Fill(object target, XElement xaml, object component)
        {
            foreach (XAttribute attribute in xaml.Attributes())
            {
                string name = attribute.Name.LocalName;
                if (attribute.Name.NamespaceName == Xaml && name == "Name")
                    ((FrameworkElement)target).Name = attribute.Value;
                if (attribute.IsNamespaceDeclaration || attribute.Name.NamespaceName != "" || name.Contains('.') || attribute.Value.StartsWith("{"))
                    continue;
                EventInfo e = target.GetType().GetEvent(name);
                PropertyInfo property = target.GetType().GetProperty(name);
                if (e != null)
                    e.AddEventHandler(target, Delegate.CreateDelegate(e.EventHandlerType, component, attribute.Value));
                else if (property != null && property.CanWrite)
                    property.SetValue(target, Parse(attribute.Value, property.PropertyType));
            }
            foreach (XElement child in xaml.Elements())
            {
                if (!child.Name.LocalName.Contains('.'))
                    Add(target, Create(child, component));
                else if (target.GetType().GetProperty(child.Name.LocalName.Split('.')[1])?.GetValue(target) is IList list)
                    foreach (XElement item in child.Elements())
                        list.Add(Create(item, component));
            }
        }

        private static object Create(XElement xaml, object component)
        {
            string space = xaml.Name.NamespaceName;
            space = space.StartsWith("clr-namespace:") ? space.Substring(14).Split(';')[0] : "System.Windows.Controls";
            object target = Activator.CreateInstance(typeof(Application).Assembly.GetType(space + "." + xaml.Name.LocalName, true));
            Fill(target, xaml, component);
            return target;
        }

        private static void Add(object parent, object child)
        {
            if (parent is Panel panel)
                panel.Children.Add((UIElement)child);
            else if (parent is Border border)
                border.Child = (UIElement)child;
            else
                ((ContentControl)parent).Content = child;
        }

        private static object Parse(string text, Type type)
        {
            if (type == typeof(Thickness))
            {
                double[] v = text.Split(',').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                return v.Length == 1 ? new Thickness(v[0]) : new Thickness(v[0], v[1], v[2], v[3]);
            }
            // Only the colour names that this stub's Colors class defines are read here; the
            // phone's XAML parser also accepts other named colours and # hex values.
            if (type == typeof(Brush))
                return new SolidColorBrush((Color)typeof(Colors).GetProperty(text).GetValue(null));
            if (type.IsEnum)
                return Enum.Parse(type, text);
            return type == typeof(object) ? text : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception exception)
        {
            ExceptionObject = exception;
        }

        public Exception ExceptionObject { get; }
        public bool Handled { get; set; }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public class UIElement
    {
        internal int ZIndex;

        public Visibility Visibility { get; set; }
        public event EventHandler<GestureEventArgs> Tap;
        public event EventHandler<ManipulationDeltaEventArgs> ManipulationDelta;
        public event EventHandler<ManipulationCompletedEventArgs> ManipulationCompleted;

        // What the element holds, drawn over it in this order.
        internal virtual IEnumerable<UIElement> Inner()
        {
            return Enumerable.Empty<UIElement>();
        }

        internal void RaiseTap()
        {
            Tap?.Invoke(this, new GestureEventArgs());
        }

        internal void RaiseManipulationDelta(Point translation)
        {
            ManipulationDelta?.Invoke(this, new ManipulationDeltaEventArgs(translation));
        }

        internal void RaiseManipulationCompleted()
        {
            ManipulationCompleted?.Invoke(this, new ManipulationCompletedEventArgs());
        }
    }

    public class FrameworkElement : UIElement
    {
        public string Name { get; set; }
        public Thickness Margin { get; set; }
        /// <summary>
        /// Width and Height start at 0 in this stub, whereas the phone's FrameworkElement starts
        /// them at NaN for automatic size.
        /// </summary>
        public double Width { get; set; }
        public double Height { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
        public event EventHandler<RoutedEventArgs> Loaded;

        public object FindName(string name)
        {
            return Inner().OfType<FrameworkElement>().Select(e => e.Name == name ? e : e.FindName(name)).FirstOrDefault(e => e != null);
        }

        internal void RaiseLoaded()
        {
            Loaded?.Invoke(this, new RoutedEventArgs());
            foreach (FrameworkElement element in Inner().OfType<FrameworkElement>().ToList())
                element.RaiseLoaded();
        }
    }

    public struct Thickness
    {
        public Thickness(double uniformLength) : this(uniformLength, uniformLength, uniformLength, uniformLength)
        {
        }

        /// <summary>
        /// Right and bottom are dropped in this stub, so only Left and Top exist, unlike the
        /// phone's Thickness, which keeps all four sides.
        /// </summary>
        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
        }

        public double Left { get; }
        public double Top { get; }
    }

    public struct CornerRadius
    {
        /// <summary>
        /// The radius is ignored in this stub; the phone's CornerRadius keeps a radius for each
        /// corner.
        /// </summary>
        public CornerRadius(double uniformRadius)
        {
        }
    }

    public struct Point
    {
        public Point(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }
        public double Y { get; }
    }

    public struct FontWeight
    {
    }

    public static class FontWeights
    {
        public static FontWeight ExtraBold => new FontWeight();
    }

    public enum Visibility
    {
        Visible,
        Collapsed
    }

    /// <summary>
    /// This stub's HorizontalAlignment and VerticalAlignment have no Stretch member, so an unset
    /// alignment reads as Left or Top here, whereas on the phone both default to Stretch.
    /// </summary>
    public enum HorizontalAlignment
    {
        Left,
        Center,
        Right
    }

    public enum VerticalAlignment
    {
        Top,
        Center,
        Bottom
    }
}
