using Android.Content;
using NewLoyalty.Interface;

namespace NewLoyalty.Droid.Application.Utility.Boot
{
    /// <summary>
    /// The app's settings in its SharedPreferences; strings written with the crypto flag are
    /// encrypted as StorageManager does for files.
    /// </summary>
    public class PreferencesManager : ISharedSettingsManager
    {
        private const string PREFERENCES_NAME = "NewLoyalty";

        private static ISharedPreferences Preferences => Android.App.Application.Context.GetSharedPreferences(PREFERENCES_NAME, FileCreationMode.Private);

        public bool GetBoolean(string key, bool defValue = false) => Preferences.GetBoolean(key, defValue);

        public int GetInt(string key, int defValue = 0) => Preferences.GetInt(key, defValue);

        public long GetLong(string key, long defValue = 0) => Preferences.GetLong(key, defValue);

        /// <summary>
        /// A missing key gives an empty string, which the callers parse or compare as they are.
        /// </summary>
        public string GetString(string key, bool crypto = true)
        {
            var value = Preferences.GetString(key, string.Empty);
            return crypto && !string.IsNullOrEmpty(value) ? StorageManager.DecryptText(value) : value;
        }

        public bool Set(string key, bool value) => Preferences.Edit().PutBoolean(key, value).Commit();

        public bool Set(string key, int value) => Preferences.Edit().PutInt(key, value).Commit();

        public bool Set(string key, long value) => Preferences.Edit().PutLong(key, value).Commit();

        /// <summary>
        /// An empty value is kept as it is, so it reads back empty with either flag.
        /// </summary>
        public bool Set(string key, string value, bool crypto = true)
        {
            return Preferences.Edit().PutString(key, crypto && !string.IsNullOrEmpty(value) ? StorageManager.EncryptText(value) : value).Commit();
        }
    }
}
