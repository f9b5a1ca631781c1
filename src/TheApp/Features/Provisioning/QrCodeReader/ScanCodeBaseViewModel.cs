/*
 * Holds the state of a QR scanner page. Setting ScanResult mirrors its text into ScanResultText,
 * and the constructor turns IsScanning on. QrCodeIntercepterCommand runs QrCodeIntercepter, which
 * plays a sound, clears IsScanning and pushes the next page with ScanResultText. The protected
 * _alreadyDone flag lets that push happen only once per instance; subclasses override
 * QrCodeIntercepter to push a different page under the same guard.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace Pelritro.Mobile.LorlaRex.TheApp.Features.Provisioning.QrCodeReader
{
    public class ScanCodeBaseViewModel : Commons.ViewModels.BaseViewModel
    {
        #region FIELDS
        private bool _isLoading;
        private bool _isScanning;
        private string _scanResultText;
        private ZXing.Result _scanResult;
        #endregion
        #region PROPERTIES
        public ICommand QrCodeIntercepterCommand { get; protected set; }
        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                SetProperty(ref _isLoading, value);
            }
        }
        public bool IsScanning
        {
            get
            {
                return _isScanning;
            }
            set
            {
                SetProperty(ref _isScanning, value);
            }
        }
        public string ScanResultText
        {
            get
            {
                return _scanResultText;
            }
            set
            {
                SetProperty(ref _scanResultText, value);
            }
        }
        public ZXing.Result ScanResult
        {
            get
            {
                return _scanResult;
            }
            set
            {
                // value must be non-null, since its Text is read first; ScanResultText changes and
                // notifies before ScanResult does.
                ScanResultText = value.Text;
                SetProperty(ref _scanResult, value);
            }
        }
        #endregion
        #region FIELDS
        /// <summary>
        /// Set once a page has been pushed and never reset here, so later detections on this
        /// instance only stop scanning.
        /// </summary>
        protected bool _alreadyDone;
        #endregion
        #region CONSTRUCTORS
        public ScanCodeBaseViewModel()
        {
            IsScanning = true;
            QrCodeIntercepterCommand = new Command(
                                   execute: () =>
                                   {
                                       QrCodeIntercepter();
                                   });
        }
        #endregion
        #region METHODS
        public virtual void QrCodeIntercepter()
        {
            PlayASound("Pelritro.Mobile.Lorlarex.Resources.inflicted.mp3");
            // The flag check runs on the main thread together with the navigation, so several
            // detections queued close together are handled one after another and still push a
            // single page.
            Device.BeginInvokeOnMainThread(async () =>
            {
                IsScanning = false;
                if (!_alreadyDone)
                {
                    _alreadyDone = true;
                    await Navigation.PushAsync(new Provisioning.Views.ProvisioningResumePage(ScanResultText));
                }
            });
        }
        #endregion
    }
}
