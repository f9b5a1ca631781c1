/*
 * Page that receives the SignupDto built by the registration wizard. It resolves its view model
 * from the app's service provider, hands it the dto and binds to it.
 */
using Microsoft.Extensions.DependencyInjection;
using Xamarin.Forms;
using Pelritro.Mobile.Bravo.TheApp.Features.OnBoarding.Views;
using Pelritro.Mobile.LorlaRex.TheApp.Features.OnBoarding.ViewModels;
using Pelritro.Mobile.LorlaRex.TheApp.Services;

namespace Pelritro.Mobile.LorlaRex.TheApp.Features.OnBoarding.Views
{
    public partial class ResumePrivacyAndTermsConfirmationPage : ContentPage
    {
        public ResumePrivacyAndTermsConfirmationPage(SignupDto signupDto)
        {
            InitializeComponent();
            var viewModel = Startup.ServiceProvider.GetService<ResumePrivacyAndTermsConfirmationViewModel>();
            // The dto is set before BindingContext is assigned, so bindings see it from the start.
            viewModel.SignupDto = signupDto;
            BindingContext = viewModel;
        }
    }
}
