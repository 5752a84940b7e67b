/*
 * Checks the table's rules without playing a hand: it sets the hand, the centre and the flags
 * directly, then calls IsLegalCard, GetRoundWinner and Score on them. Private fields are set
 * through reflection. xUnit makes a new instance for each test, so each test gets its own Shell
 * and a freshly dealt game from the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xunit;

namespace Hearts.Tests
{
    // The rules the card table rests on, on the table's own players, centre and scoreboard.
    public class RuleTests
    {
        private readonly Shell shell = new Shell();
        private readonly CardTable table;

        public RuleTests()
        {
            shell.Do("tap New Game");
            table = shell.Table;
        }

        private static List<Card> Cards(string faces)
        {
            // The suit is the last character's position in "♣♦♠♥" and the value is the first
            // character's position plus 2, so "10♥" reads '1' at 8 and gives 10, J gives 11, Q
            // gives 12 and A gives 14.
            return faces.Split(' ', System.StringSplitOptions.RemoveEmptyEntries).Select(face => new Card(
                (Suit)"♣♦♠♥".IndexOf(face[^1]), "234567891JQKA".IndexOf(face[0]) + 2)).ToList();
        }

        private void Set(string field, object value)
        {
            // Writes a private CardTable field by name.
            typeof(CardTable).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(table, value);
        }

        // Which of my cards IsLegalCard lets me play on the trick.
        private string Legal(string hand, string trick, bool firstTrick, bool heartsBroken = false)
        {
            // My hand and the centre are replaced, and both flags are set, before each card is
            // asked about.
            List<Card> cards = Cards(hand);
            shell.Seat("Me").SetHand(cards);
            List<Card> centre = Shell.Field<CenterPiece>(table, "centerPiece").GetCards();
            centre.Clear();
            centre.AddRange(Cards(trick));
            Set("isFirstRound", firstTrick);
            Set("heartsBroken", heartsBroken);
            // Both splits come from the same string, so index i names the card at cards[i], and
            // the result keeps hand order.
            return string.Join(" ", hand.Split(' ').Where((face, i) => table.IsLegalCard(cards[i])));
        }

        [Fact]
        public void LegalCards()
        {
            // Leading the first trick, only 2♣ is legal.
            Assert.Equal("2♣", Legal("2♣ 3♣ 4♦", "", true));
            // A player holding the suit led must follow it.
            Assert.Equal("9♣", Legal("9♣ 4♦ K♥", "5♣", false));
            // On the first trick a player void in clubs may not play hearts or Q♠.
            Assert.Equal("3♦ K♠", Legal("3♦ K♠ Q♠ K♥", "5♣", true));
            // After the first trick a void player may play anything.
            Assert.Equal("3♦ K♠ Q♠ K♥", Legal("3♦ K♠ Q♠ K♥", "5♣", false));
            // Hearts may not be led until hearts are broken.
            Assert.Equal("3♦ Q♠", Legal("3♦ Q♠ K♥", "", false));
            Assert.Equal("3♦ Q♠ K♥", Legal("3♦ Q♠ K♥", "", false, true));
            // A hand holding only hearts may lead them.
            Assert.Equal("K♥ 2♥", Legal("K♥ 2♥", "", false));
        }

        [Fact]
        public void OnlyTheSuitLedWinsATrick()
        {
            var centre = Shell.Field<CenterPiece>(table, "centerPiece");
            centre.GetCards().AddRange(Cards("5♣ K♥ 9♣ A♦"));
            // Only clubs count when clubs are led, so 9♣ beats K♥ and A♦ and wins at index 2.
            Assert.Equal(2, centre.GetRoundWinner());
            centre.GetCards().Clear();
            centre.GetCards().AddRange(Cards("Q♠ 2♠ A♠ 3♥"));
            // A♠ beats Q♠ and 2♠, and 3♥ is off suit.
            Assert.Equal(2, centre.GetRoundWinner());
        }

        // Each hand gives the seats' discards; a seat that takes all 26 points shoots the moon.
        private string ScoreHands(params string[][] hands)
        {
            // Each array lists the discards of Me, West, North and East in that order, and each
            // array is scored as one hand.
            var scoreboard = Shell.Field<Scoreboard>(table, "scoreBoard");
            var seats = shell.Seats;
            foreach (string[] discards in hands)
            {
                for (int i = 0; i < 4; i++)
                {
                    seats[i].ClearDiscard();
                    seats[i].AddDiscard(Cards(discards[i]));
                }
                scoreboard.Score(seats[0], seats[1], seats[2], seats[3]);
            }
            scoreboard.Paint();
            return shell.Show();
        }

        [Fact]
        public void PointsTheMoonAndTheWinner()
        {
            const string hearts = "2♥ 3♥ 4♥ 5♥ 6♥ 7♥ 8♥ 9♥ 10♥ J♥ Q♥ K♥";
            // Me takes 13+1+1=15 points, West 10, North 1 and East 0.
            string[] points = { "Q♠ 2♥ 3♥ 5♣", "4♥ 5♥ 6♥ 7♥ 8♥ 9♥ 10♥ J♥ Q♥ K♥", "A♥ K♠", "" };
            // North takes all 26 points, so every other seat gets 26 and North gets 0.
            string[] northMoon = { "2♣", "", "Q♠ A♥ " + hearts, "A♣" };

            string screen = ScoreHands(points, northMoon);
            foreach (string row in new[] { "50,120 \"15\"", "170,120 \"10\"", "290,120 \"1\"", "410,120 \"0\"",
                                           "50,150 \"26\"", "170,150 \"26\"", "290,150 \"0\"", "410,150 \"26\"",
                                           "50,190 \"41\"", "170,190 \"36\"", "290,190 \"1\"", "410,190 \"26\"" })
                Assert.Contains("TextBlock " + row, screen);
            // No total has reached 100, so the game goes on to another round.
            Assert.DoesNotContain("winner", screen);
            Assert.Contains("\"Next Round\"", screen);

            // Totals 67, 62, 27, 26, then 67, 88, 53, 52, then 92, 88, 53, 53, then 118, 88, 79, 79.
            string[] eastMoon = { "", "", "", "Q♠ A♥ " + hearts };
            string[] meMoon = { "Q♠ A♥ " + hearts, "", "", "" };
            string[] westMoon = { "", "Q♠ A♥ " + hearts, "", "" };
            screen = ScoreHands(eastMoon, meMoon, new[] { "Q♠ " + hearts, "", "", "A♥" }, westMoon);
            // Me ends the game by passing 100, and North and East share the lowest total, so no
            // single winner is named.
            Assert.Contains("TextBlock 0,340 \"Tie!\"", screen);
            Assert.Contains("\"Return home\"", screen);
        }
    }
}
