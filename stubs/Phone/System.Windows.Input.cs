// Stands in for the phone: the touch events and timers of the Windows Phone 7.1 Silverlight runtime that the app uses.
// The device raises the events for its tap and drag commands and runs the timers on its frame clock.
using System.Collections.Generic;
using System.Linq;

namespace System.Windows.Input
{
    public class GestureEventArgs : RoutedEventArgs
    {
    }

    public class ManipulationDelta
    {
        public Point Translation { get; internal set; }
    }

    public class ManipulationDeltaEventArgs : RoutedEventArgs
    {
        internal ManipulationDeltaEventArgs(Point translation)
        {
            DeltaManipulation = new ManipulationDelta { Translation = translation };
        }

        public ManipulationDelta DeltaManipulation { get; }
    }

    public class ManipulationCompletedEventArgs : RoutedEventArgs
    {
    }
}

namespace System.Windows.Threading
{
    public class DispatcherTimer
    {
        private static readonly List<DispatcherTimer> running = new List<DispatcherTimer>();
        private static TimeSpan now;
        private TimeSpan due;

        public TimeSpan Interval { get; set; }
        public event EventHandler Tick;

        public void Start()
        {
            due = now + Interval;
            if (!running.Contains(this))
                running.Add(this);
        }

        public void Stop()
        {
            running.Remove(this);
        }

        // The phone's clock has reached time: each started timer whose interval has passed ticks.
        internal static void Advance(TimeSpan time)
        {
            now = time;
            foreach (DispatcherTimer timer in running.ToList())
            {
                if (timer.due <= now && running.Contains(timer))
                {
                    timer.due += timer.Interval;
                    timer.Tick?.Invoke(timer, EventArgs.Empty);
                }
            }
        }

        internal static void Reset()
        {
            running.Clear();
            now = TimeSpan.Zero;
        }
    }
}
