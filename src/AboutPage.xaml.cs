/*
 * Runs the About page: a button returns to the main page, and two links open the phone's feedback
 * email composer and the store review page. Each link works once until the page is navigated to
 * again, because OnNavigatedTo clears both flags.
 */
using System;
using System.Windows;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;

namespace Hearts
{
    public partial class AboutPage : PhoneApplicationPage
    {
        /// <summary>
        /// Set when the email link opens the composer, so repeated taps before coming back to this
        /// page do nothing.
        /// </summary>
        private bool m_EmailClicked;
        /// <summary>
        /// Does the same for the store review link.
        /// </summary>
        private bool m_RateClicked;

        public AboutPage()
        {
            InitializeComponent();
        }

        // Back from the mail app or the store, the links open them again.
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            m_EmailClicked = false;
            m_RateClicked = false;
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.RelativeOrAbsolute));
        }

        private void hyperlinkButton1_Click(object sender, RoutedEventArgs e)
        {
            if (m_EmailClicked == true)
                return;

            m_EmailClicked = true;

            // The body is left empty, and the subject and recipient are filled in before Show
            // hands over to the email app.
            EmailComposeTask task = new EmailComposeTask();
            task.Body = "";
            task.Subject = "WP7 - Hearts: Feedback";
            task.To = "feedback@cardgames.example";
            task.Show();
        }

        private void hyperlinkButton2_Click(object sender, RoutedEventArgs e)
        {
            if (m_RateClicked == true)
                return;

            m_RateClicked = true;

            MarketplaceReviewTask task = new MarketplaceReviewTask();
            task.Show();
        }
    }
}
