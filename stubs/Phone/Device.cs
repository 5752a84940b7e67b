// Stands in for the phone itself: it starts the app the way the phone does, runs its frame clock, and takes the
// user's commands, one a line (see README.md). The phone runs one app at a time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace Phone
{
    public class Device
    {
        private const int FramesPerSecond = 60;
        private const string FaceDown = "face down";
        internal static TextWriter Screen;
        // The phone's own app that a task has opened over this one, till Back returns to it.
        private static string away;
        private readonly Assembly app;
        private long frame;

        // A visible element as drawn: where its margins place it, what it shows, and the elements it lies in.
        private class Drawn
        {
            public UIElement Element;
            public double X, Y;
            public string Text;
            public List<UIElement> Ancestors;
        }

        public Device(Assembly app, string storageFolder, TextWriter screen)
        {
            this.app = app;
            Screen = screen;
            away = null;
            IsolatedStorageSettings.Open(storageFolder);
            CompositionTarget.Reset();
            DispatcherTimer.Reset();
        }

        // Set once the app has closed (0) or crashed (1).
        public int? ExitCode { get; private set; }

        public int Run(TextReader commands)
        {
            Start();
            string line;
            while (ExitCode == null && (line = commands.ReadLine()) != null)
                Type(line);
            return ExitCode ?? 0;
        }

        // Creates the app, launches it and navigates to the start page that its manifest names.
        public void Start()
        {
            Guard(() =>
            {
                Activator.CreateInstance(app.GetTypes().Single(type => type.IsSubclassOf(typeof(Application))));
                PhoneApplicationService.Current.RaiseLaunching();
                XDocument manifest = XDocument.Load(Path.Combine(Path.GetDirectoryName(app.Location), "Properties", "WMAppManifest.xml"));
                string page = manifest.Descendants().First(e => e.Name.LocalName == "DefaultTask").Attribute("NavigationPage").Value;
                PhoneApplicationFrame.Root.Navigate(new Uri("/" + page, UriKind.Relative));
            });
        }

        public void Type(string command)
        {
            string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            double x = 0, y = 0;
            if (words.Length == 0)
                return;
            if (away != null && words[0] != "back")
                Screen.WriteLine(away + " is open; back returns to the app");
            else if (words[0] == "show" && words.Length == 1)
                Guard(Show);
            else if (words[0] == "tap" && words.Length > 1)
                Guard(() => Tap(string.Join(" ", words.Skip(1))));
            else if (words[0] == "drag" && words.Length > 3 && Number(words[^2], out x) && Number(words[^1], out y))
                Guard(() => Drag(string.Join(" ", words.Skip(1).SkipLast(2)), x, y));
            else if (words[0] == "wait" && words.Length == 2 && Number(words[1], out x))
                Guard(() => Wait(x));
            else if (words[0] == "back" && words.Length == 1)
                Guard(Back);
            else
                Screen.WriteLine("unknown command: " + command + " (show, tap TEXT, drag TEXT X Y, wait SECONDS, back)");
        }

        private static bool Number(string word, out double number)
        {
            return double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        }

        // An exception that escapes the app's code goes to its UnhandledException; left unhandled, the app crashes.
        private void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                while (exception is TargetInvocationException && exception.InnerException != null)
                    exception = exception.InnerException;
                if (!Application.Current.RaiseUnhandledException(exception))
                {
                    Screen.WriteLine("the app crashed: " + exception);
                    ExitCode = 1;
                }
            }
        }

        private void Show()
        {
            var lines = new HashSet<string>();
            foreach (Drawn drawn in Draw())
            {
                string line = new string(' ', 2 * drawn.Ancestors.Count) + drawn.Element.GetType().Name + " "
                    + Math.Round(drawn.X).ToString(CultureInfo.InvariantCulture) + "," + Math.Round(drawn.Y).ToString(CultureInfo.InvariantCulture)
                    + (drawn.Text == null ? "" : drawn.Text == FaceDown ? " " + FaceDown : " \"" + drawn.Text.Replace("\n", " ") + "\"")
                    + (Background(drawn.Element) is SolidColorBrush brush ? " on " + brush.Color.Name : "");
                if (lines.Add(line))
                    Screen.WriteLine(line);
            }
        }

        private void Tap(string text)
        {
            Drawn drawn = Find(text);
            if (drawn == null)
                return;
            foreach (UIElement element in Bubble(drawn))
                element.RaiseTap();
            (drawn.Element as ButtonBase)?.RaiseClick();
        }

        // One move that takes the element's top-left corner to x,y, then the end of the drag.
        private void Drag(string text, double x, double y)
        {
            Drawn drawn = Find(text);
            if (drawn == null)
                return;
            foreach (UIElement element in Bubble(drawn))
                element.RaiseManipulationDelta(new Point(x - drawn.X, y - drawn.Y));
            foreach (UIElement element in Bubble(drawn))
                element.RaiseManipulationCompleted();
        }

        // Runs the clock: each frame raises Rendering, then ticks the timers that are due.
        private void Wait(double seconds)
        {
            for (long end = frame + (long)Math.Round(seconds * FramesPerSecond); frame < end && ExitCode == null;)
            {
                frame++;
                CompositionTarget.RaiseRendering();
                DispatcherTimer.Advance(TimeSpan.FromTicks(frame * TimeSpan.TicksPerSecond / FramesPerSecond));
            }
        }

        // A task leaves the app for one of the phone's own.
        internal static void Leave(string other)
        {
            away = other;
            PhoneApplicationService.Current.RaiseDeactivated();
        }

        // The hardware Back key: from the phone's app back to this one's page, back to the previous page, or, on the
        // first page, the app closes.
        private void Back()
        {
            if (away != null)
            {
                away = null;
                PhoneApplicationService.Current.RaiseActivated();
                ((PhoneApplicationPage)PhoneApplicationFrame.Root.Content).RaiseNavigatedTo();
                return;
            }
            if (PhoneApplicationFrame.Root.CanGoBack)
            {
                PhoneApplicationFrame.Root.GoBack();
                return;
            }
            PhoneApplicationService.Current.RaiseClosing();
            Screen.WriteLine("the app closes");
            ExitCode = 0;
        }

        private Drawn Find(string text)
        {
            Drawn drawn = Draw().LastOrDefault(d => d.Text == text);
            if (drawn == null)
                Screen.WriteLine("nothing on the screen shows \"" + text + "\"");
            return drawn;
        }

        private static IEnumerable<UIElement> Bubble(Drawn drawn)
        {
            return new[] { drawn.Element }.Concat(Enumerable.Reverse(drawn.Ancestors));
        }

        // The visible elements of the root visual, bottom first.
        private List<Drawn> Draw()
        {
            var drawn = new List<Drawn>();
            if (Application.Current.RootVisual != null)
                Draw(Application.Current.RootVisual, 0, 0, new List<UIElement>(), drawn);
            return drawn;
        }

        private static void Draw(UIElement element, double x, double y, List<UIElement> ancestors, List<Drawn> drawn)
        {
            if (element.Visibility != Visibility.Visible)
                return;
            x += ((FrameworkElement)element).Margin.Left;
            y += ((FrameworkElement)element).Margin.Top;
            string text = element is TextBlock block ? block.Text : (element as ContentControl)?.Content as string;
            // A border round a picture is one tile, such as a card: its face is the text on it, if any shows.
            Panel picture = (element as Border)?.Child as Panel;
            bool tile = picture != null && picture.Children.OfType<Image>().Any();
            if (tile)
            {
                text = string.Concat(picture.Children.OfType<TextBlock>().Where(t => t.Visibility == Visibility.Visible).Select(t => t.Text));
                if (text == "")
                    text = FaceDown;
            }
            drawn.Add(new Drawn { Element = element, X = x, Y = y, Text = text, Ancestors = ancestors });
            if (!tile)
                foreach (UIElement inner in element.Inner().OrderBy(e => e.ZIndex))
                    Draw(inner, x, y, ancestors.Append(element).ToList(), drawn);
        }

        private static Brush Background(UIElement element)
        {
            switch (element)
            {
                case Border border:
                    return (border.Child as Panel)?.Background ?? border.Background;
                case Panel panel:
                    return panel.Background;
                case Control control:
                    return control.Background;
            }
            return null;
        }
    }
}
