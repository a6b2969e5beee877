// Stand-in for Windows Phone 7.1: the app's isolated storage settings, kept in a file in the
// app's folder (IsolatedStore/ApplicationSettings.json), read at first use and written by Save,
// which the phone calls when the app is deactivated or closed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace System.IO.IsolatedStorage
{
    public class IsolatedStorageSettings : Dictionary<string, object>
    {
        internal static string File = Path.Combine(AppContext.BaseDirectory, "IsolatedStore", "ApplicationSettings.json");
        public static IsolatedStorageSettings ApplicationSettings = Load();

        public bool Contains(string key) => ContainsKey(key);

        static IsolatedStorageSettings Load()
        {
            var settings = new IsolatedStorageSettings();
            if (IO.File.Exists(File))
                foreach (var entry in JsonSerializer.Deserialize<Dictionary<string, string[]>>(IO.File.ReadAllText(File)))
                    settings[entry.Key] = Convert.ChangeType(entry.Value[1], Type.GetType(entry.Value[0]), CultureInfo.InvariantCulture);
            return settings;
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(File));
            IO.File.WriteAllText(File, JsonSerializer.Serialize(this.ToDictionary(e => e.Key,
                e => new[] { e.Value.GetType().FullName, Convert.ToString(e.Value, CultureInfo.InvariantCulture) })));
        }
    }
}
