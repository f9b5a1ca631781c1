/*
 * Downloads the newest box software and installs it on a device through the device's own Wi-Fi
 * hotspot, keeping a running log that the page binds through Log. OnAppearing writes a header and
 * starts one background run: it fetches the latest version URL, downloads the file with progress
 * going to ReportProgress, reads the hotspot SSID and password for SerialNumber from the cloud,
 * joins the hotspot, authenticates against the box and uploads the file, disconnecting if the
 * upload fails. Every log write is sent to the main thread, so _logSb is only changed there.
 * SerialNumber must be set before OnAppearing runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

using Humanizer;

using Microsoft.Extensions.DependencyInjection;

using Xamarin.Essentials;
using Xamarin.Forms;

using Pelritro.Mobile.Lorlarex.Commons.Utils.Contracts;
using Pelritro.Mobile.Lorlarex.TheApp.Services;
using Pelritro.Mobile.Lorlarex.TheApp.Services.DownloadService;
using Pelritro.Mobile.LorlaRex.Commons.ViewModels;
using Pelritro.Mobile.LorlaRex.TheApp.Services;

using File = System.IO.File;

namespace Pelritro.Mobile.LorlaRex.TheApp.Features.Provisioning.QrCodeReader
{
    public class UpgradeIotboxSoftwareViewModel
        : BaseViewModel
    {
        private readonly IRestClient _restClient;
        private readonly IServiceProvider _serviceProvider;
        private readonly IDownloadService _downloadService;
        private readonly IFileService _fileService;

        /// <summary>
        /// Progress value at the last logged step; a new step is logged only once the download
        /// moves more than 10 points past it.
        /// </summary>
        private double _precValue = 0;

        private readonly StringBuilder _logSb = new StringBuilder();

        public ICommand BackCommand { get; set; }
        /// <summary>
        /// Exact text of the last progress line written, looked up in _logSb so that the next
        /// progress line replaces it in place instead of adding a new line.
        /// </summary>
        private string _lastProgress = "";


        public UpgradeIotboxSoftwareViewModel(IRestClient restClient, IServiceProvider serviceProvider, IDownloadService downloadService, IFileService fileService)
        {
            _restClient = restClient;
            _serviceProvider = serviceProvider;
            _downloadService = downloadService;
            _fileService = fileService;
            BackCommand = new Command(async () => await Back());

            // Removing QR Scanner Page That is a single-use-page
            foreach (Page page in base.Navigation.NavigationStack)
            {
                if (page is ScanCodeForIotboxSoftwareUpgradePage)
                {
                    base.Navigation.RemovePage(page);
                    break;
                }
            }
        }

        /// <summary>
        /// Turns raw download progress into at most one log update per step of more than 10 points.
        /// Example: with _precValue at 0, a value of 10 is ignored because added is exactly 10,
        /// while 10.6 logs 11% and becomes the new base, so the next line needs more than 20.6; any
        /// value of 100 or more logs 100% plus a completion line without moving the base.
        /// </summary>
        internal void ReportProgress(double value)
        {
            if (value >= 100)
            {
                UpgradeProgressLog("Downloading last upgrade... 100%");
                AppendLogWithTs("Download completato.");
                return;
            }

            var added = value - _precValue;

            if (added <= 10)
                return;

            _precValue = value;

            // Rounds half up for positive values, so 37.5 shows as 38% and 37.4 as 37%.
            var truncValue = (int)(value + 0.5);

            if (truncValue % 1 == 0)
            {
                UpgradeProgressLog($"Downloading last upgrade... {truncValue}%");
            }
        }

        public void OnAppearing()
        {
            AppendLog("");
            AppendLog("IOTBOX IMEI: " + SerialNumber);
            AppendLog("Iniziamo le attività di upgrade...");
            AppendLog("");
            AppendLog($"Il giorno: {DateTime.Now}");
            AppendLog("");
            AppendLog("");

            UpgradeProgressLog("Downloading last upgrade... 0%");

            // Made on the main thread, so the progress callbacks run there one at a time.
            IProgress<double> progressIndicator = new Progress<double>(ReportProgress);

            // The whole run happens off the UI thread and OnAppearing returns at once; nothing
            // awaits this task, so failures surface only through the log and the catch below.
            Task.Run(async () =>
            {
                string ssid = null;
                try
                {
                    var uid = Guid.NewGuid().ToString();
                    var imei = SerialNumber;
                    var version = "";

                    var cts = new CancellationTokenSource();

                    try
                    {
                        var data = await _restClient.Service_GetIotboxSoftwareLastVersionUrlAsync();
                        await _downloadService.DownloadFileAsync(data.Url, progressIndicator, uid, "install.aff", cts.Token);
                        version = data.Version;
                    }
                    catch (Exception)
                    {
                        // A failed version lookup or download ends the run here with only this log
                        // line, without the alert that the outer catch shows.
                        AppendLogWithTs("Impossibile scaricare l'aggiornamento.");
                        return;
                    }


                    // The download is found by the new unique id it was saved under, so files
                    // already in the storage folder are not picked up.
                    String archivePath = Directory.EnumerateFiles(this._fileService.GetStorageFolderPath()).ToList()
                        .Find(f => f.Contains(uid));


                    var streamSoftware = _downloadService.OpenStream(archivePath);

                    AppendLog("");
                    AppendLogWithTs($"Nome file: {Path.GetFileName(archivePath).Remove(0, uid.Length + 3)} - V{version}");
                    // Integer division drops the remainder, so 1,500 bytes is reported as 1 KB.
                    AppendLogWithTs($"Dimesioni upgrade: {(streamSoftware.Length / 1024).Kilobytes()}");
                    var ssidAndPassword = await _restClient.Service_GetSsidAndPasswordFromImeiAsync(imei);

                    AppendLogWithTs($"Recupero dati dal cloud...");

                    AppendLogWithTs($"Tentativo di conn. HS di IOTBOX...");

                    IWifiConnector wifiConnector = DependencyService.Get<IWifiConnector>();

                    // The cloud reply is read by position: item 0 is the SSID and item 1 the
                    // password.
                    ssid = ssidAndPassword[0];
                    string ssidPassword = ssidAndPassword[1];


                    var iotboxRestClient = _serviceProvider.GetService<IIotboxRestClient>();
                    var wifiOk = await wifiConnector.ConnectToWifi(ssid, ssidPassword);
                    if (wifiOk)
                    {
                        AppendLogWithTs("Preparazione delle interfaccie...");
                        await Task.Delay(4000);

                        AppendLogWithTs($"Connessione riuscita.");
                        // The token saved by an earlier run is the fallback if no attempt below
                        // succeeds.
                        var token = Preferences.Get("IOTBOX_AUTH_TOKEN", "");
                        AppendLogWithTs("Autenticazione in corso...");
                        AppendLogWithTs("Potrebbe volerci qualche istante.");
                        AppendLogWithTs("Prego attendere....");
                        // Up to ten attempts, each given 2 seconds: a timeout moves on to the next
                        // attempt, a reply with no token stops retrying and keeps the fallback,
                        // and a faulted attempt makes WaitAll throw into the outer catch.
                        for (int i = 0; i < 10; i++)
                        {
                            var task = iotboxRestClient.AuthenticateAsync(new AuthenticateRequestDto { Username = "api", Password = "YOUR_IOTBOX_API_PASSWORD" });
                            var isCompletedSuccessfully = Task.WaitAll(new[] { task}, 2000);
                            if (isCompletedSuccessfully)
                            {
                                if (task.Result == null || String.IsNullOrEmpty(task.Result.Token))
                                    break;

                                token = task.Result.Token;
                                Preferences.Set("IOTBOX_AUTH_TOKEN", task.Result.Token);
                                Preferences.Set("IOTBOX_AUTH_TOKEN_EXPIRATION", DateTime.Now.AddMinutes(task.Result.ExpiresIn));
                                AppendLogWithTs("Autenticazione OK!");
                                break;
                            }
                        }

                        // The client is taken again so that it carries the token just received.
                        iotboxRestClient = _serviceProvider.GetService<IIotboxRestClient>();
                        AppendLogWithTs("Start invio software update....");
                        if (streamSoftware.CanSeek)
                            streamSoftware.Seek(0, SeekOrigin.Begin);

                        // Without a token nothing is sent, and the run ends as a failed update.
                        var response = !string.IsNullOrEmpty(token) && await iotboxRestClient.InstallerAsync(new Pelritro.Mobile.Lorlarex.TheApp.Services.FileParameter(streamSoftware, "InstallerV103.aff", "multipart/form-data"));
                        
                        if (response)
                        {
                            AppendLogWithTs("Update software OK.");
                            AppendLogWithTs("Ora IOTBOX si resetterà");
                            AppendLogWithTs("per applicare l'aggiornamento.");
                            // On success the run ends here and no disconnect from the box's
                            // hotspot is requested.
                            return;
                        }
                        AppendLogWithTs("Aggiornamento NOK.");
                        AppendLogWithTs("Richiesta disconnessione....");
                        var disconnectSuccess = await wifiConnector.DisconnectFromWifi(ssid);
                        if (disconnectSuccess)
                        {
                            AppendLogWithTs("Disconnessione riuscita.");
                            return;
                        }

                        AppendLogWithTs("Disconnessione non riuscita.");
                        return;
                    }
                    AppendLogWithTs("Connessione non riuscita.");
                }
                catch (Exception ex)
                {
                    // A failure while joined to the box's hotspot leaves it, so the phone gets
                    // its own network back.
                    if (ssid != null)
                        await DependencyService.Get<IWifiConnector>().DisconnectFromWifi(ssid);
                    await ShowDebugPlaceholderAlert(ex.Message);
                }
            });
        }

        /// <summary>
        /// Appends one line prefixed with the local time as [HH:mm:ss] and notifies that Log
        /// changed; both happen on the main thread, so the background run never changes _logSb
        /// directly.
        /// </summary>
        public void AppendLogWithTs(string message)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                _logSb.AppendLine($"[{DateTime.Now:HH:mm:ss}] {message}");
                NotifyPropertyChanged("Log");
            });
        }

        public void AppendLog(string message)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                _logSb.AppendLine(message);
                NotifyPropertyChanged("Log");
            });
        }

        /// <summary>
        /// Writes a progress line that updates in place: the first one is appended, and each later
        /// one replaces the text of the previous progress line wherever that text occurs in the
        /// log.
        /// </summary>
        public void UpgradeProgressLog(string message)
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                string newLog = $"[{DateTime.Now:HH:mm:ss}] {message}";
                if (string.IsNullOrEmpty(_lastProgress))
                {
                    _logSb.AppendLine(newLog);
                }
                else
                {
                    _logSb.Replace(_lastProgress, newLog);
                }
                _lastProgress = newLog;

                NotifyPropertyChanged("Log");

                await Task.Delay(100);

            });
        }

        /// <summary>
        /// Used as the box IMEI both in the log header and in the SSID lookup; the page sets it
        /// before OnAppearing.
        /// </summary>
        public string SerialNumber { get; set; }


        /// <summary>
        /// Pops the page only after the user confirms the alert.
        /// </summary>
        private async Task Back()
        {
            var confirm = await Application.Current.MainPage.DisplayAlert("lorlaRex", "Sei sicuro di voler interrompere la procedura?", "Si", "No");
            if (confirm)
                await this.Navigation.PopAsync();
        }

        /// <summary>
        /// Rebuilt from the whole builder on every read, so each change notification hands the
        /// binding the full log text.
        /// </summary>
        public string Log => _logSb.ToString();
    }
}
