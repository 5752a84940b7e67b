/*
 * Shows the stored game statistics: wins, games played and win rate. Reset clears them and reloads
 * the numbers, and another button returns to the main page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Advertising;
using Microsoft.Advertising.Mobile.UI;
using Microsoft.Phone.Shell;

namespace Hearts
{
    public partial class StatsPage : PhoneApplicationPage
    {
        private Statistics stats;

        public StatsPage()
        {
            this.InitializeComponent();
            Init();
        }

        private void Init()
        {
            stats = new Statistics();

            int win = stats.GetWinCount();
            int games = stats.GetGameCount();

            Wins.Text = win.ToString();
            Games.Text = games.ToString();
            
            // With zero games this is 0/0 in floating point, which gives NaN, so it is replaced by
            // 0 before formatting.
            double per = (double)win / games;
            if (games == 0)
                per = 0.0;
            
            // "P" formats the ratio as a percentage, so 3 wins out of 4 games shows as 75 percent.
            Percent.Text = per.ToString("P");

        }

        private void button2_Click(object sender, RoutedEventArgs e)
        {
            stats.Reset();
            // Init runs again so the labels show the cleared counts.
            Init();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.RelativeOrAbsolute));
        }
    }
}
