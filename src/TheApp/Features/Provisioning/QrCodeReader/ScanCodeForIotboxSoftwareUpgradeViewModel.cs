/*
 * Scanner view model whose first QR hit pushes UpgradeIotboxSoftwarePage with the scanned text. It
 * reuses the base class's scanning state and its _alreadyDone guard against repeated pushes.
 */
using System;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace Pelritro.Mobile.LorlaRex.TheApp.Features.Provisioning.QrCodeReader
{
    public class ScanCodeForIotboxSoftwareUpgradeViewModel : ScanCodeBaseViewModel
    {
        #region CONSTRUCTORS
        public ScanCodeForIotboxSoftwareUpgradeViewModel()
        {
            IsScanning = true;
            // Overwrites the base class's command with an equivalent one; either way the call
            // dispatches to the override below.
            QrCodeIntercepterCommand = new Command(
                                   execute: () =>
                                   {
                                       QrCodeIntercepter();
                                   });
        }
        #endregion
        #region METHODS
        public override void QrCodeIntercepter()
        {
            PlayASound("Pelritro.Mobile.Lorlarex.Resources.inflicted.mp3");
            Device.BeginInvokeOnMainThread(async () =>
            {
                IsScanning = false;
                if (!_alreadyDone)
                {
                    _alreadyDone = true;
                    await Navigation.PushAsync(new Provisioning.Views.UpgradeIotboxSoftwarePage(ScanResultText));
                }
            });
        }
        #endregion
    }
}
