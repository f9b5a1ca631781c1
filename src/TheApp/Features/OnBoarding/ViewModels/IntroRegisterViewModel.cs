/*
 * View model for the page shown before the registration form. NextCommand pushes MyRegisterPage
 * onto the stack, and BackToLoginCommand pops the current page. Any navigation exception is turned
 * into the generic alert.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Pelritro.Mobile.Bravo.TheApp.Features.OnBoarding.Views;
using Pelritro.Mobile.LorlaRex.Commons.ViewModels;
using Pelritro.Mobile.LorlaRex.TheApp.Features.OnBoarding.Views;

namespace Pelritro.Mobile.LorlaRex.TheApp.Features.OnBoarding.ViewModels
{
    public class IntroRegisterViewModel : BaseViewModel
    {
        public ICommand BackToLoginCommand { get; set; }
        public ICommand NextCommand { get; set; }

        public IntroRegisterViewModel()
        {
            BackToLoginCommand = new Command(async () => { await BackToLogin(); });
            NextCommand = new Command(async () => { await Next(); });
        }

        private async Task Next()
        {
            try
            {
                await Navigation.PushAsync(new MyRegisterPage());
            }
            catch (Exception ex)
            {
                await ShowGenericExceptionAlert(ex);
            }
        }
        
        private async Task BackToLogin()
        {
            try
            {
                // Pops only one page, so this returns to login only when the login page sits
                // directly beneath, as it does after MySimpleLoginViewModel.Register pushes
                // IntroRegisterPage.
                await Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                await ShowGenericExceptionAlert(ex);
            }
        }
    }
}
