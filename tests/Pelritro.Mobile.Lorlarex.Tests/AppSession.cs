using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Phone;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Pelritro.Mobile.Lorlarex.Tests
{
    /// <summary>A stand-in server of stubs/ run as its own process on a loopback port.</summary>
    public sealed class Server : IDisposable
    {
        /// <summary>
        /// This is the name of the test output's parent folder, for example "Debug" for
        /// bin/Debug/net10.0. Restart uses it to find the stub build of the same configuration.
        /// </summary>
        static readonly string Configuration = new DirectoryInfo(AppContext.BaseDirectory).Parent!.Name;
        public static readonly string Root = FindRoot();
        /// <summary>
        /// Started on first use and reused by every AppSession that is given no server of its own.
        /// </summary>
        public static readonly Lazy<Server> Backend = new Lazy<Server>(() => Start("Backend"));
        public static readonly Lazy<Server> Iotbox = new Lazy<Server>(() => Start("Iotbox"));

        readonly string _name;
        readonly string[] _args;
        readonly List<string> _lines = new List<string>();
        Process _process;
        /// <summary>
        /// The index of the first output line Printed has not searched yet. Advancing it past a
        /// match makes each printed line match at most once.
        /// </summary>
        int _read;

        Server(string name, int port, string[] args)
        {
            _name = name;
            _args = args;
            Url = $"http://127.0.0.1:{port}";
            Folder = Directory.CreateTempSubdirectory(name).FullName;
        }

        public string Url { get; }
        public string Folder { get; }
        /// <summary>
        /// Returns a copy taken under the lock, because OutputDataReceived adds lines from another
        /// thread.
        /// </summary>
        public IReadOnlyList<string> Lines { get { lock (_lines) return _lines.ToList(); } }

        public static Server Start(string name, params string[] args)
        {
            // Port 0 lets the system pick a free port. The listener is stopped again so the server
            // process can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var server = new Server(name, port, args);
            server.Restart();
            return server;
        }

        /// <summary>Starts the server again on the same port, with its in-memory state new.</summary>
        public void Restart()
        {
            // Any running process is killed first, so the same port is free again.
            Stop();
            var bin = Path.Combine(Root, "stubs", _name, "bin", Configuration, "net10.0");
            var info = new ProcessStartInfo("dotnet") { WorkingDirectory = Folder, RedirectStandardOutput = true };
            // The arguments are the stub's dll, the host's --urls and --contentRoot, then the
            // extra arguments given to Start, such as --AppVersions:Android=1.1.0.
            foreach (var arg in new[] { Path.Combine(bin, _name + ".dll"), "--urls", Url, "--contentRoot", bin }.Concat(_args))
                info.ArgumentList.Add(arg);
            _process = Process.Start(info)!;
            _process.OutputDataReceived += (_, e) => { if (e.Data != null) lock (_lines) _lines.Add(e.Data); };
            _process.BeginOutputReadLine();
            // Each Restart adds another handler. Each one calls Stop, which skips a process that
            // has already exited.
            AppDomain.CurrentDomain.ProcessExit += (_, _) => Stop();
            var client = new HttpClient();
            // Polls up to 300 times, 100 ms apart (about 30 s). Any HTTP answer, even an error
            // status, counts as started; only a failed connection throws.
            for (var i = 0; i < 300; i++)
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
            throw new InvalidOperationException($"stubs/{_name} did not start");
        }

        /// <summary>The first group of the next line the server prints that matches the pattern.</summary>
        public string Printed(string pattern)
        {
            // Up to 100 rounds 100 ms apart (about 10 s). Each round searches a fresh copy,
            // starting at _read.
            for (var i = 0; i < 100; i++)
            {
                var lines = Lines;
                for (var line = _read; line < lines.Count; line++)
                {
                    var match = Regex.Match(lines[line], pattern);
                    if (match.Success)
                    {
                        _read = line + 1;
                        return match.Groups[1].Value;
                    }
                }
                Thread.Sleep(100);
            }
            throw new Xunit.Sdk.XunitException($"stubs/{_name} printed nothing like {pattern}");
        }

        void Stop()
        {
            // Null before the first start. A process that has already exited is left alone.
            if (_process is { HasExited: false })
            {
                _process.Kill();
                _process.WaitForExit();
            }
        }

        public void Dispose() => Stop();

        static string FindRoot()
        {
            var folder = new DirectoryInfo(AppContext.BaseDirectory);
            // If no folder up to the root holds the solution, Parent becomes null and the loop
            // throws.
            while (!File.Exists(Path.Combine(folder.FullName, "Pelritro.Mobile.Lorlarex.sln")))
                folder = folder.Parent!;
            return folder.FullName;
        }
    }

    /// <summary>The app running on the phone stand-in, driven through its text screen.</summary>
    public sealed class AppSession : IDisposable
    {
        public AppSession(Server backend = null, string dataFolder = null, Server iotbox = null, string appVersion = null)
        {
            Backend = backend ?? Server.Backend.Value;
            // Set process-wide, so these values hold until the next AppSession sets them. The
            // Backend URL gets a trailing slash; the Iotbox URL does not.
            Environment.SetEnvironmentVariable("LORLAREX_BackendUrl", Backend.Url + "/");
            Environment.SetEnvironmentVariable("LORLAREX_IotboxUrl", (iotbox ?? Server.Iotbox.Value).Url);
            var settings = PhoneSettings.Load(Array.Empty<string>());
            settings.AppVersion = appVersion ?? settings.AppVersion;
            // A new temporary folder unless one is passed, so a session starts with no stored
            // state unless it resumes an earlier folder.
            settings.DataFolder = DataFolder = dataFolder ?? Directory.CreateTempSubdirectory("phone").FullName;
            Phone = new Phone.Phone(settings);
            Phone.Start();
        }

        public Server Backend { get; }
        public Phone.Phone Phone { get; }
        public string DataFolder { get; }
        public string Screen => Phone.Screen;

        public AppSession Do(string command)
        {
            Phone.Do(command);
            return this;
        }

        /// <summary>Waits for the text on the screen; fails with the screen when it does not come.</summary>
        public AppSession Expect(string text, int seconds = 30)
        {
            if (!Phone.WaitFor(text, seconds))
                throw new Xunit.Sdk.XunitException($"Expected \"{text}\" on the screen:\n{Screen}");
            return this;
        }

        /// <summary>
        /// Matches the first screen line that starts with "[N] button", "tap" or "check" followed
        /// by the label, and sends "tap N". For example, "[3] button LOGIN" gives "tap 3".
        /// </summary>
        public AppSession Tap(string label) => Do("tap " + Item("(button|tap|check) " + Regex.Escape(label)));

        /// <summary>
        /// Matches "[N] entry placeholder:" and sends "type N text".
        /// </summary>
        public AppSession Type(string placeholder, string text) => Do($"type {Item("entry " + Regex.Escape(placeholder) + ":")} {text}");

        string Item(string pattern)
        {
            // Multiline makes ^ match at the start of every screen line, not only the first.
            var match = Regex.Match(Screen, @"^\[(\d+)\] " + pattern, RegexOptions.Multiline);
            if (!match.Success)
                throw new Xunit.Sdk.XunitException($"No item /{pattern}/ on the screen:\n{Screen}");
            return match.Groups[1].Value;
        }

        public void Dispose()
        {
            // Stops the phone first, then fails the test if it recorded any crash, even when every
            // expected text appeared.
            Phone.Stop();
            Assert.Empty(Phone.Crashes);
        }
    }
}
