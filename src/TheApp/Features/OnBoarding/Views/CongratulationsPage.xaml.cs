/*
 * Backs the congratulations screen with a view model resolved from the app's service provider,
 * which becomes the binding context and is told each time the page appears.
 */
using Microsoft.Extensions.DependencyInjection;
using Xamarin.Forms;
using Pelritro.Mobile.LorlaRex.TheApp.Features.OnBoarding.ViewModels;
using Humanizer;
using Pelritro.Xamarin.Forms.Commons.Helpers;

namespace Pelritro.Mobile.LorlaRex.TheApp.Features.OnBoarding.Views
{
	public partial class CongratulationsPage
    {
        CongratulationsViewModel vm;
		public CongratulationsPage ()
		{
			InitializeComponent();

            // Resolved once per page instance, so every appearance of this page reaches the same
            // view model.
            vm = Startup.ServiceProvider.GetService<CongratulationsViewModel>();
            this.BindingContext = vm;
		}

        protected override void OnAppearing()
        {
            base.OnAppearing();
            vm.OnAppearing();
        }
    }
}
