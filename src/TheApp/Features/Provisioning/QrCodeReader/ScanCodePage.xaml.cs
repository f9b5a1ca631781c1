/*
 * Hosts the provisioning scanner with a ScanCodeBaseViewModel from the service provider as its
 * binding context; a QR hit there pushes ProvisioningResumePage. Both scanner delays are set to 5.
 */
using Xamarin.Forms;
using Microsoft.Extensions.DependencyInjection;

namespace Pelritro.Mobile.LorlaRex.TheApp.Features.Provisioning.QrCodeReader
{
    public partial class ScanCodePage : ContentPage
    {
        #region METHODS
        public ScanCodePage()
        {
            InitializeComponent();

            var viewModel = Startup.ServiceProvider.GetService<ScanCodeBaseViewModel>();
            BindingContext = viewModel;

            ScannerView.Options.DelayBetweenAnalyzingFrames = 5;
            ScannerView.Options.DelayBetweenContinuousScans = 5;
        }
        #endregion
    }
}
