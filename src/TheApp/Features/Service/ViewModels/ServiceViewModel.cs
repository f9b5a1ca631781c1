/*
 * Backs the service menu. The constructor wires one command per menu action, builds FullName from
 * the stored account info and derives CircleScale from the screen height. The three scanner
 * actions (provisioning, software upgrade and diagnostics) follow the same sequence: check
 * location-when-in-use and camera permissions, request any that is missing, stop with an alert if
 * it is refused, wait briefly if a prompt was shown, then push the matching scanner page. They
 * differ in how they treat IsDeviceProvisiningButtonEnable and exceptions.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Pelritro.Xamarin.Forms.Commons.Services;
using Pelritro.Mobile.LorlaRex.TheApp.Model;
using Pelritro.Mobile.Lorlarex.TheApp.Services.DownloadService;
using Pelritro.Mobile.LorlaRex.TheApp.Features.Provisioning.QrCodeReader;
using Pelritro.Mobile.LorlaRex.TheApp.Services;

namespace Pelritro.Mobile.LorlaRex.TheApp.Features.Service.ViewModels
{
    public class ServiceViewModel : Commons.ViewModels.BaseViewModel
    {
        #region FIELDS
        private readonly AccountService<AccountInfo> _accountService;
        private readonly IDownloadService _downloadService;
        private readonly IFileService _fileService;
        private readonly IServiceProvider _serviceProvider;
        private readonly IRestClient _restClient;
        #endregion
        #region PROPERTIES
        public ICommand OpenMenuCommand { get; set; }
        public ICommand DeviceProvisioningCommand { get; set; }
        public ICommand WifiConfigurationCommand { get; set; }
        public ICommand IotBoxSoftwareUpdateCommand { get; set; }
        public ICommand SendDiagnosticDataCommand { get; set; }
        public ICommand AsksForInformationCommand { get; set; }
        #endregion
        public ServiceViewModel(AccountService<AccountInfo> accountService,
                                IDownloadService downloadService,
                                IFileService fileService,
                                IServiceProvider serviceProvider,
                                IRestClient restClient)
        {
            _downloadService            = downloadService;
            _fileService                = fileService;
            _serviceProvider            = serviceProvider;
            _restClient                 = restClient;

            OpenMenuCommand             = new Command(
                                 execute: () =>
                                 {
                                     OpenMenu();
                                 });
            WifiConfigurationCommand    = new Command(
                                 execute: async () =>
                                 {
                                     await WifiConfiguration();
                                 });
            IotBoxSoftwareUpdateCommand = new Command(
                                 execute: async () =>
                                 {
                                     await IotBoxSoftwareUpdate();
                                 });
            DeviceProvisioningCommand   = new Command(
                                 execute: async () =>
                                 {
                                     await DeviceProvisioning();
                                 });
            AsksForInformationCommand   = new Command(
                                 execute: async () =>
                                 {
                                     await AsksForInformation();
                                 });
            SendDiagnosticDataCommand   = new Command(
                                 execute: async () =>
                                 {
                                     await SendDiagnosticData();
                                 });
            _accountService             = accountService;
            // GetAccountInfo must return an account here. FullName joins Name and Surname with one
            // space, so Name "A" and Surname "B" give "A B"; a null part becomes empty and leaves
            // a stray space.
            AccountInfo accountInfo     = _accountService.GetAccountInfo();
            FullName                    = accountInfo.Name + " " +
                                          accountInfo.Surname;
            var displayInfo = DeviceDisplay.MainDisplayInfo;
            // Height is in pixels and the division is in double, so a screen 1389 pixels tall
            // gives a scale of 0.5 and one 2778 pixels tall gives 1.0.
            var circleMultiplier = displayInfo.Height / 2778;
            CircleScale = (float)circleMultiplier;
        }
        #region FIELDS
        private string _fullName = "";
        #endregion

        #region PROPERTIES
        public MasterDetailPage MasterDetailPage { get; set; }
        public string FullName
        {
            get
            {
                return _fullName;
            }
            set
            {
                SetProperty(ref _fullName, value);
            }
        }
        private float _circleScale = 1.0f;
        public float CircleScale 
        {
            get
            {
                return _circleScale;
            }
            set
            {
                SetProperty(ref _circleScale, value);
            }
        }
        #endregion
        #region FIELDS
        /// <summary>
        /// Starts true. DeviceProvisioning clears it at its start, and every refusal path of the
        /// three scanner actions sets it back to true.
        /// </summary>
        private bool _isDeviceProvisiningButtonEnable    = true;
        #endregion
        #region PROPERTIES
        public bool IsDeviceProvisiningButtonEnable
        {
            get
            {
                return _isDeviceProvisiningButtonEnable;
            }
            set
            {
                SetProperty(ref _isDeviceProvisiningButtonEnable, value);
            }
        }
        #endregion
        #region METHODS
        /// <summary>
        /// Sets IsPresented on every MasterDetailPage found in the navigation stack; if there is
        /// none, nothing happens.
        /// </summary>
        private void OpenMenu()
        {
            foreach (var page in Navigation.NavigationStack)
            {
                if (page is MasterDetailPage mdp)
                {
                    mdp.IsPresented = true;
                }
            }
        }
        #endregion

        #region METHODS
        /// <summary>
        /// Clears the flag first and sets it back only when a permission is refused; after the
        /// scanner page has been pushed it stays false.
        /// </summary>
        private async Task DeviceProvisioning()
        {
            IsDeviceProvisiningButtonEnable = false;
            // Records whether any permission dialog was shown; only in that case does the method
            // wait before pushing the scanner page.
            var mustIwaitSomeMs = false;
            // Location is checked before the camera, so refusing location ends the method before
            // camera access is ever requested.
            var status = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
            if (status != PermissionStatus.Granted)
            {
                mustIwaitSomeMs = true;
                var statusResult = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
                if (statusResult != PermissionStatus.Granted)
                {
                    await ShowAlert(Pelritro.Mobile.Lorlarex.TheApp.Resx.AppResources.ProvisioningPosition);
                    IsDeviceProvisiningButtonEnable = true;
                    return;
                }
            }
            status = await Permissions.CheckStatusAsync<Permissions.Camera>();
            if (status != PermissionStatus.Granted)
            {
                mustIwaitSomeMs = true;
                var statusResult = await Permissions.RequestAsync<Permissions.Camera>();
                if (statusResult != PermissionStatus.Granted)
                {
                    await ShowAlert(Pelritro.Mobile.Lorlarex.TheApp.Resx.AppResources.ProvisioningCamera);
                    IsDeviceProvisiningButtonEnable = true;
                    return;
                }
            }
            // With both permissions already granted, navigation happens at once. A run that had to
            // ask for camera access alone still waits 1200 ms.
            if (mustIwaitSomeMs) await Task.Delay(1200);
            await Navigation.PushAsync(new Provisioning.QrCodeReader.ScanCodePage());
        }
        private async Task WifiConfiguration()
        {
            await ShowDebugPlaceholderAlert("WifiConfiguration TBD");
        }
        /// <summary>
        /// Follows the same permission sequence as DeviceProvisioning but never clears the flag
        /// first. Any exception from the checks, the prompts or the push is shown as an alert
        /// instead of leaving the command.
        /// </summary>
        private async Task IotBoxSoftwareUpdate()
        {
            try
            {
                var mustIwaitSomeMs = false;
                var status = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
                if (status != PermissionStatus.Granted)
                {
                    mustIwaitSomeMs = true;
                    var statusResult = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
                    if (statusResult != PermissionStatus.Granted)
                    {
                        await ShowAlert(Pelritro.Mobile.Lorlarex.TheApp.Resx.AppResources.ProvisioningPosition);
                        IsDeviceProvisiningButtonEnable = true;
                        return;
                    }
                }
                status = await Permissions.CheckStatusAsync<Permissions.Camera>();
                if (status != PermissionStatus.Granted)
                {
                    mustIwaitSomeMs = true;
                    var statusResult = await Permissions.RequestAsync<Permissions.Camera>();
                    if (statusResult != PermissionStatus.Granted)
                    {
                        await ShowAlert(Pelritro.Mobile.Lorlarex.TheApp.Resx.AppResources.ProvisioningCamera);
                        IsDeviceProvisiningButtonEnable = true;
                        return;
                    }
                }
                if (mustIwaitSomeMs) await Task.Delay(1200);
                await Navigation.PushAsync(new Provisioning.QrCodeReader.ScanCodeForIotboxSoftwareUpgradePage());
            }
            catch (Exception ex)
            {
                await ShowDebugPlaceholderAlert(ex.Message);
            }
        }
        /// <summary>
        /// Same sequence again, ending at the diagnostic scanner. There is no try/catch here, so an
        /// exception leaves the command's async lambda.
        /// </summary>
        private async Task SendDiagnosticData()
        {
            var mustIwaitSomeMs = false;
            var status = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
            if (status != PermissionStatus.Granted)
            {
                mustIwaitSomeMs = true;
                var statusResult = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
                if (statusResult != PermissionStatus.Granted)
                {
                    await ShowAlert(Pelritro.Mobile.Lorlarex.TheApp.Resx.AppResources.ProvisioningPosition);
                    IsDeviceProvisiningButtonEnable = true;
                    return;
                }
            }
            status = await Permissions.CheckStatusAsync<Permissions.Camera>();
            if (status != PermissionStatus.Granted)
            {
                mustIwaitSomeMs = true;
                var statusResult = await Permissions.RequestAsync<Permissions.Camera>();
                if (statusResult != PermissionStatus.Granted)
                {
                    await ShowAlert(Pelritro.Mobile.Lorlarex.TheApp.Resx.AppResources.ProvisioningCamera);
                    IsDeviceProvisiningButtonEnable = true;
                    return;
                }
            }
            if (mustIwaitSomeMs) await Task.Delay(1200);
            // A QR hit on this scanner later pushes the retrieval page, which takes this scanner
            // page off the stack.
            await Navigation.PushAsync(new Provisioning.QrCodeReader.ScanCodeForDiagnosticDataPage());
        }

        /// <summary>
        /// Shows the provisioning description from the app resources as an alert.
        /// </summary>
        private async Task AsksForInformation()
        {
            await ShowAlert(Pelritro.Mobile.Lorlarex.TheApp.Resx.AppResources.ProvisioningDescription);
        }
        #endregion
    }
}
