using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Threading;
using Android.Host;
using NewLoyalty.Droid.Application.Core;
using NewLoyalty.Home.Presenter;
using NewLoyalty.Managers;
using Xunit;

// The device stand-in keeps one app per process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NewLoyalty.Tests
{
    /// <summary>
    /// The backend replacement in its own process on a free 127.0.0.1 port, with its log.
    /// </summary>
    public sealed class BackendProcess : IDisposable
    {
        private Process process;
        private readonly List<string> log = new List<string>();
        private readonly string arguments;

        public string Url { get; }

        public BackendProcess() : this(null) { }

        /// <summary>
        /// A backend whose app configuration (data/conf.json) is a copy changed by editConf.
        /// </summary>
        public static BackendProcess WithConf(Action<JsonObject> editConf) => new BackendProcess(editConf);

        private BackendProcess(Action<JsonObject> editConf)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var configuration = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar)).Parent.Name;
            var bin = Path.Combine(RepoRoot(), "stubs", "Backend", "bin", configuration, "net10.0");
            arguments = $"\"{Path.Combine(bin, "Backend.dll")}\" --urls {Url}";
            if (editConf != null)
            {
                var data = Directory.CreateTempSubdirectory("newloyalty-data").FullName;
                foreach (var file in Directory.GetFiles(Path.Combine(bin, "data")))
                    File.Copy(file, Path.Combine(data, Path.GetFileName(file)));
                var conf = JsonNode.Parse(File.ReadAllText(Path.Combine(data, "conf.json"))).AsObject();
                editConf(conf);
                File.WriteAllText(Path.Combine(data, "conf.json"), conf.ToJsonString());
                arguments += $" --data \"{data}\"";
            }
            Start();
        }

        /// <summary>
        /// Stops the backend and starts it again on the same address: its sessions are gone.
        /// </summary>
        public void Restart()
        {
            Dispose();
            Start();
        }

        private void Start()
        {
            var start = new ProcessStartInfo("dotnet", arguments) { RedirectStandardOutput = true, RedirectStandardError = true };
            process = Process.Start(start);
            process.OutputDataReceived += (s, e) => { lock (log) log.Add(e.Data); };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            using var client = new System.Net.Http.HttpClient();
            for (var i = 0; i < 100; i++)
            {
                try
                {
                    client.GetAsync(Url).Wait();
                    return;
                }
                catch (AggregateException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new InvalidOperationException("the backend did not start: " + arguments);
        }

        /// <summary>
        /// Waits up to two seconds for a log line containing the text.
        /// </summary>
        public bool Logged(string text)
        {
            for (var i = 0; i < 20; i++, Thread.Sleep(100))
            {
                lock (log)
                {
                    if (log.Exists(l => l != null && l.Contains(text)))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The last one-time code the backend sent to the contact (its log line "OTP code to contact"),
        /// waiting up to two seconds; null when none.
        /// </summary>
        public string Otp(string contact)
        {
            var sent = new System.Text.RegularExpressions.Regex(@"OTP (\d{6}) to " + System.Text.RegularExpressions.Regex.Escape(contact) + " ");
            for (var i = 0; i < 20; i++, Thread.Sleep(100))
            {
                lock (log)
                {
                    var last = log.FindLast(l => l != null && sent.IsMatch(l));
                    if (last != null)
                        return sent.Match(last).Groups[1].Value;
                }
            }
            return null;
        }

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
        }

        private static string RepoRoot()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "NewLoyalty.sln")))
                dir = dir.Parent;
            return dir.FullName;
        }
    }

    /// <summary>
    /// The app started on the device stand-in, as the host starts it, against a backend address and
    /// a device data folder (a new one unless given, i.e. a first install).
    /// </summary>
    public sealed class AppSession
    {
        public Device Device { get; }

        public string DataDir { get; }

        public string StartScreen { get; }

        public AppSession(string backendUrl, string dataDir = null)
        {
            // Each start is a new process: the app's singletons start empty.
            foreach (var type in new[] { typeof(SessionManager), typeof(HomePresenter), typeof(NewLoyalty.Rest.BackgroundRequest) })
                type.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            ((System.Collections.IDictionary)typeof(NewLoyalty.Utils.ClickManager).GetField("lastClicks", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            DataDir = dataDir ?? Directory.CreateTempSubdirectory("newloyalty-device").FullName;
            Environment.SetEnvironmentVariable("NEWLOYALTY_DATA_DIR", DataDir);
            Environment.SetEnvironmentVariable("NEWLOYALTY_BACKEND_URL", backendUrl);
            Device = new Device(typeof(MainApplication).Assembly);
            Device.Start();
            StartScreen = Run("screen");
        }

        /// <summary>
        /// The screen once it shows the text, polling for up to ten seconds (backend answers arrive
        /// later on a loaded machine); the last screen otherwise.
        /// </summary>
        public string WaitFor(string text) => WaitUntil(screen => screen.Contains(text));

        /// <summary>
        /// The screen once it meets the condition, polling for up to ten seconds; the last screen otherwise.
        /// </summary>
        public string WaitUntil(Func<string, bool> condition)
        {
            var screen = Run("screen");
            for (var i = 0; i < 40 && !condition(screen); i++)
                screen = Run("wait 250", "screen");
            return screen;
        }

        /// <summary>
        /// Runs host commands, one per line, and returns their output; a crash fails the test. Each command
        /// waits until the app is idle; a presenter takes one tap a second (ClickManager), hence "wait 1000"
        /// between two taps of one presenter.
        /// </summary>
        public string Run(params string[] commands)
        {
            var output = string.Join("", Array.ConvertAll(commands, Device.Execute));
            Assert.True(Device.Crash == null, Device.CrashReport());
            return output;
        }
    }
}
