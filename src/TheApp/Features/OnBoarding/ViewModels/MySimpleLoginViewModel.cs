/*
 * View model for the login screen. Login requires both fields, then calls the REST login and
 * converts the returned profile to AccountInfo. It stores that in the account service and pushes
 * RootMasterDetailPage. API errors are mapped by status code to localized alerts, with 401 as not
 * authorized, 404 as unknown account, and anything else as the generic alert. The other commands
 * push the registration intro page or show password recovery modally.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Pelritro.Mobile.Lorlarex.TheApp.Resx;
using Pelritro.Mobile.LorlaRex.Commons.ViewModels;
using Pelritro.Mobile.LorlaRex.TheApp.Features.Home.Views;
using Pelritro.Mobile.LorlaRex.TheApp.Features.OnBoarding.Views;
using Pelritro.Mobile.LorlaRex.TheApp.Model;
using Pelritro.Mobile.LorlaRex.TheApp.Services;
using Pelritro.Xamarin.Forms.Commons.Services;

namespace Pelritro.Mobile.LorlaRex.TheApp.Features.OnBoarding.ViewModels
{
    public class MySimpleLoginViewModel : BaseViewModel
    {
        private readonly IRestClient _restClient;
        private readonly AccountService<AccountInfo> _accountService;
        
        public ICommand LoginCommand { get; set; }
        public ICommand RegisterCommand { get; set; }
        public ICommand ForgotPasswordCommand { get; set; }
        
        private bool _isPromoVisible = true;
        private bool _isCovidEmergencySloganVisible = true;
        /// <summary>
        /// Start as empty strings rather than null, so bindings and the emptiness check see a
        /// defined value from the start.
        /// </summary>
        private string _userName = "";  
        private string _password = "";

        public MySimpleLoginViewModel(IRestClient restClient, AccountService<AccountInfo> accountService)
        {
            _restClient = restClient;
            _accountService = accountService;
            
            LoginCommand = new Command(async () => { await Login(); });
            RegisterCommand = new Command(async () => { await Register(); });
            ForgotPasswordCommand = new Command(async () => { await ForgotPassword(); });
        }

        public bool IsPromoVisible
        {
            get => _isPromoVisible;
            set => SetProperty(ref _isPromoVisible, value);
        }
        
        public bool IsCovidEmergencySloganVisible
        {
            get => _isCovidEmergencySloganVisible;
            set => SetProperty(ref _isCovidEmergencySloganVisible, value);
        }

        public string UserName
        {
            get => _userName;
            set => SetProperty(ref _userName, value);
        }
        
        public string Password
        {
            get => _password;
            set => SetProperty(ref _password, value);
        }
        
        private async Task Login()
        {
            try
            {
                // Checked before any network call; the user gets an alert and no request is made.
                if (string.IsNullOrEmpty(UserName) || string.IsNullOrEmpty(Password))
                {
                    await Application.Current.MainPage.DisplayAlert(AppResources.Alert,
                        AppResources.UsernameAndPasswordNeeded, "OK");
                    return;
                }
                
                var loginResult = await _restClient.Account_LoginAsync(UserName, Password);
                // A null result, or a profile that AccountInfo cannot convert, leaves the user on
                // the page with no alert.
                if (loginResult != null)
                {
                    var accountInfo = AccountInfo.FromUserProfileDto(loginResult);
                    if (accountInfo != null)
                    {
                        // Stored before the push, so the account info is already set when
                        // RootMasterDetailPage is created.
                        _accountService.SetAccountInfo(accountInfo);
                        await Navigation.PushAsync(new RootMasterDetailPage());
                    }
                }
            }
            catch (ApiException ex)
            {
                // ApiException is caught before the general handler, so only the two known status
                // codes get specific messages, and every other code falls to the generic alert.
                switch (ex.StatusCode)
                {
                    case 401 :
                        await Application.Current.MainPage.DisplayAlert(AppResources.Alert,
                            AppResources.AccountNotAuthorized, "OK");
                        break;

                    case 404 :
                        await Application.Current.MainPage.DisplayAlert(AppResources.Alert,
                            AppResources.AccountDoesntExist, "OK");
                        break;
                    
                    default :
                        await ShowGenericExceptionAlert(ex);
                        break;
                }
            }
            catch (Exception ex)
            {
                await ShowGenericExceptionAlert(ex);
            }

            return;
        }
        
        
        private async Task Register()
        {
            try
            {
                await Navigation.PushAsync(new IntroRegisterPage());
            }
            catch (Exception ex)
            {
                await ShowGenericExceptionAlert(ex);
            }
        }
        
        private async Task ForgotPassword()
        {
            try
            {
                // Shown modally, matching PasswordRecoveryViewModel, which closes itself with
                // PopModalAsync.
                await Navigation.PushModalAsync(new Bravo.TheApp.Features.OnBoarding.Views.PasswordRecoveryPage());
            }
            catch (Exception ex)
            {
                await ShowGenericExceptionAlert(ex);
            }
        }
    }
}
