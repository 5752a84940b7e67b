/*
 * Main menu page whose buttons navigate to the game table, statistics, about and rules pages.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;

namespace Hearts
{
    public partial class MainPage : PhoneApplicationPage
    {
        public MainPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Removes every back entry when the menu loads, so Back from the menu does not return to a
        /// finished game or other earlier pages.
        /// </summary>
        private void LayoutRoot_Loaded(object sender, RoutedEventArgs e)
        {
            while (this.NavigationService.CanGoBack)
            {
                this.NavigationService.RemoveBackEntry();
            }
        }

        /// <summary>
        /// Each navigation creates a new CardTable, and its constructor deals a fresh game.
        /// </summary>
        private void NewGameButton_Click(object sender, RoutedEventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/CardTable.xaml", UriKind.Relative));
        }

        private void StatsButton_Click(object sender, RoutedEventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/StatsPage.xaml", UriKind.Relative));
        }

        private void AboutButton_Click(object sender, RoutedEventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/AboutPage.xaml", UriKind.Relative));
        }

        private void RulesButton_Click(object sender, RoutedEventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/RulesPage.xaml", UriKind.Relative));
        }
    }
}
