using System;
using Firebase.Crashlytics;
using NewLoyalty.Interface;

namespace NewLoyalty.Droid.Application.Utility.Boot
{
    /// <summary>
    /// Crash reporting through Firebase Crashlytics: the user's id, name and e-mail as its user id and
    /// custom keys, messages as its log, the recorded errors as non-fatal exceptions.
    /// </summary>
    public class CrashLytics : ICrashLytics
    {
        public void Log(string message) => FirebaseCrashlytics.Instance.Log(message);

        public void SetUserID(string userID) => FirebaseCrashlytics.Instance.SetUserId(userID);

        public void SetUserName(string userName) => FirebaseCrashlytics.Instance.SetCustomKey("userName", userName);

        public void SetEMail(string email) => FirebaseCrashlytics.Instance.SetCustomKey("email", email);

        public void RecordException(Exception exception) => FirebaseCrashlytics.Instance.RecordException(Java.Lang.Throwable.FromException(exception));
    }
}
