/*
 * Scanner view model whose first QR hit opens the diagnostic retrieval page instead of the base
 * class's provisioning page. It repeats the base constructor's setup and keeps the inherited
 * _alreadyDone guard, so repeated detections push only one page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace Pelritro.Mobile.LorlaRex.TheApp.Features.Provisioning.QrCodeReader
{
    public class ScanCodeForDiagnosticDataViewModel : ScanCodeBaseViewModel
    {
        #region CONSTRUCTORS
        public ScanCodeForDiagnosticDataViewModel()
        {
            IsScanning = true;
            // Replaces the command the base constructor created; both commands call the virtual
            // QrCodeIntercepter, so this override runs either way.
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
                    await Navigation.PushAsync(new Provisioning.Views.RetrieveDiagnosticDataPage(ScanResultText));
                }
            });
        }
        #endregion
    }
}
