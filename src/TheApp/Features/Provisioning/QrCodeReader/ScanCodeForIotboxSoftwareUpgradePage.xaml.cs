/*
 * Hosts the scanner used to read a code before a box software upgrade, binding its view model from
 * the service provider and shortening the scanner's pauses between analyzed frames and between
 * continuous scans.
 */
using Microsoft.Extensions.DependencyInjection;

using Xamarin.Forms;

namespace Pelritro.Mobile.LorlaRex.TheApp.Features.Provisioning.QrCodeReader
{
    public partial class ScanCodeForIotboxSoftwareUpgradePage : ContentPage
    {
        public ScanCodeForIotboxSoftwareUpgradePage()
        {
            InitializeComponent();

            var vm = Startup.ServiceProvider.GetService<ScanCodeForIotboxSoftwareUpgradeViewModel>();
            this.BindingContext = vm;


            ScannerView.Options.DelayBetweenAnalyzingFrames = 5;
            ScannerView.Options.DelayBetweenContinuousScans = 5;
        }
    }
}
