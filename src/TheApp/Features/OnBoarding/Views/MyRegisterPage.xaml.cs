/*
 * Drives a register wizard shown in a carousel: the page binds a view model from the service
 * provider and listens to the carousel's scroll events. When the carousel reports a scroll value
 * of exactly 100, and again on every appearance, the page tells the view model to unlock its next
 * command; each appearance also sets the dark status bar.
 */
using Microsoft.Extensions.DependencyInjection;

using Xamarin.Forms;

using Pelritro.Xamarin.Forms.Commons.Helpers;
using Pelritro.Mobile.LorlaRex.TheApp.Features.OnBoarding.ViewModels;
using CarouselView.FormsPlugin.Abstractions;

using ScrolledEventArgs = CarouselView.FormsPlugin.Abstractions.ScrolledEventArgs;

namespace Pelritro.Mobile.LorlaRex.TheApp.Features.OnBoarding.Views
{
	public partial class MyRegisterPage : ContentPage
	{
		public MyRegisterPage()
		{
			InitializeComponent ();

            var vm = Startup.ServiceProvider.GetService<MyRegisterViewModel>();
            this.BindingContext = vm;

            WizardCarousel.Scrolled += WizardCarousel_Scrolled;
        }

        private void WizardCarousel_Scrolled(object sender, ScrolledEventArgs e)
        {
            // Only an exact 100 counts; any other scroll value leaves the command as it is.
            if (e.NewValue == 100)
            {
                ((MyRegisterViewModel)this.BindingContext).UnlockNextCommand();
            }
        }

        protected override void OnAppearing()
        {
            DependencyService.Get<IStatusBarPlatformSpecific>()?.SetStatusBarDarkStyle();
            if (this.BindingContext is MyRegisterViewModel vm)
            {
                vm.UnlockNextCommand();
            }
            base.OnAppearing();
        }
    }
}
