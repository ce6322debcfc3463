// Stand-in for Mono.Android (Android.Webkit), written from this app's calls: a web view that runs nothing and fetches
// only from the backend replacement (NEWLOYALTY_BACKEND_URL), for the redirects its pages answer with. It records
// what the app loads (url, method, posted body, html) and the scripts it evaluates, for the device's screen. What a
// page would send back (a call to an interface the app registered, a navigation to a url) comes from the device's
// "page" command through Deliver; a line the page writes to its console (a call page's progress,
// see the device's VoiceCall) reaches the app's chrome client through PageConsole.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Webkit
{
    /// <summary>Marks the methods of a registered interface object that the page may call.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class JavascriptInterfaceAttribute : Attribute { }

    public interface IValueCallback : IJavaObject
    {
        void OnReceiveValue(Java.Lang.Object value);
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
        public bool DomStorageEnabled { get; set; }
    }

    public class WebViewClient : Java.Lang.Object
    {
        /// <summary>True when the app takes the navigation over; false lets the web view load the url.</summary>
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon) { }
        public virtual void OnPageFinished(WebView view, string url) { }
        public virtual void OnReceivedError(WebView view, ClientError errorCode, string description, string failingUrl) { }
    }

    public enum ClientError
    {
        HostLookup = -2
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

    public class WebView : View
    {
        /// <summary>One load: the url, GET, POST (with its body) or DATA (html handed over by the app).</summary>
        private sealed class Page
        {
            public string Url, Method, Body, Html;
        }

        private readonly Dictionary<string, Java.Lang.Object> interfaces = new Dictionary<string, Java.Lang.Object>();
        private readonly List<Page> history = new List<Page>();
        private WebViewClient client = new WebViewClient();
        private WebChromeClient chromeClient;

        public WebView(Context context) : base(context) { }
        public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public WebSettings Settings { get; } = new WebSettings();
        public string Url => history.LastOrDefault()?.Url;
        /// <summary>The form posted to load the current page (PostUrl), or null.</summary>
        public string PostBody => history.LastOrDefault()?.Body;

        /// <summary>The scripts the app evaluated in the page, oldest first.</summary>
        public List<string> Evaluated { get; } = new List<string>();

        public void SetWebViewClient(WebViewClient client) => this.client = client ?? new WebViewClient();
        public void AddJavascriptInterface(Java.Lang.Object obj, string name) => interfaces[name] = obj;
        public void SetWebChromeClient(WebChromeClient client) => chromeClient = client;

        /// <summary>The page writes a line to its console (delivered on the UI thread).</summary>
        public void PageConsole(string message) => chromeClient?.OnConsoleMessage(new ConsoleMessage(message, Url, 0, ConsoleMessage.MessageLevel.Log));

        /// <summary>A "javascript:" url is a script run in the current page, as on Android.</summary>
        public void LoadUrl(string url)
        {
            if (url != null && url.StartsWith("javascript:", StringComparison.Ordinal))
                EvaluateJavascript(url, null);
            else
                Load(new Page { Url = url, Method = "GET" });
        }

        public void PostUrl(string url, byte[] postData) => Load(new Page { Url = url, Method = "POST", Body = Encoding.UTF8.GetString(postData ?? new byte[0]) });

        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
            => Load(new Page { Url = baseUrl ?? "about:blank", Method = "DATA", Html = data ?? "" });

        /// <summary>Recorded, not run: the script's value is always null.</summary>
        public void EvaluateJavascript(string script, IValueCallback resultCallback)
        {
            CheckThread();
            Evaluated.Add(script);
            if (resultCallback != null)
                DeviceRuntime.Post(() => resultCallback.OnReceiveValue(null));
        }

        public bool CanGoBack() => history.Count > 1;

        public void GoBack()
        {
            if (CanGoBack())
                history.RemoveAt(history.Count - 1);
        }

        public void ClearHistory() => history.RemoveRange(0, Math.Max(0, history.Count - 1));

        /// <summary>
        /// A GET of a page at the backend replacement's address is asked for; when it answers with a redirect, the url
        /// it sends to goes to the client as in a real web view, and is loaded unless the client takes it over. A
        /// redirect to an address outside the backend's cannot be reached: the client gets a load error. Any other
        /// page loads nothing.
        /// </summary>
        private void Load(Page page, bool redirected = false)
        {
            CheckThread();
            history.Add(page);
            DeviceRuntime.Post(() =>
            {
                string backend = Environment.GetEnvironmentVariable("NEWLOYALTY_BACKEND_URL");
                bool atBackend = !string.IsNullOrEmpty(backend) && page.Url.StartsWith(backend, StringComparison.Ordinal);
                client.OnPageStarted(this, page.Url, null);
                if (redirected && !atBackend)
                    client.OnReceivedError(this, ClientError.HostLookup, "net::ERR_NAME_NOT_RESOLVED", page.Url);
                client.OnPageFinished(this, page.Url);
                string location = atBackend && page.Method == "GET" ? RedirectOf(page.Url) : null;
                if (location != null && !client.ShouldOverrideUrlLoading(this, location))
                    Load(new Page { Url = location, Method = "GET" }, true);
            });
        }

        private static string RedirectOf(string url)
        {
            using var http = new System.Net.Http.HttpClient(new System.Net.Http.HttpClientHandler { AllowAutoRedirect = false });
            try
            {
                var answer = http.GetAsync(url).Result;
                return (int)answer.StatusCode / 100 == 3 ? answer.Headers.Location?.OriginalString : null;
            }
            catch (AggregateException)
            {
                return null;
            }
        }

        /// <summary>What the screen shows: the page loaded, the last script evaluated and the interfaces registered.</summary>
        public string ScreenText
        {
            get
            {
                var page = history.LastOrDefault();
                var text = page == null ? "(nothing loaded)" : page.Method + " " + page.Url
                    + (page.Body != null ? " body=\"" + page.Body + "\"" : "") + (page.Html != null ? " html=" + page.Html.Length + " chars" : "");
                if (Evaluated.Count > 0)
                {
                    var last = Evaluated[Evaluated.Count - 1];
                    text += " evaluated=" + Evaluated.Count + " last=\"" + (last.Length > 300 ? last.Substring(0, 300) + "..." : last) + "\"";
                }
                return text + (interfaces.Count > 0 ? " js=" + string.Join(",", interfaces.Keys) : "");
            }
        }

        /// <summary>
        /// What the page sends: "url URL" navigates (the client may take it over), "js NAME.METHOD ARG | ARG ..." calls
        /// a method of the interface registered as NAME on the page's bridge thread, as a page's script would. Call it
        /// off the UI thread. Returns an error line, or "".
        /// </summary>
        public static string Deliver(WebView view, string command)
        {
            var parts = command.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length >= 2 && parts[0] == "url")
            {
                DeviceRuntime.Invoke(() =>
                {
                    if (!view.client.ShouldOverrideUrlLoading(view, parts[1]))
                        view.Load(new Page { Url = parts[1], Method = "GET" });
                });
                return "";
            }
            if (parts.Length < 2 || parts[0] != "js" || !parts[1].Contains('.'))
                return "error: page url URL | page js NAME.METHOD [ARG | ARG ...]\n";
            var name = parts[1].Substring(0, parts[1].IndexOf('.'));
            var methodName = parts[1].Substring(name.Length + 1);
            // Arguments are parted by a "|" standing alone between spaces; an empty one is nothing between two.
            var args = parts.Length > 2 ? Regex.Split(parts[2], @"\s*(?<=^|\s)\|(?=\s|$)\s*") : new string[0];
            if (!view.interfaces.TryGetValue(name, out var target))
                return "error: the page has no interface '" + name + "'" + (view.interfaces.Count > 0 ? " (it has " + string.Join(", ", view.interfaces.Keys) + ")" : "") + "\n";
            var method = target.GetType().GetMethods().FirstOrDefault(m => m.GetCustomAttribute<JavascriptInterfaceAttribute>() != null
                && (m.GetCustomAttribute<Java.Interop.ExportAttribute>()?.Name ?? m.Name) == methodName && m.GetParameters().Length == args.Length);
            if (method == null)
                return "error: '" + name + "' has no method " + methodName + " taking " + args.Length + " arguments\n";
            var values = method.GetParameters().Select((p, i) => p.ParameterType == typeof(string) ? args[i] : Convert.ChangeType(args[i], p.ParameterType)).ToArray();
            var bridge = new Thread(() =>
            {
                try { method.Invoke(target, values); }
                catch (Exception e) { DeviceRuntime.ReportCrash(e); }
            }) { Name = "JavaBridge" };
            bridge.Start();
            bridge.Join();
            return "";
        }
    }
}
