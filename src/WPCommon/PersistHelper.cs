using System.IO.IsolatedStorage;

namespace WPCommon
{
    /// <summary>
    /// Reads and writes the application's settings in isolated storage.
    /// </summary>
    public static class PersistHelper
    {
        /// <summary>
        /// The stored value, or defaultValue when nothing is stored under the key.
        /// </summary>
        public static T LoadSettingFromStorage<T>(string key, T defaultValue)
        {
            IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;
            return settings.Contains(key) ? (T)settings[key] : defaultValue;
        }

        /// <summary>
        /// Stores the value and saves the settings at once.
        /// </summary>
        public static void SaveSettingToStorage(string key, object value)
        {
            IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;
            settings[key] = value;
            settings.Save();
        }
    }
}
