// Stand-in for the phone's System.IO.IsolatedStorage.IsolatedStorageSettings: the application's
// settings, a dictionary kept in a file of .NET's own isolated store and written on Save().
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace System.IO.IsolatedStorage
{
    public sealed class IsolatedStorageSettings : Dictionary<string, object>
    {
        private const string FileName = "__ApplicationSettings";
        private static IsolatedStorageSettings applicationSettings;

        public static IsolatedStorageSettings ApplicationSettings
        {
            get { return applicationSettings ?? (applicationSettings = Load()); }
        }

        /// <summary>A new start of the app reads the settings from the store again.</summary>
        internal static void Reset()
        {
            applicationSettings = null;
        }

        private static IsolatedStorageSettings Load()
        {
            var settings = new IsolatedStorageSettings();
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (!store.FileExists(FileName)) return settings;
                using (var stream = store.OpenFile(FileName, FileMode.Open))
                    foreach (XElement setting in XElement.Load(stream).Elements())
                        settings[(string)setting.Attribute("Key")] = Convert.ChangeType(setting.Value, Type.GetType((string)setting.Attribute("Type")), CultureInfo.InvariantCulture);
            }
            return settings;
        }

        public bool Contains(string key)
        {
            return ContainsKey(key);
        }

        public void Save()
        {
            // Each value is written as invariant text and read back through Convert.ChangeType, so
            // only convertible types such as numbers, strings and booleans survive a restart,
            // while the phone's settings serialize any data-contract type.
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var stream = store.OpenFile(FileName, FileMode.Create))
                new XElement("Settings", this.Select(s => new XElement("Setting", new XAttribute("Key", s.Key),
                    new XAttribute("Type", s.Value.GetType().FullName), Convert.ToString(s.Value, CultureInfo.InvariantCulture)))).Save(stream);
        }
    }
}
