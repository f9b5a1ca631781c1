/*
 * Runs a diagnostic session with the box whose serial number is in SerialNumber. OnAppearing
 * writes a header to an on-screen log and then starts a background task. That task gets the box's
 * hotspot SSID and password from the cloud client, joins that network, authenticates against the
 * box, reads its software version and its log stream, leaves the network and uploads the log
 * through the cloud client. Every progress line goes through AppendLog or AppendLogWithTs, which
 * append on the main thread and raise a change for Log, so the bound text grows as the session
 * advances.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using System.IO;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;
using Microsoft.Extensions.DependencyInjection;
using Pelritro.Mobile.LorlaRex.TheApp;
using Pelritro.Mobile.Lorlarex.Commons.Utils.Contracts;
using Pelritro.Mobile.LorlaRex.TheApp.Services;
using Pelritro.Mobile.Lorlarex.TheApp.Services;

namespace Pelritro.Mobile.LorlaRex.TheApp.Features.Provisioning.QrCodeReader
{
    public class RetrieveDiagnosticDataViewModel : Commons.ViewModels.BaseViewModel
    {
        #region PROPERTIES
        /// <summary>
        /// Holds every log line in order; it is only appended to inside main-thread callbacks, and
        /// Log turns it into one string.
        /// </summary>
        private readonly StringBuilder _logSb = new StringBuilder();
        #endregion
        private readonly IRestClient _restClient;
        private readonly IServiceProvider _serviceProvider;
        #region CONSTRUCTORS
        public RetrieveDiagnosticDataViewModel(IRestClient restClient, IServiceProvider serviceProvider)
        {
            _restClient = restClient;
            _serviceProvider = serviceProvider;
            BackCommand = new Command(
                            execute: async () =>
                            {
                                await Back();
                            });
            // Takes the first scanner page of this kind off the navigation stack, so popping this
            // page returns to whatever lay beneath the scanner instead of reopening the camera.
            foreach (var page in Navigation.NavigationStack)
            {
                if (page is ScanCodeForDiagnosticDataPage)
                {
                    Navigation.RemovePage(page);
                    break;
                }
            }
        }
        #endregion

        #region METHODS
        /// <summary>
        /// SerialNumber must be set before this runs, since the header and the session read it
        /// once. The header lines are queued before the task starts, so they come ahead of the
        /// task's own lines. The task is not awaited, so this method returns at once.
        /// </summary>
        public void OnAppearing()
        {
            AppendLog("");
            AppendLog($"IOTBOX IMEI: {SerialNumber}");
            AppendLog("Recupero Log Diagnostica...");
            AppendLog("");
            AppendLog($"Il giorno: {DateTime.Now}");
            AppendLog("");
            AppendLog("");
            NotifyPropertyChanged(nameof(Log));
            _ = Task.Run(async () =>
              {
                  // Stays null until the cloud credentials arrive; the catch block uses that to
                  // decide whether there is a network to leave.
                  string ssid = null;
                  try
                  {
                    string imei = SerialNumber;
                    // The reply is read as an array: element 0 is the SSID and element 1 the
                    // password.
                    var ssidAndPassword = await _restClient.Service_GetSsidAndPasswordFromImeiAsync(imei);
                    AppendLogWithTs("Recupero dati dal cloud...");
                    AppendLogWithTs("Tentativo di conn. HS di IOTBOX...");
                    // The Wi-Fi connector comes from the platform DependencyService, while the box
                    // client comes from the DI container.
                    var wifiConnector = DependencyService.Get<IWifiConnector>();
                    ssid = ssidAndPassword[0];
                    var password = ssidAndPassword[1];
                    var iotboxRestClient = _serviceProvider.GetService<IIotboxRestClient>();
                    // Only a successful join leads to authentication; a false result logs the
                    // failure and ends the task without a disconnect.
                    if (await wifiConnector.ConnectToWifi(ssid, password))
                    {
                        // NEED TO WAIT SOMETIME
                        AppendLogWithTs("Preparazione delle interfaccie...");
                        await Task.Delay(4000);
                        AppendLogWithTs("Connessione riuscita.");
                        // AUTH
                        var token = Preferences.Get("IOTBOX_AUTH_TOKEN", "");
                        AppendLogWithTs("Autenticazione in corso...");
                        AppendLogWithTs("Potrebbe volerci qualche istante.");
                        AppendLogWithTs("Prego attendere....");
                        // Allows up to ten attempts. Each one starts a new authenticate call and
                        // blocks this background thread for at most 2000 ms, so a silent box costs
                        // about 20 seconds. A call that finishes after its wait is ignored. If a
                        // call faults, WaitAll throws and control jumps to the outer catch.
                        for (var i = 0; i < 10; i++)
                        {
                            var auth = iotboxRestClient.AuthenticateAsync(new AuthenticateRequestDto
                            {
                                Username = "api",
                                Password = "<IOTBOX_API_PASSWORD>"
                            });
                            if (Task.WaitAll(new[] { auth }, 2000))
                            {
                                var res = auth.Result;
                                // A completed reply without a token ends the retries at once,
                                // leaving token as it was read from Preferences.
                                if (res == null || string.IsNullOrEmpty(res.Token))
                                    break;
                                token = res.Token;
                                Preferences.Set("IOTBOX_AUTH_TOKEN", res.Token);
                                // The expiry is stored as the local time now plus ExpiresIn
                                // minutes; for example, ExpiresIn 60 at 10:00 stores 11:00.
                                Preferences.Set("IOTBOX_AUTH_TOKEN_EXPIRATION", DateTime.Now.AddMinutes(res.ExpiresIn));
                                AppendLogWithTs("Autenticazione OK!");
                                break;
                            }
                        }
                        // An empty token means neither this session nor an earlier one produced
                        // one, so nothing is requested from the box and the phone only leaves its
                        // network.
                        if (!string.IsNullOrEmpty(token))
                        {
                            // gets software version
                            iotboxRestClient = _serviceProvider.GetService<IIotboxRestClient>();
                            AppendLog("");
                            var version = await iotboxRestClient.VersionAsync();
                            AppendLogWithTs($"Versione attuale SW: V{version}");
                            AppendLog("");
                            // gets log
                            AppendLogWithTs("Inizio recupero del file di Log...");
                            var resp = await iotboxRestClient.LogsAsync();
                            AppendLogWithTs("File di Log recuperato.");
                            // The whole log is copied into memory before the disconnect below, so
                            // the upload does not read from the box's network after the phone has
                            // left it.
                            var msTemp = new MemoryStream();
                            resp.Stream.CopyTo(msTemp);
                            AppendLogWithTs("Richiesta disconnessione....");
                            // The disconnect result only changes the log message; the upload is
                            // tried either way.
                            if (await wifiConnector.DisconnectFromWifi(ssid))
                            {
                                AppendLogWithTs("Disconnessione riuscita.");
                            }
                            else
                            {
                                AppendLogWithTs("Disconnessione non riuscita.");
                            }
                            try
                            {
                                // CopyTo leaves the position at the end, so the buffer is rewound
                                // and the upload sends the log from its first byte.
                                msTemp.Seek(0, SeekOrigin.Begin);
                                AppendLogWithTs("Invio del Log all'assistenza...");
                                // Sent as a zip attachment named Logs.zip, together with the
                                // serial number and the version read above.
                                var file = new FileParameter(msTemp, "Logs.zip", "application/zip");
                                if (await _restClient.Service_UploadLogsAsync(imei, version, file))
                                {
                                    AppendLogWithTs("Invio del file di Log OK.");
                                    AppendLogWithTs("Premere il pulsante \"Indietro\"");
                                    AppendLogWithTs("per tornare alla pagina \"Service\".");
                                }
                                else
                                {
                                    AppendLogWithTs("Invio del file di Log NOK.");
                                }
                            }
                            catch (Exception )
                            {
                                // Upload errors are reported only in the log and end the task;
                                // they never reach the outer catch or its alert.
                                AppendLogWithTs("Errore imprevisto, riprovare.");
                                return;
                            }
                        }
                        else
                        {
                            AppendLogWithTs("Autenticazione fallita.");
                            AppendLogWithTs("Si prega di riprovare.");
                            AppendLogWithTs("Richiesta disconnessione....");
                            if (await wifiConnector.DisconnectFromWifi(ssid))
                            {
                                AppendLogWithTs("Disconnessione riuscita.");
                            }
                            else
                            {
                                AppendLogWithTs("Disconnessione non riuscita.");
                            }
                        }
                    }
                    else
                    {
                        AppendLogWithTs("Connessione non riuscita.");
                    }
                }
                  catch (Exception ex)
                  {
                      // A failure while joined to the box's hotspot leaves it, so the phone gets
                      // its own network back.
                      if (ssid != null)
                          await DependencyService.Get<IWifiConnector>().DisconnectFromWifi(ssid);
                      // Any exception not handled above, such as a faulted authentication attempt,
                      // ends up as an alert showing the exception message.
                      await ShowDebugPlaceholderAlert(ex.Message);
                  }
              });
        }
        /// <summary>
        /// The timestamp uses hh, the 12-hour clock without an AM/PM marker, so a line written at
        /// 14:05:09 starts with [02:05:09]. It can be called from the background task because both
        /// the append and the notification run on the main thread.
        /// </summary>
        public void AppendLogWithTs(string message)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                _logSb.AppendLine($"[{DateTime.Now:hh:mm:ss}] {message}");
                NotifyPropertyChanged(nameof(Log));
            });
        }
        /// <summary>
        /// Same as AppendLogWithTs but without a timestamp; a null message becomes an empty line.
        /// </summary>
        public void AppendLog(string message)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                _logSb.AppendLine($"{message ?? ""}");
                NotifyPropertyChanged(nameof(Log));
            });
        }
        #endregion
        /// <summary>
        /// Used both as the IMEI sent to the cloud calls and in the log header.
        /// </summary>
        public string SerialNumber { get; set; }
        public ICommand BackCommand { get; set; }
        #region METHODS
        /// <summary>
        /// Pops only when the user confirms in the dialog. Popping does not stop the session task
        /// started by OnAppearing.
        /// </summary>
        private async Task Back()
        {
            bool isOk = await Application.Current.MainPage.DisplayAlert("lorlaRex", "Sei sicuro di voler interrompere la procedura?", "Si", "No");
            if (isOk)
                await Navigation.PopAsync();
        }
        #endregion
        /// <summary>
        /// Rebuilds the full text on each read, so each change notification gives the view the
        /// whole log.
        /// </summary>
        public string Log => _logSb.ToString();
    }
}
