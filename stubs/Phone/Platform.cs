// Stand-in for the phone's platform: Xamarin.Forms' platform services on a main thread whose queue
// the phone pumps, the system resources, and the device services the Android head registers.
using System.Collections.Concurrent;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Pelritro.Mobile.Lorlarex.Commons.Utils;
using Pelritro.Mobile.Lorlarex.Commons.Utils.Contracts;
using Pelritro.Mobile.Lorlarex.TheApp.Services.DownloadService;
using Pelritro.Xamarin.Forms.Commons.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    /// <summary>The main thread: runs what is posted to it, in order.</summary>
    public class MainLoop : SynchronizationContext
    {
        readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        public Thread Thread { get; private set; }
        public long LastBusy { get; private set; } = Environment.TickCount64;
        public int Pending => _queue.Count;

        public override void Post(SendOrPostCallback d, object state) => Invoke(() => d(state));

        public void Invoke(Action action)
        {
            LastBusy = Environment.TickCount64;
            if (!_queue.IsAddingCompleted)
                _queue.Add(action);
        }

        public void Stop() => _queue.CompleteAdding();

        /// <summary>Runs the queue on this thread until Stop; idle is called whenever it is empty.</summary>
        public void Run(Action<Exception> crashed, Action idle)
        {
            Thread = Thread.CurrentThread;
            SetSynchronizationContext(this);
            while (!_queue.IsCompleted)
            {
                if (!_queue.TryTake(out var action, 50))
                {
                    idle();
                    continue;
                }
                LastBusy = Environment.TickCount64;
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    crashed(ex);
                }
                if (_queue.Count == 0)
                    idle();
            }
        }
    }

    class PlatformServices : IPlatformServices
    {
        readonly MainLoop _loop;
        readonly Action<Uri> _openUri;

        public PlatformServices(MainLoop loop, Action<Uri> openUri)
        {
            _loop = loop;
            _openUri = openUri;
        }

        public bool IsInvokeRequired => Thread.CurrentThread != _loop.Thread;
        public string RuntimePlatform => Device.Android;
        /// <summary>
        /// The theme is fixed at Light in this stub, whereas Xamarin.Forms on Android reports the
        /// device's current light or dark setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => _loop.Invoke(action);

        public Ticker CreateTicker() => new LoopTicker(_loop);

        public Assembly[] GetAssemblies() =>
            AppDomain.CurrentDomain.GetAssemblies().Append(typeof(Xamarin.Forms.Xaml.Extensions).Assembly).Distinct().ToArray();

        public string GetHash(string input) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(input)));

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10,
            NamedSize.Small => 14,
            NamedSize.Large => 22,
            NamedSize.Title => 24,
            NamedSize.Header => 96,
            _ => 16
        };

        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) =>
            await new HttpClient().GetStreamAsync(uri, cancellationToken);

        /// <summary>
        /// Throws in this stub, whereas the Android platform returns a store in the app's private
        /// files.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() =>
            throw new NotSupportedException("The phone stand-in keeps no isolated storage.");

        public void OpenUriAction(Uri uri) => _openUri(uri);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => _loop.Invoke(() =>
            {
                if (!callback())
                    timer.Dispose();
            }), null, interval, interval);
        }

        public void QuitApplication() => _loop.Stop();

        /// <summary>
        /// Returns a fixed request capped at 100 by 20, rather than measuring a native view as
        /// Android does.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            new SizeRequest(new Size(Math.Min(widthConstraint, 100), Math.Min(heightConstraint, 20)));
    }

    class LoopTicker : Ticker
    {
        readonly MainLoop _loop;
        Timer _timer;

        public LoopTicker(MainLoop loop) => _loop = loop;

        protected override void EnableTimer() =>
            _timer = new Timer(_ => _loop.Invoke(() => SendSignals()), null, 16, 16);

        protected override void DisableTimer() => _timer?.Dispose();
    }

    class SystemResources : ISystemResourcesProvider
    {
        /// <summary>
        /// Returns an empty dictionary in this stub, whereas Android Xamarin.Forms fills it with
        /// the device text styles behind Device.Styles.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>The device services the Android head registers in DependencyService.</summary>
    class DeviceServices : IAppVersion, IAppTrackingPromptService, IFileService, IWifiConnector, IStatusBarPlatformSpecific
    {
        const string TrackingKey = "PHONE.TRACKING_ALLOWED";
        readonly PhoneSettings _settings;
        readonly Func<string, Task<bool>> _ask;
        string _connectedSsid;

        public DeviceServices(PhoneSettings settings, Func<string, Task<bool>> ask)
        {
            _settings = settings;
            _ask = ask;
        }

        public VersionInfo GetVersionAndBuildNumber() => new VersionInfo(_settings.AppVersion, _settings.BuildNumber);

        public bool IsTrackingAllowed() => Xamarin.Essentials.Preferences.Get(TrackingKey, "") == "yes";

        public async Task<bool> RequestTrackingAuthorization()
        {
            var allowed = await _ask("Allow the app to track your activity across other companies' apps and websites?");
            Xamarin.Essentials.Preferences.Set(TrackingKey, allowed ? "yes" : "no");
            return allowed;
        }

        public string GetStorageFolderPath() => Directory.CreateDirectory(Path.Combine(_settings.DataFolder, "files")).FullName;

        public Task<bool> ConnectToWifi(string ssid, string password)
        {
            var inRange = _settings.Networks.Any(n => n.Ssid == ssid && n.Password == password);
            if (inRange)
                _connectedSsid = ssid;
            return Task.FromResult(inRange);
        }

        public Task<bool> DisconnectFromWifi(string ssid)
        {
            var connected = _connectedSsid == ssid;
            if (connected)
                _connectedSsid = null;
            return Task.FromResult(connected);
        }

        public void SetStatusBarDarkStyle()
        {
        }
    }
}
