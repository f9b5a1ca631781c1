// Stand-in for the phone: starts the real App as the Android head does and shows it on a text
// screen; the commands in the README act on what the screen shows.
using System.Text;
using Microsoft.Extensions.Configuration;
using Pelritro.Mobile.LorlaRex;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ZXing.Net.Mobile.Forms;
using Essentials = Xamarin.Essentials;

namespace Phone
{
    public class PhoneSettings
    {
        public double ScreenWidth { get; set; } = 1080;
        public double ScreenHeight { get; set; } = 2340;
        public double Density { get; set; } = 3;
        public string AppVersion { get; set; } = "1.0.0";
        public string BuildNumber { get; set; } = "100";
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string DataFolder { get; set; } = "";
        public List<Network> Networks { get; set; } = new List<Network>();

        public class Network
        {
            public string Ssid { get; set; }
            public string Password { get; set; }
        }

        /// <summary>phonesettings.json beside the program, then environment (PHONE_...) and arguments.</summary>
        public static PhoneSettings Load(string[] args)
        {
            var settings = new ConfigurationBuilder()
                .AddJsonFile(Path.Combine(AppContext.BaseDirectory, "phonesettings.json"), optional: true)
                .AddEnvironmentVariables("PHONE_")
                .AddCommandLine(args)
                .Build()
                .Get<PhoneSettings>() ?? new PhoneSettings();
            if (string.IsNullOrEmpty(settings.DataFolder))
                settings.DataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "lorlarex-phone");
            return settings;
        }
    }

    public class Phone
    {
        class Dialog
        {
            public string Text;
            public AlertArguments Alert;
            public TaskCompletionSource<bool> Answer;
        }

        readonly PhoneSettings _settings;
        readonly MainLoop _loop = new MainLoop();
        readonly List<Dialog> _dialogs = new List<Dialog>();
        readonly List<Element> _items = new List<Element>();
        readonly List<string> _links = new List<string>();
        readonly object _gate = new object();
        Page _shown;
        string _screen = "";
        string _printed;
        bool _printDue;

        public Phone(PhoneSettings settings) => _settings = settings;

        /// <summary>Where the screen is printed; the app's own console output goes elsewhere.</summary>
        public TextWriter Output { get; set; }
        public List<Exception> Crashes { get; } = new List<Exception>();
        public string Screen { get { lock (_gate) return _screen; } }

        /// <summary>Starts the app on a main thread of its own; returns once the first screen is drawn.</summary>
        public void Start()
        {
            var started = new ManualResetEventSlim();
            new Thread(() => _loop.Run(Crashed, () => { Refresh(); started.Set(); })) { IsBackground = true, Name = "main" }.Start();
            _loop.Invoke(Boot);
            started.Wait();
        }

        void Boot()
        {
            Directory.CreateDirectory(_settings.DataFolder);
            Essentials.FileSystem.AppDataDirectory = _settings.DataFolder;
            Essentials.DeviceDisplay.MainDisplayInfo = new Essentials.DisplayInfo(_settings.ScreenWidth, _settings.ScreenHeight, _settings.Density);
            Essentials.Geolocation.Current = new Essentials.Location(_settings.Latitude, _settings.Longitude);
            Essentials.MainThread.Context = _loop;
            Essentials.Permissions.Prompt = name => Ask($"Allow the app to use {name}?");
            Essentials.Launcher.Opened += OpenUri;

            Device.PlatformServices = new PlatformServices(_loop, OpenUri);
            Device.Info = new PhoneDeviceInfo(_settings);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            var services = new DeviceServices(_settings, Ask);
            DependencyService.RegisterSingleton<Pelritro.Mobile.Lorlarex.Commons.Utils.Contracts.IAppVersion>(services);
            DependencyService.RegisterSingleton<Pelritro.Mobile.Lorlarex.Commons.Utils.Contracts.IAppTrackingPromptService>(services);
            DependencyService.RegisterSingleton<Pelritro.Mobile.Lorlarex.TheApp.Services.DownloadService.IFileService>(services);
            DependencyService.RegisterSingleton<Pelritro.Mobile.Lorlarex.Commons.Utils.Contracts.IWifiConnector>(services);
            DependencyService.RegisterSingleton<Pelritro.Xamarin.Forms.Commons.Helpers.IStatusBarPlatformSpecific>(services);
            // Only alerts are caught; action sheets and prompts, which the Android platform shows
            // from their own signals, reach no handler here, so no dialog appears and their tasks
            // do not complete.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) =>
                _dialogs.Add(new Dialog { Text = $"ALERT {alert.Title}: {alert.Message} ({(alert.Accept == null ? "ok" : "yes/no")})", Alert = alert }));

            new App().SendStart();
        }

        void OpenUri(Uri uri)
        {
            lock (_gate)
                _links.Add(uri.ToString());
        }

        Task<bool> Ask(string question)
        {
            var dialog = new Dialog { Text = "DIALOG " + question + " (yes/no)", Answer = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously) };
            _loop.Invoke(() => _dialogs.Add(dialog));
            return dialog.Answer.Task;
        }

        void Crashed(Exception ex)
        {
            lock (_gate)
                Crashes.Add(ex);
            Output?.WriteLine("!! unhandled exception: " + ex);
        }

        /// <summary>Queues a command of the text screen and waits until the app is quiet again.</summary>
        public void Do(string command, int quietMilliseconds = 300)
        {
            var done = new ManualResetEventSlim();
            _loop.Invoke(() =>
            {
                _printDue = true;
                try
                {
                    Execute(command.Trim());
                }
                finally
                {
                    done.Set();
                }
            });
            done.Wait();
            WaitQuiet(quietMilliseconds);
            _loop.Invoke(Refresh);
            WaitQuiet(50);
        }

        void WaitQuiet(int milliseconds)
        {
            while (_loop.Pending > 0 || Environment.TickCount64 - _loop.LastBusy < milliseconds)
                Thread.Sleep(20);
        }

        /// <summary>Waits until the screen holds the text; false when the time runs out.</summary>
        public bool WaitFor(string text, int seconds = 30)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (!Screen.Contains(text))
            {
                if (DateTime.UtcNow > end)
                    return false;
                Thread.Sleep(50);
            }
            return true;
        }

        public void Stop()
        {
            _loop.Invoke(() =>
            {
                Essentials.Launcher.Opened -= OpenUri;
                MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            });
            _loop.Stop();
        }

        void Execute(string command)
        {
            var parts = command.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            var verb = parts.Length > 0 ? parts[0] : "";
            var item = parts.Length > 1 && int.TryParse(parts[1], out var n) && n >= 1 && n <= _items.Count ? _items[n - 1] : null;
            switch (verb)
            {
                case "type" when item is InputView input:
                    // The whole text arrives in one change, with none of the focus, per-key
                    // TextChanged or Completed events that typing on a device would give.
                    input.Text = parts.Length > 2 ? parts[2] : "";
                    break;
                case "tap" when item != null:
                    Tap(item);
                    break;
                case "scan":
                    var scanner = Walk(_shown).OfType<ZXingScannerView>().FirstOrDefault(s => s.IsScanning);
                    if (scanner == null)
                        Output?.WriteLine("(no scanner is scanning)");
                    else
                        scanner.RaiseScanResult(new ZXing.Result(command.Substring(4).Trim(), null, null, ZXing.BarcodeFormat.QR_CODE));
                    break;
                case "yes":
                case "ok":
                case "no":
                    Answer(verb != "no");
                    break;
                case "back":
                    Back();
                    break;
                case "wait" when parts.Length > 1 && double.TryParse(parts[1], System.Globalization.CultureInfo.InvariantCulture, out var seconds):
                    var resume = DateTime.UtcNow.AddSeconds(seconds);
                    while (DateTime.UtcNow < resume)
                        Thread.Sleep(20);
                    break;
                case "show":
                case "":
                    break;
                default:
                    Output?.WriteLine($"(unknown command or item: {command})");
                    break;
            }
        }

        void Tap(Element item)
        {
            if (item is VisualElement visual && !visual.IsEnabled)
                Output?.WriteLine("(that item is disabled)");
            else if (item is Button button)
                ((IButtonController)button).SendClicked();
            else if (item is CheckBox check)
                check.IsChecked = !check.IsChecked;
            else if (item is View view)
                foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                    tap.SendTapped(view);
        }

        void Answer(bool yes)
        {
            var dialog = _dialogs.LastOrDefault(d => d.Answer != null) ?? _dialogs.FirstOrDefault();
            if (dialog == null)
            {
                Output?.WriteLine("(nothing to answer)");
                return;
            }
            _dialogs.Remove(dialog);
            if (dialog.Alert != null)
                dialog.Alert.SetResult(yes && dialog.Alert.Accept != null);
            else
                dialog.Answer.SetResult(yes);
        }

        void Back()
        {
            // When nothing handles the key, Android leaves the app's screen; here the app stays in
            // front and only a note is printed.
            var main = Application.Current.MainPage;
            var modal = main.Navigation.ModalStack.LastOrDefault();
            if (modal != null)
            {
                if (!modal.SendBackButtonPressed())
                    main.Navigation.PopModalAsync();
            }
            else if (!main.SendBackButtonPressed())
                Output?.WriteLine("(the app goes to the background)");
        }

        /// <summary>The page a person would see: top modal, else the navigation top, master or detail.</summary>
        static Page Shown(Page page)
        {
            ((IVisualElementController)page).IsPlatformEnabled = true;
            return page switch
            {
                NavigationPage navigation when navigation.CurrentPage != null => Shown(navigation.CurrentPage),
                MasterDetailPage masterDetail => Shown(masterDetail.IsPresented ? masterDetail.Master : masterDetail.Detail),
                _ => page
            };
        }

        static IEnumerable<Element> Walk(Element element)
        {
            if (element == null || (element is VisualElement visual && !visual.IsVisible))
                yield break;
            yield return element;
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                foreach (var descendant in Walk(child))
                    yield return descendant;
        }

        void Refresh()
        {
            var main = Application.Current?.MainPage;
            if (main == null)
                return;
            // With no renderers, pages are marked platform-enabled by hand, the main chain too
            // while a modal covers it; on Android each page's renderer sets that flag when it is
            // created.
            Shown(main);
            var shown = Shown(main.Navigation.ModalStack.LastOrDefault() ?? main);
            if (shown != _shown)
            {
                _shown?.SendDisappearing();
                _shown = shown;
                // Appearing and Disappearing come only when a refresh finds a different page; on
                // Android the platform raises them as the navigation happens.
                shown.SendAppearing();
            }

            var screen = new StringBuilder($"== {shown.GetType().Name}");
            if (!string.IsNullOrEmpty(shown.Title))
                screen.Append($" \"{shown.Title}\"");
            screen.AppendLine();
            _items.Clear();
            // Every visible element is listed whatever its size or place, since nothing is laid
            // out; a device shows only what fits or is scrolled into view.
            foreach (var element in Walk(shown))
            {
                var line = Describe(element);
                if (line == null)
                    continue;
                if (line.StartsWith("["))
                {
                    _items.Add(element);
                    line = $"[{_items.Count}]{line.Substring(2)}";
                }
                screen.AppendLine(line);
            }
            lock (_gate)
            {
                foreach (var link in _links)
                    screen.AppendLine("BROWSER " + link);
                foreach (var dialog in _dialogs)
                    screen.AppendLine(dialog.Text);
                _screen = screen.ToString();
            }
            if (_printDue || _screen != _printed)
                Output?.Write((_printed = _screen) + "> ");
            _printDue = false;
            Output?.Flush();
        }

        static string Describe(Element element)
        {
            var taps = element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();
            switch (element)
            {
                case Entry entry:
                    return $"[] entry {entry.Placeholder}: {(entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text)}";
                case Editor editor:
                    return $"[] entry {editor.Placeholder}: {editor.Text}";
                case Button button:
                    return $"[] button {button.Text}{(button.IsEnabled ? "" : " (disabled)")}";
                case CheckBox check:
                    return $"[] check [{(check.IsChecked ? "x" : " ")}]";
                case ZXingScannerView scanner:
                    return scanner.IsScanning ? "(scanner: camera on, use scan TEXT)" : "(scanner: off)";
                case ActivityIndicator spinner:
                    return spinner.IsRunning ? "(working...)" : null;
                case Label label when taps:
                    return "[] tap " + label.Text;
                case Label label:
                    return string.IsNullOrEmpty(label.Text) ? null : label.Text;
                case Image image when taps:
                    return "[] tap " + (image.Source as FileImageSource)?.File;
                case View when taps:
                    return "[] tap";
                default:
                    return null;
            }
        }
    }

    class PhoneDeviceInfo : DeviceInfo
    {
        readonly PhoneSettings _settings;

        public PhoneDeviceInfo(PhoneSettings settings) => _settings = settings;

        public override Size PixelScreenSize => new Size(_settings.ScreenWidth, _settings.ScreenHeight);
        /// <summary>
        /// Taken from the settings and never updated, so turning the device does not swap width and
        /// height as it does on Android.
        /// </summary>
        public override Size ScaledScreenSize => new Size(_settings.ScreenWidth / _settings.Density, _settings.ScreenHeight / _settings.Density);
        public override double ScalingFactor => _settings.Density;
    }
}
