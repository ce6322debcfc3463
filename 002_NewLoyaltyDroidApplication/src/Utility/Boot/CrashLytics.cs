using System;
using NewLoyalty.Interface;
using NewLoyalty.Utils;

namespace NewLoyalty.Droid.Application.Utility.Boot
{
    /// <summary>
    /// Crash reporting: the user's identity and the recorded errors go to the app's log, where a
    /// crash reporter would pick them up.
    /// </summary>
    public class CrashLytics : ICrashLytics
    {
        public void Log(string message) => Logger.Log("CRASHLYTICS " + message);

        public void SetUserID(string userID) => Log("userId=" + userID);

        public void SetUserName(string userName) => Log("userName=" + userName);

        public void SetEMail(string email) => Log("email=" + email);

        public void RecordException(Exception exception) => Log(exception?.ToString());
    }
}
