/*
 * Keeps counts of games played and won in the application's isolated storage settings, saving
 * after every change.
 */
using System.IO.IsolatedStorage;

namespace Hearts
{
    public class Statistics
    {
        private IsolatedStorageSettings stats;

        private static string s_wins="wins";
        private static string s_games="games";

        public Statistics()
        {
            stats = IsolatedStorageSettings.ApplicationSettings;

            
            
            // Both keys are seeded with boxed int zeros only when the wins key is missing, so the
            // int casts in the getters succeed from the first run.
            if (!stats.Contains(s_wins))
            {
                stats.Add(s_wins, 0);
                stats.Add(s_games, 0);
                stats.Save();
            }
            
        }

        public void LostGame()
        {
            IncrementCount(s_games);
        }

        /// <summary>
        /// A win counts as a game played as well.
        /// </summary>
        public void WonGame()
        {
            IncrementCount(s_games);
            IncrementCount(s_wins);
        }

        /// <summary>
        /// Reads the stored value, adds one, writes it back and saves at once so the count
        /// persists.
        /// </summary>
        private void IncrementCount(string key)
        {
            int value = (int)stats[key];

            value++;

            stats[key] = value;
            stats.Save();
        }

        internal int GetWinCount()
        {
            return (int)stats[s_wins];
        }

        internal int GetGameCount()
        {
            return (int)stats[s_games];
        }

        /// <summary>
        /// Sets both counts to zero and saves them.
        /// </summary>
        internal void Reset()
        {
            stats[s_wins] = 0;
            stats[s_games] = 0;

            stats.Save();
        }
    }
}
