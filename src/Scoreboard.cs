/*
 * Records each round's points for the four seats and draws the running score sheet over the table.
 * Score reads every player's discard pile, so it must run after the round's tricks and before the
 * discards are cleared, and it moves to the next round slot. Paint rebuilds the rows from all the
 * recorded rounds, totals each column, and ends the game once any total reaches 100. It then shows
 * a button that either asks the table for the next round or finishes the game. Game results are
 * also written to Statistics.
 */
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Input;

namespace Hearts
{
    public class Scoreboard
    {
        private CardTable.TableEventHandler handler;

        /// <summary>
        /// Per-round points, one slot per round, with room for 20 rounds; round is the next free
        /// slot.
        /// </summary>
        private int[] meScore;
        private int[] wScore;
        private int[] nScore;
        private int[] eScore;

        private int round;

        private Grid grid;
        private Rectangle rect;

        private TextBlock tscore1;
        private TextBlock tscore2;
        private TextBlock tscore3;
        private TextBlock tscore4;

        public Scoreboard(Grid layoutRoot, CardTable.TableEventHandler handler)
        {
            grid = new Grid();
            layoutRoot.Children.Add(grid);
            this.handler = handler;

            meScore = new int[20];
            wScore = new int[20];
            nScore = new int[20];
            eScore = new int[20];
        }

        public void Score(Player me, Player west, Player north, Player east)
        {
            meScore[round] = ScoreRound(me);
            wScore[round] = ScoreRound(west);
            nScore[round] = ScoreRound(north);
            eScore[round] = ScoreRound(east);

            // A player who took all 26 points gets 0, and every player with 0 gets 26. For
            // example, scores of 26,0,0,0 become 0,26,26,26.
            if (meScore[round] == 26 || wScore[round] == 26 || nScore[round] == 26 || eScore[round] == 26)
            {
                meScore[round] = meScore[round] == 0 ? 26 : 0;
                wScore[round] = wScore[round] == 0 ? 26 : 0;
                nScore[round] = nScore[round] == 0 ? 26 : 0;
                eScore[round] = eScore[round] == 0 ? 26 : 0;
            }

            round++;
        }

        /// <summary>
        /// Each heart adds 1 and the spade of value 12 adds 13, so a full round sums to 26.
        /// </summary>
        private int ScoreRound(Player player)
        {
            int total = 0;
            if (player.discard != null)
            {
                foreach (Card card in player.discard)
                {
                    if (card.suit == Suit.Hearts)
                        total++;
                    else if (card.suit == Suit.Spades && card.value == 12)
                        total += 13;
                }
            }
            return total;
        }

        internal void Paint()
        {
            // The main panel
            grid.Height = 720;
            grid.Width = 480;
            grid.Background = new SolidColorBrush(Colors.White);
            grid.VerticalAlignment = VerticalAlignment.Top;
            grid.Margin = new Thickness(0, 80, 0, 0);
            grid.Visibility = Visibility.Visible;

            // The last paint's headers, rows and button go; the rule and the totals are kept and
            // updated below.
            foreach (UIElement old in grid.Children.Except(new UIElement[] { rect, tscore1, tscore2, tscore3, tscore4 }).ToList())
                grid.Children.Remove(old);

            // Headers first
            TextBlock tb = new TextBlock();
            tb.Text = "Me";
            tb.Margin = new Thickness(40, 10, 0, 0);
            tb.Foreground = new SolidColorBrush(Colors.Black);
            grid.Children.Add(tb);

            tb = new TextBlock();
            tb.Text = "West";
            tb.Margin = new Thickness(150, 10, 0, 0);
            tb.Foreground = new SolidColorBrush(Colors.Black);
            grid.Children.Add(tb);

            tb = new TextBlock();
            tb.Text = "North";
            tb.Margin = new Thickness(270, 10, 0, 0);
            tb.Foreground = new SolidColorBrush(Colors.Black);
            grid.Children.Add(tb);

            tb = new TextBlock();
            tb.Text = "East";
            tb.Margin = new Thickness(400, 10, 0, 0);
            tb.Foreground = new SolidColorBrush(Colors.Black);
            grid.Children.Add(tb);
            
            int h = 0;
            int w = 0;
            int n = 0;
            int e = 0;
            int y = 10;
            // Each round gets a row 30 below the last, and h, w, n and e build up the column
            // totals at the same time.
            for (int i = 0; i < round; i++)
            {
                y += 30;
                tb = new TextBlock();
                tb.Text = meScore[i].ToString();
                tb.Margin = new Thickness(50, y, 0, 0);
                tb.Foreground = new SolidColorBrush(Colors.Black);
                grid.Children.Add(tb);
                h += meScore[i];

                tb = new TextBlock();
                tb.Text = wScore[i].ToString();
                tb.Margin = new Thickness(170, y, 0, 0);
                tb.Foreground = new SolidColorBrush(Colors.Black);
                grid.Children.Add(tb);
                w += wScore[i];

                tb = new TextBlock();
                tb.Text = nScore[i].ToString();
                tb.Margin = new Thickness(290, y, 0, 0);
                tb.Foreground = new SolidColorBrush(Colors.Black);
                grid.Children.Add(tb);
                n += nScore[i];

                tb = new TextBlock();
                tb.Text = eScore[i].ToString();
                tb.Margin = new Thickness(410, y, 0, 0);
                tb.Foreground = new SolidColorBrush(Colors.Black);
                grid.Children.Add(tb);
                e += eScore[i];
            }

            y += 30;

            if (rect == null)
            {
                rect = new Rectangle();
                grid.Children.Add(rect);
            }
            rect.Width = 480;
            rect.Height = 1;
            rect.Fill = new SolidColorBrush(Colors.Black);
            rect.Margin = new Thickness(0,  y, 0, 0);
            rect.VerticalAlignment = VerticalAlignment.Top;

            y += 10;
            if (tscore1 == null)
            {
                tscore1 = new TextBlock();
                grid.Children.Add(tscore1);
            }
            tscore1.Text = h.ToString();
            tscore1.Margin = new Thickness(50, y, 0, 0);
            tscore1.Foreground = new SolidColorBrush(Colors.Black);


            if (tscore2 == null)
            {
                tscore2 = new TextBlock();
                grid.Children.Add(tscore2);
            }
            tscore2.Text = w.ToString();
            tscore2.Margin = new Thickness(170, y, 0, 0);
            tscore2.Foreground = new SolidColorBrush(Colors.Black);


            if (tscore3 == null)
            {
                tscore3 = new TextBlock();
                grid.Children.Add(tscore3);
            }
            tscore3.Text = n.ToString();
            tscore3.Margin = new Thickness(290, y, 0, 0);
            tscore3.Foreground = new SolidColorBrush(Colors.Black);


            if (tscore4 == null)
            {
                tscore4 = new TextBlock();
                grid.Children.Add(tscore4);
            }
            tscore4.Text = e.ToString();
            tscore4.Margin = new Thickness(410, y, 0, 0);
            tscore4.Foreground = new SolidColorBrush(Colors.Black);

            bool gameOver = false;
            string winner = "";
            // The lowest total wins. A score equal to the current low sets "Tie!", but a later,
            // lower score still replaces it. For example, with 40 and 40 it is a tie, and a North
            // score of 30 then makes North the winner.
            if (h >= 100 || w >= 100 || n >= 100 || e >= 100)
            {
                gameOver = true;

                y += 30;

                winner = "You are the winner!";
                int low = h;
                if (w < low)
                {
                    low = w;
                    winner = "West is the winner!";
                }
                else if (w == low)
                {
                    winner = "Tie!";
                }

                if (n < low)
                {
                    low = n;
                    winner = "North is the winner!";
                }
                else if (n == low)
                {
                    winner = "Tie!";
                }

                if (e < low)
                {
                    low = e;
                    winner = "East is the winner!";
                }
                else if (e == low)
                {
                    winner = "Tie!";
                }

                tb = new TextBlock();
                tb.Text = winner;
                tb.HorizontalAlignment = HorizontalAlignment.Center;
                tb.Margin = new Thickness(0, y, 0, 0);
                tb.Foreground = new SolidColorBrush(Colors.Black);
                tb.FontSize = 35;
                grid.Children.Add(tb);
            }

            // A fresh button is made on every paint, and the old one was removed above, so only
            // one Tap handler is live at a time.
            Button btn = new Button();
            grid.Children.Add(btn);
            btn.Content = "Next Round";
            btn.VerticalAlignment = VerticalAlignment.Bottom;
            btn.HorizontalAlignment = HorizontalAlignment.Right;
            btn.Margin = new Thickness(10);
            btn.Foreground = new SolidColorBrush(Colors.Black);
            btn.BorderBrush = new SolidColorBrush(Colors.Black);
            
            if (gameOver == true)
            {
                btn.Content = "Return home";
                btn.Background = new SolidColorBrush(Colors.Black);
                btn.Foreground = new SolidColorBrush(Colors.White);
                btn.Tap += FinishTap;

                // Do the stats
                Statistics stats = new Statistics();
                // Counts a win only on this exact text, so a tie is recorded as a loss.
                if (winner == "You are the winner!")
                    stats.WonGame();
                else
                    stats.LostGame();
            }
            else
                btn.Tap += NextTap;
        }

        private void NextTap(object sender, GestureEventArgs e)
        {
            handler.ScoreboardComplete();
        }

        private void FinishTap(object sender, GestureEventArgs e)
        {
            handler.FinishTap();
        }

        internal void Hide()
        {
            grid.Visibility = Visibility.Collapsed;
        }
    }
}
