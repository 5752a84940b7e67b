/*
 * Plays Hearts through the Shell's typed commands and checks several things against both what the
 * screen prints and what the table's fields hold: the dealt order, the pass, the first trick, one
 * hand's score and the end of a game. Order and Scores turn printed text back into numbers for
 * these checks. Each test starts its own Shell on a fresh storage folder, and the last one starts
 * a second Shell on the same folder to read the stored statistics.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Hearts.Tests
{
    public class GameTests
    {
        private static readonly string[] SuitOrder = { "♣", "♦", "♠", "♥" };
        private static readonly string[] Ranks = { "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K", "A" };

        private static int Order(string face)
        {
            // The suit is the face's last character and the rank is everything before it, so
            // two-character ranks work too: "10♥" gives 100*3 + 8 = 308, and "2♣" gives 0, so
            // sorting by this value puts clubs first and hearts last.
            return 100 * System.Array.IndexOf(SuitOrder, face.Substring(face.Length - 1)) + System.Array.IndexOf(Ranks, face.Substring(0, face.Length - 1));
        }

        // The numbers on the scoreboard, a row of four for each hand and the totals last.
        private static List<int[]> Scores(string screen)
        {
            // Only text blocks in the four score columns are matched; grouping by their y value
            // makes one row per line, and ordering by y puts the hand rows first and the totals,
            // which are printed lowest, last.
            return Regex.Matches(screen, "TextBlock (50|170|290|410),(\\d+) \"(\\d+)\"").GroupBy(m => int.Parse(m.Groups[2].Value))
                .OrderBy(g => g.Key).Select(g => g.Select(m => int.Parse(m.Groups[3].Value)).ToArray()).ToList();
        }

        [Fact]
        public void DealSortsMyCardsAndPassTakesExactlyThree()
        {
            var shell = new Shell();
            shell.Do("tap New Game");
            string screen = shell.Show();
            List<string> mine = Shell.Mine(screen).Select(c => c.Face).ToList();
            // The printed hand must already be in suit-then-rank order.
            Assert.Equal(mine.OrderBy(Order), mine);
            // The other three seats hold 13 cards each, all shown face down.
            Assert.Equal(39, Regex.Matches(screen, "face down").Count);

            // One tap marks a card gray and a second tap unmarks it.
            shell.Do("tap " + mine[0]);
            Assert.Contains("\"" + mine[0] + "\" on Gray", shell.Show());
            shell.Do("tap " + mine[0]);
            Assert.Contains("\"" + mine[0] + "\" on White", shell.Show());

            // Two marked cards are too few and four are too many, so Pass leaves the pass prompt
            // up both times.
            shell.Do("tap " + mine[0]);
            shell.Do("tap " + mine[1]);
            shell.Do("tap Pass");
            Assert.Contains("\"pass left\"", shell.Show());
            shell.Do("tap " + mine[2]);
            shell.Do("tap " + mine[3]);
            shell.Do("tap Pass");
            Assert.Contains("\"pass left\"", shell.Show());

            // Unmarking the fourth card leaves exactly three marked, so this Pass goes through.
            shell.Do("tap " + mine[3]);
            shell.Do("tap Pass");
            screen = shell.Show();
            Assert.Contains("\"Drag a card\"", screen);
            List<string> after = Shell.Mine(screen).Select(c => c.Face).ToList();
            Assert.Equal(13, after.Count);
            // The three passed cards are gone, and 13 cards are still held because three came back
            // from another seat.
            Assert.Empty(after.Intersect(mine.Take(3)));
            Assert.DoesNotContain("on Gray", screen);
        }

        [Fact]
        public void TrickIsLedWithTheTwoOfClubsAndGoesToTheHighestOfTheSuitLed()
        {
            var shell = new Shell();
            shell.Do("tap New Game");
            foreach (var card in Shell.Mine(shell.Show()).Take(3))
                shell.Do("tap " + card.Face);
            shell.Do("tap Pass");
            Player me = shell.Seat("Me");
            var seats = shell.Seats;
            var held = seats.ToDictionary(p => p, p => Shell.Hand(p).Select(Shell.Face).ToList());
            // The list is read after the wait below, by which point it holds what the seats before
            // me have played.
            List<Card> trick = Shell.Field<CenterPiece>(shell.Table, "centerPiece").GetCards();
            // One second lets the seats ahead of me play, after which the turn must be mine.
            shell.Do("wait 1");
            Assert.Same(me, Shell.Field<Player>(shell.Table, "currentPlayer"));

            // Leading, only the 2♣ is legal; following, a card of another suit is not while I hold a club.
            List<string> mine = held[me];
            string illegal = trick.Count == 0 ? mine.FirstOrDefault(f => f != "2♣")
                : mine.Any(f => f.EndsWith("♣")) ? mine.FirstOrDefault(f => !f.EndsWith("♣")) : null;
            Assert.Equal("2♣", trick.Count == 0 ? mine.FirstOrDefault(f => f == "2♣") : Shell.Face(trick[0]));
            if (illegal != null)
            {
                var before = Shell.Mine(shell.Show()).Single(c => c.Face == illegal);
                shell.Do("drag " + illegal + " 200 400");
                // A refused drop leaves the card with the same face at the same place.
                Assert.Contains(before, Shell.Mine(shell.Show()));
            }
            string legal = trick.Count == 0 ? "2♣" : mine.FirstOrDefault(f => f.EndsWith("♣")) ?? mine.First(f => f != "Q♠" && !f.EndsWith("♥"));
            // Dropped right on my spot in the centre, it has no way left to slide.
            shell.Do("drag " + legal + " 205 450");
            shell.Do("wait 1");
            // Cards above the bottom rows are the trick, which is full at four.
            Assert.Equal(4, Shell.Cards(shell.Show()).Count(c => c.Y < 620));

            shell.Do("wait 2");
            // After the first trick only its winner has discards.
            Player winner = seats.Single(p => p.discard != null && p.discard.Count > 0);
            List<string> taken = winner.discard.Select(Shell.Face).ToList();
            Assert.Equal(4, taken.Count);
            Assert.Contains("2♣", taken);
            string highest = taken.Where(f => f.EndsWith("♣")).OrderBy(Order).Last();
            // The winner must be the seat that held the highest club of the trick.
            Assert.Contains(highest, held[winner]);
        }

        [Fact]
        public void HandScoresHeartsAndTheQueenAndTheNextHandPassesRight()
        {
            var shell = new Shell();
            shell.Do("tap New Game");
            string screen = shell.PlayHand(0);

            var seats = shell.Seats;
            // Each heart is worth 1 point and Q♠ (value 12) is worth 13.
            int[] taken = seats.Select(p => (p.discard ?? new List<Card>()).Sum(c => c.suit == Suit.Hearts ? 1 : c.suit == Suit.Spades && c.value == 12 ? 13 : 0)).ToArray();
            // A seat with all 26 points shoots the moon: it scores 0 and every other seat scores
            // 26.
            int[] expected = taken.Contains(26) ? taken.Select(t => 26 - t).ToArray() : taken;
            List<int[]> scores = Scores(screen);
            // After one hand the hand row and the totals row are the same.
            Assert.Equal(new[] { expected, expected }, scores);

            shell.Do("tap Next Round");
            screen = shell.Show();
            Assert.Contains("\"pass right\"", screen);
            Assert.Equal(13, Shell.Mine(screen).Count);
            Assert.DoesNotContain("\"Next Round\"", screen);
        }

        [Fact]
        public void GameEndsAtOneHundredNamesTheWinnerAndCountsOnce()
        {
            var shell = new Shell();
            shell.Do("tap New Game");
            string screen = null;
            // Hands are played until Return home appears, and the hand number lets PlayHand expect
            // the right pass direction.
            for (int hand = 0; screen == null || !screen.Contains("\"Return home\""); hand++)
            {
                if (hand > 0)
                    shell.Do("tap Next Round");
                screen = shell.PlayHand(hand);
            }

            int[] totals = Scores(screen).Last();
            Assert.True(totals.Max() >= 100);
            string[] names = { "You are the winner!", "West is the winner!", "North is the winner!", "East is the winner!" };
            // The names follow the score columns Me, West, North, East, and the lowest total wins;
            // a shared lowest gives a tie.
            List<int> lowest = Enumerable.Range(0, 4).Where(i => totals[i] == totals.Min()).ToList();
            string winner = lowest.Count > 1 ? "Tie!" : names[lowest[0]];
            Assert.Contains("\"" + winner + "\"", screen);

            shell.Do("tap Return home");
            Assert.Contains("\"New Game\"", shell.Show());
            // A new Shell on the same folder behaves like a restart.
            shell = new Shell(shell.Storage);
            shell.Do("tap Statistics");
            screen = shell.Show();
            Assert.Contains("TextBlock 212,180 \"" + (winner == names[0] ? 1 : 0) + "\"", screen);
            Assert.Contains("TextBlock 212,230 \"1\"", screen);
        }
    }
}
