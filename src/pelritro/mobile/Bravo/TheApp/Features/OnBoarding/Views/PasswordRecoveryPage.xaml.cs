/*
 * Builds the password recovery page and takes its binding context from the app's static service
 * provider, which returns null if that view model type is not registered.
 */
using Pelritro.Mobile.LorlaRex;
using Pelritro.Mobile.LorlaRex.TheApp.Features.OnBoarding.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using Xamarin.Forms;

namespace Pelritro.Mobile.Bravo.TheApp.Features.OnBoarding.Views
{
    public partial class PasswordRecoveryPage : ContentPage
    {
        public PasswordRecoveryPage()
        {
            InitializeComponent();

            BindingContext = Startup.ServiceProvider.GetService<PasswordRecoveryViewModel>();
        }
    }
}
