/*
 * Machines page bound to a MyMachinesViewModel resolved from the service provider. It asks for a
 * dark status bar each time it appears.
 */
using Pelritro.Mobile.LorlaRex.TheApp.Features.MyMachines.ViewModels;
using Pelritro.Xamarin.Forms.Commons.Helpers;
using Xamarin.Forms;
using Microsoft.Extensions.DependencyInjection;

namespace Pelritro.Mobile.LorlaRex.TheApp.Features.MyMachines.Views
{
	public partial class MyMachinesPage : ContentPage
	{
		public MyMachinesPage()
		{	
			InitializeComponent();
			var vm = Startup.ServiceProvider.GetService<MyMachinesViewModel> ();
			BindingContext = vm;
		}

        protected override void OnAppearing()
        {
            // The ?. skips the call when no platform implementation of the status bar service is
            // registered.
            DependencyService.Get<IStatusBarPlatformSpecific>()?.SetStatusBarDarkStyle();
            base.OnAppearing();
        }
    }
}
