/*
 * Profile page bound to a MyProfileViewModel resolved from the service provider. It asks for a
 * dark status bar each time it appears.
 */
using Pelritro.Mobile.LorlaRex.TheApp.Features.MyProfile.ViewModels;
using Pelritro.Xamarin.Forms.Commons.Helpers;
using Xamarin.Forms;
using Microsoft.Extensions.DependencyInjection;

namespace Pelritro.Mobile.LorlaRex.TheApp.Features.MyProfile.Views
{
	public partial class MyProfilePage : ContentPage
	{
		public MyProfilePage()
		{	
			InitializeComponent();
			var vm = Startup.ServiceProvider.GetService<MyProfileViewModel> ();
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
