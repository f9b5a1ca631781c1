/*
 * Provisions a box, identified by its serial number, with an alias and a first position taken from
 * the phone. The constructor drops the scanner page from the navigation stack, loads account info
 * and, on the main thread, asks for location permission and fills Latitude and Longitude.
 * Associate calls the provisioning service; when the service answers 404 it offers an ownership
 * transfer instead, sending the user's yes or no as allowVendor.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

using Xamarin.Essentials;
using Xamarin.Forms;

using Microsoft.AppCenter.Crashes;

using Pelritro.Mobile.Lorlarex.Commons.Utils.Contracts;
using Pelritro.Mobile.LorlaRex.Commons.ViewModels;
using Pelritro.Mobile.LorlaRex.TheApp.Features.Provisioning.QrCodeReader;
using Pelritro.Mobile.LorlaRex.TheApp.Model;
using Pelritro.Mobile.LorlaRex.TheApp.Services;
using Pelritro.Xamarin.Forms.Commons.Services;

using AppResources = Pelritro.Mobile.Lorlarex.TheApp.Resx.AppResources;

namespace Pelritro.Mobile.LorlaRex.TheApp.Features.ProvisioningResume.ViewModels
{
    public class ProvisioningResumeViewModel
        : BaseViewModel
    {
        private readonly AccountService<AccountInfo> _accountService;
        private readonly IRestClient _restClient;


        public ICommand AssociateCommand { get; set; }
        public ICommand BackCommand { get; set; }


        /// <summary>
        /// These start as empty strings; Latitude and Longitude stay empty when permission is
        /// refused or no location comes back, and they are sent that way.
        /// </summary>
        private string _serialNumber = "";
        private string _longitude = "";
        private string _latitude = "";
        private string _alias = "";
        private Location _lastLocation;

        public ProvisioningResumeViewModel(AccountService<AccountInfo> accountService, IRestClient restClient)
        {
            BackCommand = new Command(async () => await Back());
            AssociateCommand = new Command(async () => await Associate());
            
            _restClient = restClient;
            _accountService = accountService;

            // Removing QR Scanner Page That is a single-use-page
            foreach (Page page in base.Navigation.NavigationStack)
            {
                if (page is ScanCodePage)
                {
                    base.Navigation.RemovePage(page);
                    break;
                }
            }

            _accountService.GetAccountInfo();

            MainThread.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    var status = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
                    // Asks only when permission is not already granted; a refusal shows an alert
                    // and leaves the coordinates empty.
                    if (status != PermissionStatus.Granted)
                    {
                        var requestResult = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
                        if (requestResult != PermissionStatus.Granted)
                        {
                            await this.ShowAlert(AppResources.ProvisioningPosition);
                            return;
                        }
                    }

                    // Best accuracy with a 10-second timeout; a null result leaves the current
                    // values untouched.
                    var geolocationRequest = new GeolocationRequest(GeolocationAccuracy.Best, TimeSpan.FromSeconds(10));
                    var location = await Geolocation.GetLocationAsync(geolocationRequest);

                    if (location != null)
                    {
                        _lastLocation = location;
                        // Invariant culture keeps a dot as the decimal separator, so 45.5 is sent
                        // as "45.5" even on a device whose culture would write "45,5".
                        Longitude = location.Longitude.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        Latitude = location.Latitude.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure here sends a 0.0, 0.0 position instead of empty strings.
                    Longitude = "0.0";
                    Latitude = "0.0";
                    var msg = AppResources.PositionNotAvailable;
                    await ShowAlert(msg);

                    // Report Errors and Metrics to Visual Studio App Center
                    IAppTrackingPromptService appTrackingPromptService = DependencyService.Get<IAppTrackingPromptService>();
                    // The error is reported only when the platform service says tracking is
                    // allowed, and the report carries the message and the serial number.
                    if (appTrackingPromptService.IsTrackingAllowed())
                    {
                        var dict = new Dictionary<string, string>() { { "Message", msg }, { "SerialNumber", SerialNumber } };
                        Crashes.TrackError(ex, dict);
                    }
                }
            });
        }

        public string SerialNumber
        {
            get => _serialNumber;
            set => this.SetProperty(ref _serialNumber, value);
        }

        public string Longitude
        {
            get => _longitude;
            set => this.SetProperty(ref _longitude, value);
        }

        public string Latitude
        {
            get => _latitude;
            set => this.SetProperty(ref _latitude, value);
        }

        public string Alias
        {
            get => _alias;
            set => this.SetProperty(ref _alias, value);
        }

        /// <summary>
        /// Creates the association with the current field values. Once a reply arrives the page is
        /// popped whether or not CompletedSuccesfully is true; only success shows the confirmation
        /// alert.
        /// </summary>
        private async Task Associate()
        {
            try
            {
                var response = await _restClient.Provisioning_ProvisionIotboxFromSerialNumberAsync(
                    serialNumber: this.SerialNumber,
                    alias: this.Alias,
                    firstLatitude: this.Latitude,
                    firstLongitude: this.Longitude);

                if (response.CompletedSuccesfully)
                {
                    await Application.Current.MainPage.DisplayAlert("lorlaRex", AppResources.ProvisionSuccesful, "Ok");
                }
                
                await this.Navigation.PopAsync();
            }
            catch (ApiException<ServiceResponseDtoOfString> ex)
            {
                // Bad request: the server's own error message is shown and the page stays open.
                if (ex.StatusCode == 400)
                {
                    await Application.Current.MainPage.DisplayAlert("lorlaRex",
                                                                    ex.Result.ErrorMessage,
                                                                    "Ok");
                    return;
                }
                
                // Not found: the user's answer to the alert becomes allowVendor in an ownership
                // transfer that sends the same serial, alias and position, so Yes sends true and
                // No sends false.
                if (ex.StatusCode == 404)
                {
                    try
                    {
                        ServiceResponseDtoOfString response;

                        var confirm = await Application.Current.MainPage.DisplayAlert("lorlaRex", AppResources.IOTBOXDataToConstructor, AppResources.Yes, AppResources.No);
                        if (confirm)
                        {
                            response = await _restClient.Provisioning_TransferOwnershipFromSerialAsync(
                                        serialNumber: this.SerialNumber,
                                        alias: this.Alias,
                                        firstLatitude: this.Latitude,
                                        firstLongitude: this.Longitude,
                                        allowVendor: true);
                        }
                        else
                        {
                            response = await _restClient.Provisioning_TransferOwnershipFromSerialAsync(
                                        serialNumber: this.SerialNumber,
                                        alias: this.Alias,
                                        firstLatitude: this.Latitude,
                                        firstLongitude: this.Longitude,
                                        allowVendor: false);
                        }

                        if (response.CompletedSuccesfully)
                        {
                            await Application.Current.MainPage.DisplayAlert("lorlaRex", AppResources.ProvisionSuccesful, "Ok");
                        }

                        await this.Navigation.PopAsync();
                    }
                    catch (Exception transferEx)
                    {
                        // A failed transfer only shows an alert and the page stays open; the
                        // return below keeps the generic handler from running a second time.
                        await ShowGenericExceptionAlert(transferEx);
                    }
                    return;
                }

                // Any other API status code gets the generic alert.
                await ShowGenericExceptionAlert(ex);
            }
            catch (Exception ex)
            {
                // Exceptions that are not API exceptions of this type end here.
                await ShowGenericExceptionAlert(ex);
            }
        }

        /// <summary>
        /// Leaves the page only after the user confirms the abort alert.
        /// </summary>
        private async Task Back()
        {
            var confirm = await Application.Current.MainPage.DisplayAlert("lorlaRex", AppResources.AbortProcedureAlert, AppResources.Yes, AppResources.No);
            if (confirm)
                await this.Navigation.PopAsync();
        }
    }
}
