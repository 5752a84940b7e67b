// Stands in for the phone: the app's isolated storage settings, kept in a file of the device's storage folder, so
// that what Save writes is there at the next start.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace System.IO.IsolatedStorage
{
    public class IsolatedStorageSettings
    {
        private static string path;
        private static IsolatedStorageSettings applicationSettings;
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        // Each line holds a key, its value's type and the value.
        private IsolatedStorageSettings()
        {
            if (File.Exists(path))
            {
                foreach (string[] line in File.ReadAllLines(path).Select(line => line.Split('\t')))
                    values[line[0]] = Convert.ChangeType(line[2], Type.GetType(line[1]), CultureInfo.InvariantCulture);
            }
        }

        public static IsolatedStorageSettings ApplicationSettings => applicationSettings ??= new IsolatedStorageSettings();

        public object this[string key]
        {
            get => values[key];
            set => values[key] = value;
        }

        public bool Contains(string key)
        {
            return values.ContainsKey(key);
        }

        public void Add(string key, object value)
        {
            values.Add(key, value);
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, values.Select(v => v.Key + "\t" + v.Value.GetType().FullName + "\t" + Convert.ToString(v.Value, CultureInfo.InvariantCulture)));
        }

        internal static void Open(string folder)
        {
            path = Path.Combine(folder, "ApplicationSettings");
            applicationSettings = null;
        }
    }
}
