// Stand-in for AndroidX.Biometric (Xamarin.AndroidX.Biometric), written from this app's calls: the device's
// biometric sensor and the system's biometric prompt. The sensor is a device setting: a file named "fingerprint"
// in NEWLOYALTY_DATA_DIR gives the device a fingerprint sensor with a finger enrolled; without it the device has
// none. The prompt shows as a dialog (its negative button and back cancel it); the host command
// "biometric ok|fail" puts a recognised or an unknown finger on the sensor. Five unknown fingers lock the sensor
// out for 30 seconds, as Android does.
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content;
using Android.Runtime;
using AndroidX.Fragment.App;

namespace AndroidX.Biometric
{
    public class BiometricManager : Java.Lang.Object
    {
        public const int BiometricSuccess = 0;
        public const int BiometricErrorNoHardware = 12;

        public static class Authenticators
        {
            public const int BiometricStrong = 15;
            public const int BiometricWeak = 255;
        }

        public static BiometricManager From(Context context) => new BiometricManager();

        public int CanAuthenticate(int authenticators) => HasSensor ? BiometricSuccess : BiometricErrorNoHardware;

        internal static bool HasSensor => File.Exists(Path.Combine(DeviceRuntime.DataDir, "fingerprint"));
    }

    public class BiometricPrompt : Java.Lang.Object
    {
        public const int ErrorLockout = 7;
        public const int ErrorUserCanceled = 10;
        public const int ErrorHwNotPresent = 12;
        public const int ErrorNegativeButton = 13;

        private const int MaxFailures = 5;
        private static int failures;
        private static DateTime lockedUntil;

        private readonly FragmentActivity activity;
        private readonly AuthenticationCallback callback;

        static BiometricPrompt() => DeviceRuntime.Resetting += () => { failures = 0; lockedUntil = DateTime.MinValue; };

        public BiometricPrompt(FragmentActivity activity, AuthenticationCallback callback)
        {
            this.activity = activity;
            this.callback = callback;
        }

        public void Authenticate(PromptInfo info)
        {
            DeviceRuntime.CheckUiThread("Must be called from the main thread");
            if (!BiometricManager.HasSensor)
                Error(ErrorHwNotPresent, "Hardware non disponibile.");
            else if (DateTime.UtcNow < lockedUntil)
                Error(ErrorLockout, "Troppi tentativi. Riprova più tardi.");
            else
                new PromptDialog(activity, info, this).Show();
        }

        private void Error(int code, string text) => DeviceRuntime.Post(() => callback.OnAuthenticationError(code, new Java.Lang.String(text)));

        public class AuthenticationResult : Java.Lang.Object { }

        public abstract class AuthenticationCallback : Java.Lang.Object
        {
            public virtual void OnAuthenticationSucceeded(AuthenticationResult result) { }
            public virtual void OnAuthenticationFailed() { }
            public virtual void OnAuthenticationError(int errorCode, Java.Lang.ICharSequence errString) { }
        }

        public class PromptInfo : Java.Lang.Object
        {
            internal string Title, Description, NegativeButtonText;

            public class Builder : Java.Lang.Object
            {
                private readonly PromptInfo info = new PromptInfo();
                public Builder SetTitle(string title) { info.Title = title; return this; }
                public Builder SetDescription(string description) { info.Description = description; return this; }
                public Builder SetNegativeButtonText(string text) { info.NegativeButtonText = text; return this; }
                public PromptInfo Build() => info;
            }
        }

        /// <summary>The system's prompt over the activity, answered by the sensor (Touch) or cancelled.</summary>
        public sealed class PromptDialog : Dialog
        {
            private readonly PromptInfo info;
            private readonly BiometricPrompt prompt;

            internal PromptDialog(Context context, PromptInfo info, BiometricPrompt prompt) : base(context)
            {
                this.info = info;
                this.prompt = prompt;
                CancelEvent += (s, e) => prompt.Error(ErrorUserCanceled, "Operazione annullata dall'utente.");
            }

            public override string ScreenTitle => info.Title;
            public override string ScreenMessage => info.Description;
            public override IList<string> ScreenButtons => new[] { info.NegativeButtonText };

            public override bool TapButton(string text)
            {
                if (!string.Equals(text?.Trim(), info.NegativeButtonText?.Trim(), StringComparison.OrdinalIgnoreCase))
                    return false;
                Dismiss();
                prompt.Error(ErrorNegativeButton, info.NegativeButtonText);
                return true;
            }

            /// <summary>A finger on the sensor: recognised or not.</summary>
            public void Touch(bool recognised)
            {
                if (recognised)
                {
                    failures = 0;
                    Dismiss();
                    DeviceRuntime.Post(() => prompt.callback.OnAuthenticationSucceeded(new AuthenticationResult()));
                    return;
                }
                DeviceRuntime.Post(prompt.callback.OnAuthenticationFailed);
                if (++failures < MaxFailures)
                    return;
                failures = 0;
                lockedUntil = DateTime.UtcNow.AddSeconds(30);
                Dismiss();
                prompt.Error(ErrorLockout, "Troppi tentativi. Riprova più tardi.");
            }
        }
    }
}
