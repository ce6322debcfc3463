using System;
using NewLoyalty.Helper;
using Newtonsoft.Json;

namespace NewLoyalty.Utils
{
    /// <summary>
    /// The app's log, written to the console (standard error) while console logging is enabled.
    /// Objects such as requests and responses are written as JSON.
    /// </summary>
    public static class Logger
    {
        public static void Log(string text)
        {
            LogToConsole(text);
        }

        public static void Log(Exception exception)
        {
            LogToConsole(exception?.ToString());
        }

        public static void Log(object value)
        {
            if (value is string || value is Exception || value == null)
            {
                LogToConsole(value?.ToString());
                return;
            }
            try
            {
                LogToConsole(JsonConvert.SerializeObject(value));
            }
            catch (Exception)
            {
                LogToConsole(value.ToString());
            }
        }

        public static void LogToConsole(string text)
        {
            if (Constants.IsConsoleLogEnabled)
            {
                Console.Error.WriteLine("[NewLoyalty] " + text);
            }
        }
    }
}
