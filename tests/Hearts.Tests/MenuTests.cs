/*
 * Drives the menu pages with taps and the back key, and checks four things: each page's title, the
 * start of a new game, leaving the app through the back stack, and the About links. Statistics
 * kept in the storage folder must also outlive a new Shell on the same folder.
 */
using Xunit;

namespace Hearts.Tests
{
    public class MenuTests
    {
        [Fact]
        public void StartShowsTheMainMenu()
        {
            string screen = new Shell().Show();

            // The main menu shows its title and all four buttons.
            Assert.Contains("TextBlock 21,10 \"hearts\"", screen);
            foreach (string button in new[] { "New Game", "Statistics", "Rules", "About" })
                Assert.Contains("Button 12,0 \"" + button + "\"", screen);
        }

        [Fact]
        public void EachMenuButtonOpensItsPageAndBackOnTheMenuCloses()
        {
            var shell = new Shell();
            // Each page shows its lowercase title, and back returns to the menu before the next
            // button is tried.
            foreach (var (button, title) in new[] { ("Statistics", "statistics"), ("Rules", "rules"), ("About", "about") })
            {
                shell.Do("tap " + button);
                Assert.Contains("\"" + title + "\"", shell.Show());
                shell.Do("back");
                Assert.Contains("\"hearts\"", shell.Show());
            }

            shell.Do("tap New Game");
            string table = shell.Show();
            // A new game deals 13 cards to me and asks for the first pass to the left.
            Assert.Equal(13, Shell.Mine(table).Count);
            Assert.Contains("\"Select 3 cards to\"", table);
            Assert.Contains("\"pass left\"", table);

            // Back from the table lands on the menu without closing the app, since no exit code is
            // set; a second back closes it with code 0.
            shell.Do("back");
            Assert.Null(shell.Device.ExitCode);
            Assert.Equal("the app closes\n", shell.Do("back"));
            Assert.Equal(0, shell.Device.ExitCode);
        }

        [Fact]
        public void RulesShowTheirTextAndBackReturnsToTheMenu()
        {
            var shell = new Shell();
            shell.Do("tap Rules");
            // The Rules page shows the full rule text, including the shooting-the-moon rule.
            Assert.Contains("Shooting the moon: If one player takes all the penalty cards", shell.Show());

            shell.Do("tap Back");
            Assert.Contains("\"New Game\"", shell.Show());
            // The menu has emptied the back stack, so Back leaves the app.
            Assert.Equal("the app closes\n", shell.Do("back"));
        }

        [Fact]
        public void AboutSendsFeedbackAndRatesAgainAfterBackAndGoesHome()
        {
            var shell = new Shell();
            shell.Do("tap About");

            // Each link must open its target again after back returns from it, not only the first
            // time.
            foreach (var (link, opens) in new[] { ("Send feedback", "mail app opens: To feedback@cardgames.example, Subject \"WP7 - Hearts: Feedback\", Body \"\"\n"), ("Rate this app", "store opens the app's review page\n") })
            {
                Assert.Equal(opens, shell.Do("tap " + link));
                shell.Do("back");
                Assert.Equal(opens, shell.Do("tap " + link));
                shell.Do("back");
            }

            // Home leaves the About page for the menu.
            shell.Do("tap Home");
            Assert.Contains("\"New Game\"", shell.Show());
        }

        [Fact]
        public void StatisticsShowWhatIsStoredResetAndOutliveARestart()
        {
            var shell = new Shell();
            shell.Do("tap Statistics");
            // A fresh storage folder starts with zero games played.
            Assert.Contains("TextBlock 212,230 \"0\"", shell.Show());
            // These are written while the first shell's device runs, and the new shell on the same
            // folder then shows them.
            new Statistics().WonGame();
            new Statistics().LostGame();

            shell = new Shell(shell.Storage);
            shell.Do("tap Statistics");
            string screen = shell.Show();
            Assert.Contains("TextBlock 212,180 \"1\"", screen);
            Assert.Contains("TextBlock 212,230 \"2\"", screen);
            // One win in two games prints as 50% in the current culture's percent format.
            Assert.Contains("TextBlock 212,280 \"" + 0.5.ToString("P") + "\"", screen);

            // Reset sets wins, games and win rate to zero and leaves the page open.
            shell.Do("tap Reset");
            screen = shell.Show();
            Assert.Contains("TextBlock 212,180 \"0\"", screen);
            Assert.Contains("TextBlock 212,230 \"0\"", screen);
            Assert.Contains("TextBlock 212,280 \"" + 0.0.ToString("P") + "\"", screen);
            shell.Do("tap Home");
            Assert.Contains("\"New Game\"", shell.Show());

            // After another restart on the same folder the reset still holds.
            shell = new Shell(shell.Storage);
            shell.Do("tap Statistics");
            Assert.Contains("TextBlock 212,230 \"0\"", shell.Show());
        }
    }
}
