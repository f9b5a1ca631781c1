/*
 * Hosts the box software upgrade: the serial number is set on the view model before binding,
 * because the view model's OnAppearing reads it. Every appearance of the page calls that
 * OnAppearing, and each call starts a new upgrade run in the background.
 */
using Microsoft.Extensions.DependencyInjection;

using Xamarin.Forms;

using Pelritro.Xamarin.Forms.Commons.Helpers;
using Pelritro.Mobile.LorlaRex.TheApp.Features.Provisioning.QrCodeReader;

namespace Pelritro.Mobile.LorlaRex.TheApp.Features.Provisioning.Views
{
    public partial class UpgradeIotboxSoftwarePage 
    {
        public UpgradeIotboxSoftwarePage(string serialNumber)
        {
            InitializeComponent();

            var vm = Startup.ServiceProvider.GetService<UpgradeIotboxSoftwareViewModel>();
            vm.SerialNumber = serialNumber;
            this.BindingContext = vm;
        }

        protected override void OnAppearing()
        {
            DependencyService.Get<IStatusBarPlatformSpecific>()?.SetStatusBarDarkStyle();
            
            ((UpgradeIotboxSoftwareViewModel)this.BindingContext).OnAppearing();

            base.OnAppearing();
        }
    }
}
