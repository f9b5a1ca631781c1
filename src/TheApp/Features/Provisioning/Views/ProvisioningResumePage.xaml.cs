/*
 * Shows the provisioning summary for one box: the serial number passed in is stored on the view
 * model resolved from the service provider before it becomes the binding context, and each
 * appearance sets the dark status bar.
 */
using Xamarin.Forms;

using Microsoft.Extensions.DependencyInjection;

using Pelritro.Xamarin.Forms.Commons.Helpers;
using Pelritro.Mobile.LorlaRex.TheApp.Features.ProvisioningResume.ViewModels;

namespace Pelritro.Mobile.LorlaRex.TheApp.Features.Provisioning.Views
{
    public partial class ProvisioningResumePage : ContentPage
    {
        public ProvisioningResumePage(string serialNumber)
        {
            InitializeComponent();

            var vm = Startup.ServiceProvider.GetService<ProvisioningResumeViewModel>();
            vm.SerialNumber = serialNumber;
            this.BindingContext = vm;
        }

        protected override void OnAppearing()
        {
            DependencyService.Get<IStatusBarPlatformSpecific>()?.SetStatusBarDarkStyle();
            base.OnAppearing();
        }
    }
}
