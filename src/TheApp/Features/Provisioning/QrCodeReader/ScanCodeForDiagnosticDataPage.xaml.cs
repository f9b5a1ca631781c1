/*
 * Hosts the diagnostic-data scanner. The view model comes from the app's service provider and
 * becomes the binding context, and the scanner's delay between analysed frames and between
 * continuous scans are both set to 5.
 */
using Xamarin.Forms;
using Microsoft.Extensions.DependencyInjection;

namespace Pelritro.Mobile.LorlaRex.TheApp.Features.Provisioning.QrCodeReader
{
    public partial class ScanCodeForDiagnosticDataPage : ContentPage
    {
        #region METHODS
        public ScanCodeForDiagnosticDataPage()
        {
            InitializeComponent();

            var viewModel = Startup.ServiceProvider.GetService<ScanCodeForDiagnosticDataViewModel>();
            BindingContext = viewModel;

            ScannerView.Options.DelayBetweenAnalyzingFrames = 5;
            ScannerView.Options.DelayBetweenContinuousScans = 5;
        }
        #endregion
    }
}
