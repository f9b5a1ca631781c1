/*
 * Shows the introductory register screen bound to a view model resolved from the app's service
 * provider, and switches the status bar to its dark style whenever the page appears.
 */
using Microsoft.Extensions.DependencyInjection;
using Xamarin.Forms;
using Pelritro.Mobile.LorlaRex.TheApp.Features.OnBoarding.ViewModels;

using Pelritro.Xamarin.Forms.Commons.Helpers;

namespace Pelritro.Mobile.LorlaRex.TheApp.Features.OnBoarding.Views
{
	public partial class IntroRegisterPage
	{
		public IntroRegisterPage()
		{
			InitializeComponent();

            var vm = Startup.ServiceProvider.GetService<IntroRegisterViewModel>();
            this.BindingContext = vm;
        }

        protected override void OnAppearing()
        {
            // The null-conditional call makes this a no-op on a platform with no registered
            // implementation.
            DependencyService.Get<IStatusBarPlatformSpecific>()?.SetStatusBarDarkStyle();
            base.OnAppearing();
        }
    }
}
