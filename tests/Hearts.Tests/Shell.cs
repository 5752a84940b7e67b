using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using Phone;
using Xunit;

// The phone runs one app at a time, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Hearts.Tests
{
    // The started app on the device stand-in, driven by the shell's commands as a user types them.
    public class Shell
    {
        private readonly StringWriter screen = new StringWriter();
        public readonly Device Device;
        public readonly string Storage;

        public Shell(string storage = null)
        {
            Storage = storage ?? Directory.CreateTempSubdirectory("phone").FullName;
            Device = new Device(typeof(App).Assembly, Storage, screen);
            Device.Start();
        }

        // Runs one command and returns what it printed.
        public string Do(string command)
        {
            screen.GetStringBuilder().Clear();
            Device.Type(command);
            return screen.ToString();
        }

        public string Show()
        {
            return Do("show");
        }

        public CardTable Table => (CardTable)((ContentControl)Application.Current.RootVisual).Content;

        public Player Seat(string name)
        {
            return Field<Player>(Table, name);
        }

        // The four seats in the order they play: Me, West, North, East.
        public List<Player> Seats => new[] { "Me", "West", "North", "East" }.Select(Seat).ToList();

        public static T Field<T>(object target, string name)
        {
            for (Type type = target.GetType(); ; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (field != null)
                    return (T)field.GetValue(target);
            }
        }

        public static List<Card> Hand(Player player)
        {
            return Field<List<Card>>(player, "hand");
        }

        // What a painted card shows on its face.
        public static string Face(Card card)
        {
            return string.Concat(((Grid)card.border.Child).Children.OfType<TextBlock>().Select(t => t.Text));
        }

        // The face-up cards on the screen: face, and where they lie.
        public static List<(string Face, int X, int Y)> Cards(string screen)
        {
            return Regex.Matches(screen, "Border (-?\\d+),(-?\\d+) \"(.+?)\"")
                .Select(m => (m.Groups[3].Value, int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value))).ToList();
        }

        // My cards lie in the two rows at the bottom.
        public static List<(string Face, int X, int Y)> Mine(string screen)
        {
            return Cards(screen).Where(c => c.Y >= 620).ToList();
        }

        // Plays the hand on the table to its end as a user would: passes the first three cards where the hand passes,
        // then on each turn drags my cards to the centre until one is taken. Returns the screen with the scoreboard.
        public string PlayHand(int hand)
        {
            string[] directions = { "pass left", "pass right", "pass across", null };
            string[] receivers = { "West", "East", "North" };
            string shown = Show();
            if (directions[hand % 4] == null)
                Assert.DoesNotContain("\"Pass\"", shown);
            else
            {
                Assert.Contains(directions[hand % 4], shown);
                List<string> passed = Mine(shown).Take(3).Select(c => c.Face).ToList();
                foreach (string face in passed)
                    Do("tap " + face);
                Do("tap Pass");
                // The receiver may have led one of them at once.
                List<string> received = Hand(Seat(receivers[hand % 4])).Concat(Field<CenterPiece>(Table, "centerPiece").GetCards()).Select(Face).ToList();
                Assert.All(passed, face => Assert.Contains(face, received));
            }
            for (int i = 0; i < 500; i++)
            {
                shown = Show();
                if (shown.Contains("\"Next Round\"") || shown.Contains("\"Return home\""))
                    return shown;
                foreach (var card in Mine(shown))
                {
                    Do("drag " + card.Face + " 200 400");
                    if (!Mine(Show()).Any(c => c.Face == card.Face))
                        break;
                }
                Do("wait 0.5");
            }
            throw new InvalidOperationException("The hand did not end.");
        }
    }
}
