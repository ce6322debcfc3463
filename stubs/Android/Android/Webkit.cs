// Stand-in for Mono.Android (Android.Webkit): what a page in a WebView tells the app through its chrome client
// (console lines) and the scripts the app runs in the page, written from this app's calls.
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Webkit
{
    public partial class WebView
    {
        private WebChromeClient chromeClient;

        /// <summary>The scripts the app ran in the page, oldest first.</summary>
        public List<string> Scripts { get; } = new List<string>();

        public void SetWebChromeClient(WebChromeClient client) => chromeClient = client;

        public void EvaluateJavascript(string script, IValueCallback resultCallback) => Scripts.Add(script);

        /// <summary>The page writes a line to its console (the device delivers it on the UI thread).</summary>
        public void PageConsole(string message) => chromeClient?.OnConsoleMessage(new ConsoleMessage(message, Url, 0, ConsoleMessage.MessageLevel.Log));
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public virtual bool OnConsoleMessage(ConsoleMessage consoleMessage) => false;
    }

    public class ConsoleMessage : Java.Lang.Object
    {
        public enum MessageLevel { Tip = 0, Log = 1, Warning = 2, Error = 3, Debug = 4 }

        private readonly string message, sourceId;
        private readonly int lineNumber;
        private readonly MessageLevel level;

        public ConsoleMessage(string message, string sourceId, int lineNumber, MessageLevel messageLevel)
        {
            this.message = message;
            this.sourceId = sourceId;
            this.lineNumber = lineNumber;
            level = messageLevel;
        }

        public string Message() => message;
        public string SourceId() => sourceId;
        public int LineNumber() => lineNumber;
        public MessageLevel InvokeMessageLevel() => level;
    }

    public interface IValueCallback : IJavaObject
    {
        void OnReceiveValue(Java.Lang.Object value);
    }
}
