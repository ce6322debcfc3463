using System;
using Android.Content;
using AndroidX.Biometric;
using AndroidX.Fragment.App;
using NewLoyalty.Droid.Application.Utility.Boot;
using NewLoyalty.Helper;
using NewLoyalty.Managers;

namespace NewLoyalty.Droid.Application.Utility
{
    /// <summary>
    /// Biometric sign-in on this device: whether the platform has a sensor it can use, the
    /// "localauthattivato" flag of the "biometricsAbilitato" preferences (read by the entry, log-in
    /// and home screens), the credentials it signs in with and the platform's biometric prompt.
    /// </summary>
    public static class LocalAuthentication
    {
        private const string PREFERENCES = "biometricsAbilitato";
        private const string ACTIVE = "localauthattivato";
        private const string USERNAME = "username";
        private const string PASSWORD = "password";

        private static ISharedPreferences Preferences(Context context) => context.GetSharedPreferences(PREFERENCES, FileCreationMode.Private);

        public static bool IsAvailable(Context context)
        {
            return BiometricManager.From(context).CanAuthenticate(BiometricManager.Authenticators.BiometricStrong) == BiometricManager.BiometricSuccess;
        }

        public static bool IsActive(Context context) => Preferences(context).GetBoolean(ACTIVE, false);

        /// <summary>
        /// Turning biometric sign-in off forgets the credentials it used.
        /// </summary>
        public static void SetActive(Context context, bool active)
        {
            var editor = Preferences(context).Edit().PutBoolean(ACTIVE, active);
            if (!active)
                editor.Remove(USERNAME).Remove(PASSWORD);
            editor.Commit();
        }

        /// <summary>
        /// The credentials of the last log-in with the password, encrypted as the app's settings are.
        /// </summary>
        public static void SaveCredentials(Context context, string username, string password)
        {
            Preferences(context).Edit().PutString(USERNAME, StorageManager.EncryptText(username)).PutString(PASSWORD, StorageManager.EncryptText(password)).Commit();
        }

        /// <summary>
        /// Null when none were kept.
        /// </summary>
        public static string[] Credentials(Context context)
        {
            var username = Preferences(context).GetString(USERNAME, null);
            var password = Preferences(context).GetString(PASSWORD, null);
            return string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password) ? null
                : new[] { StorageManager.DecryptText(username), StorageManager.DecryptText(password) };
        }

        /// <summary>
        /// Shows the platform's biometric prompt; the outcome comes back on the UI thread, an error
        /// with its BiometricPrompt code (ErrorLockout after too many unknown fingers).
        /// </summary>
        public static void Prompt(FragmentActivity activity, Action succeeded, Action<int> failed)
        {
            var info = new BiometricPrompt.PromptInfo.Builder()
                .SetTitle(Constants.TITLE_ANDROID)
                .SetDescription(Constants.DESCRIPTION_ANDROID)
                .SetNegativeButtonText(SessionManager.Instance.AppConfig?.app?.CtaChiudiAlert)
                .Build();
            new BiometricPrompt(activity, new Callback(succeeded, failed)).Authenticate(info);
        }

        private class Callback : BiometricPrompt.AuthenticationCallback
        {
            private readonly Action succeeded;
            private readonly Action<int> failed;

            public Callback(Action succeeded, Action<int> failed)
            {
                this.succeeded = succeeded;
                this.failed = failed;
            }

            public override void OnAuthenticationSucceeded(BiometricPrompt.AuthenticationResult result) => succeeded();

            public override void OnAuthenticationError(int errorCode, Java.Lang.ICharSequence errString) => failed(errorCode);
        }
    }
}
