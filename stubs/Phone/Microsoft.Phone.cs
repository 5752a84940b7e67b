// Stands in for the phone: its pages and frame with their navigation, the application service with its lifetime
// events, the mail and store apps that the tasks open, and the ad service, as far as the app calls them.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Xml.Linq;
using Phone;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : ContentControl
    {
        public NavigationService NavigationService { get; internal set; }

        protected virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        internal void RaiseNavigatedTo()
        {
            OnNavigatedTo(new NavigationEventArgs());
        }
    }

    public class PhoneApplicationFrame : ContentControl
    {
        internal static PhoneApplicationFrame Root;
        private readonly Stack<PhoneApplicationPage> backStack = new Stack<PhoneApplicationPage>();

        public PhoneApplicationFrame()
        {
            Root = this;
        }

        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        public bool CanGoBack => backStack.Count > 0;

        // Creates a new page of the class that the XAML file at source names, and shows it.
        public bool Navigate(Uri source)
        {
            XElement xaml = Application.ReadXaml(source);
            if (xaml == null)
            {
                var failed = new NavigationFailedEventArgs(new InvalidOperationException("No page at " + source));
                NavigationFailed?.Invoke(this, failed);
                if (!failed.Handled)
                    throw failed.Exception;
                return false;
            }
            string type = xaml.Attribute(XName.Get("Class", Application.Xaml)).Value;
            var page = (PhoneApplicationPage)Activator.CreateInstance(Application.Current.GetType().Assembly.GetType(type, true));
            if (Content != null)
                backStack.Push((PhoneApplicationPage)Content);
            Show(page);
            return true;
        }

        public void GoBack()
        {
            Show(backStack.Pop());
        }

        /// <summary>
        /// Returns nothing in this stub; the phone's RemoveBackEntry returns the JournalEntry it
        /// takes off the back stack.
        /// </summary>
        public void RemoveBackEntry()
        {
            backStack.Pop();
        }

        /// <summary>
        /// Navigated, OnNavigatedTo and Loaded all run here before Navigate or GoBack returns,
        /// whereas the phone navigates asynchronously and raises Loaded after layout; no page in
        /// this stub gets an OnNavigatedFrom call when it is left, unlike the phone.
        /// </summary>
        private void Show(PhoneApplicationPage page)
        {
            page.NavigationService = new NavigationService(this);
            Content = page;
            Navigated?.Invoke(this, new NavigationEventArgs());
            page.RaiseNavigatedTo();
            page.RaiseLoaded();
        }
    }
}

namespace System.Windows.Navigation
{
    public class NavigationService
    {
        private readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;

        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame)
        {
            this.frame = frame;
        }

        public bool CanGoBack => frame.CanGoBack;

        public bool Navigate(Uri source)
        {
            return frame.Navigate(source);
        }

        public void RemoveBackEntry()
        {
            frame.RemoveBackEntry();
        }
    }

    /// <summary>
    /// Carries no Uri or NavigationMode in this stub, unlike the phone's NavigationEventArgs.
    /// </summary>
    public class NavigationEventArgs : EventArgs
    {
    }

    public class NavigationFailedEventArgs : EventArgs
    {
        internal NavigationFailedEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }
        public bool Handled { get; set; }
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode
    {
        Enabled,
        Disabled
    }

    public class LaunchingEventArgs : EventArgs
    {
    }

    public class ActivatedEventArgs : EventArgs
    {
    }

    public class DeactivatedEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : EventArgs
    {
    }

    public class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }
        /// <summary>
        /// Only stored in this stub; on the phone, Disabled keeps the screen from locking while the
        /// app runs.
        /// </summary>
        public IdleDetectionMode UserIdleDetectionMode { get; set; }
        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
        public event EventHandler<ClosingEventArgs> Closing;

        internal void RaiseLaunching()
        {
            Launching?.Invoke(this, new LaunchingEventArgs());
        }

        internal void RaiseActivated()
        {
            Activated?.Invoke(this, new ActivatedEventArgs());
        }

        internal void RaiseDeactivated()
        {
            Deactivated?.Invoke(this, new DeactivatedEventArgs());
        }

        internal void RaiseClosing()
        {
            Closing?.Invoke(this, new ClosingEventArgs());
        }
    }
}

namespace Microsoft.Phone.Tasks
{
    public class EmailComposeTask
    {
        public string To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }

        public void Show()
        {
            Device.Screen.WriteLine("mail app opens: To " + To + ", Subject \"" + Subject + "\", Body \"" + Body + "\"");
            Device.Leave("the mail app");
        }
    }

    public class MarketplaceReviewTask
    {
        public void Show()
        {
            Device.Screen.WriteLine("store opens the app's review page");
            Device.Leave("the store");
        }
    }
}

namespace Microsoft.Advertising.Mobile.UI
{
    // The ad service: shows nothing.
    public class AdControl : FrameworkElement
    {
        public string ApplicationId { get; set; }
        public string AdUnitId { get; set; }
    }
}
