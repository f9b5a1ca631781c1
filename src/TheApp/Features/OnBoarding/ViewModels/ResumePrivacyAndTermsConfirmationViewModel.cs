/*
 * Drives the last signup step, where the user reviews the entered data and accepts privacy and
 * terms before the account is created. The caller fills SignupDto, and the read-only name, email
 * and phone properties pass its fields through. The checkbox, button text and spinner properties
 * notify the view via SetProperty. Register sends the DTO through the REST client and then
 * navigates or alerts. The other commands open the legal page, go back one page, or return to
 * login after a confirmation dialog.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;
using Pelritro.Mobile.Lorlarex.TheApp.Resx;
using Pelritro.Mobile.LorlaRex.Commons.ViewModels;
using Pelritro.Mobile.LorlaRex.TheApp.Services;
using Pelritro.Mobile.LorlaRex.TheApp.Features.OnBoarding.Views;
using Microsoft.Extensions.DependencyInjection;
using Pelritro.Mobile.LorlaRex.TheApp.Features.Home.Views;

namespace Pelritro.Mobile.LorlaRex.TheApp.Features.OnBoarding.ViewModels
{
    public class ResumePrivacyAndTermsConfirmationViewModel : BaseViewModel
    {

        private readonly IRestClient _restClient;

        public ICommand BackCommand { get; set; }
        public ICommand RegisterCommand { get; set; }
        public ICommand TermsCommand { get; set; }
        public ICommand PrivacyPolicyCommand { get; set; }
        public ICommand BackToLoginCommand { get; set; }

        /// <summary>
        /// Cleared while a signup request runs so the spinner shows in the button's place.
        /// _canRegister blocks repeat taps meanwhile.
        /// </summary>
        private string _confirmationButtonText = "";
        private bool _canRegister = true;

        public ResumePrivacyAndTermsConfirmationViewModel(IRestClient restClient)
        {
            _restClient = restClient;
            // Command runs each async lambda without awaiting it. Every handler therefore catches
            // its own exceptions, and a second tap can start a handler again while the first still
            // waits.
            BackCommand = new Command(async () => await Back());
            RegisterCommand = new Command(async () => await Register());
            TermsCommand = new Command(async () => await Terms());
            PrivacyPolicyCommand = new Command(async () => await PrivacyPolicy());
            BackToLoginCommand = new Command(async () => await BackToLogin());
            // Left null here, so SignupDto must be set before the view reads FirstName or the
            // other pass-through properties, or they throw NullReferenceException.
            SignupDto = null;
            // ToUpper uses the current culture. This same text is restored after every signup
            // attempt.
            ConfirmationButtonText = AppResources.ConfirmRegistration.ToUpper();
        }

        public SignupDto SignupDto { get; set; }

        /// <summary>
        /// SignupDto is a plain auto-property, so replacing it raises no change notice for these
        /// pass-through properties.
        /// </summary>
        public string FirstName
        {
            get
            {
                return SignupDto.FirstName;
            }
        }
        
        public string LastName
        {
            get
            {
                return SignupDto.LastName;
            }
        }

        public string Email
        {
            get
            {
                return SignupDto.Email;
            }
        }

        public string PhoneNumber
        {
            get
            {
                return SignupDto.PhoneNumber;
            }
        }

        private bool _isPrivacyOk;
        public bool IsPrivacyOk
        {
            get
            {
                return _isPrivacyOk;
            }
            set
            {
                SetProperty(ref _isPrivacyOk, value);
            }
        }

        private bool _isTermsOk;
        public bool IsTermsOk
        {
            get
            {
                return _isTermsOk;
            }
            set
            {
                SetProperty(ref _isTermsOk, value);
            }
        }

        private bool _isMarketingOk;
        public bool IsMarketingOk
        {
            get
            {
                return _isMarketingOk;
            }
            set
            {
                SetProperty(ref _isMarketingOk, value);
            }
        }

        public string ConfirmationButtonText
        {
            get => _confirmationButtonText;
            set
            {
                SetProperty(ref _confirmationButtonText, value);
            }
        }
        private bool _isSpinnerRunning;
        public bool IsSpinnerRunning
        {
            get => _isSpinnerRunning;
            set => SetProperty(ref _isSpinnerRunning, value);
        }

        async Task Terms()
        {
            try
            {
                // Any failure to launch the browser is shown through the generic alert instead of
                // escaping the command.
                await Launcher.OpenAsync("http://company.example/it/privacy-policy/");
            }
            catch (Exception ex)
            {
                await ShowGenericExceptionAlert(ex);
            }
            
        }

        async Task PrivacyPolicy()
        {
            try
            {
                await Launcher.OpenAsync("http://company.example/it/privacy-policy/");
            }
            catch (Exception ex)
            {
                await ShowGenericExceptionAlert(ex);
            }
        }

        async Task Back()
        {
            try
            {
                // Pops one page from this view model's Navigation. Any error from the pop is shown
                // through the generic alert.
                await Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                await ShowGenericExceptionAlert(ex);
            }
        }

        async Task BackToLogin()
        {
            try
            {
                // Only a Yes answer resets navigation to MySimpleLoginPage. A No leaves the user
                // on this page unchanged.
                var answer = await Application.Current.MainPage.DisplayAlert("lorlaRex", AppResources.BackToLoginAlert, AppResources.Yes, AppResources.No);

                if (answer)
                {
                    await CleanNavigationStackUntil<MySimpleLoginPage>();
                }
            }
            catch (Exception ex)
            {
                await ShowGenericExceptionAlert(ex);
            }

        }

        async Task Register()
        {
            // Drops re-entrant calls. The flag is cleared just before the request is awaited and
            // set again on every exit path below, so a double tap sends one signup.
            if (!_canRegister)
            {
                return;
            }

            try
            {
                // Privacy and terms must both be accepted, while marketing is optional and just
                // copied. For example, privacy on and terms off shows the TermsMissing alert and
                // sends nothing.
                if (IsPrivacyOk && IsTermsOk)
                {
                    SignupDto.IsPrivacyAccepted = IsPrivacyOk;
                    SignupDto.IsTermsAndConditionsAccepted = IsTermsOk;
                    SignupDto.IsMarketingActionsAccepted = IsMarketingOk;
                    // Both verification flags are always sent as true from this step.
                    SignupDto.IsPhoneNumberVerified = true;
                    SignupDto.IsEmailVerified = true;

                    try
                    {
                        // Empty text plus the running spinner turns the button into a busy
                        // indicator for the duration of the call.
                        ConfirmationButtonText = "";
                        IsSpinnerRunning = true;
                        _canRegister = false;

                        var response = await _restClient.Account_SignupAsync(SignupDto);

                        // State is restored before navigating or alerting, so the button is back
                        // in place whatever the outcome.
                        ConfirmationButtonText = AppResources.ConfirmRegistration.ToUpper();
                        IsSpinnerRunning = false;
                        _canRegister = true;

                        // A response that does not report success is treated as an existing
                        // account, not as a generic failure.
                        if (response.CompletedSuccesfully)
                        {
                            await Navigation.PushAsync(new CongratulationsPage());

                        }
                        else
                        {
                            await Application.Current.MainPage.DisplayAlert(AppResources.Alert, AppResources.AccountAlreadyExisting, "OK");
                        }
                    }
                    catch (ApiException<ServiceResponseDtoOfString> ex)
                    {
                        // For an API error with a typed body, the body decides which alert
                        // appears. Without a body, the generic exception alert is used.
                        ConfirmationButtonText = AppResources.ConfirmRegistration.ToUpper();
                        IsSpinnerRunning = false;
                        _canRegister = true;

                        if (ex.Result != null)
                        {
                            // A body reporting success shows nothing and does not navigate to the
                            // congratulations page.
                            if (ex.Result.CompletedSuccesfully)
                            {
                                //success
                            }
                            else
                            {
                                // Exact, case-sensitive match on the server's message. Any other
                                // wording falls to the generic signup error alert.
                                if (ex.Result.ErrorMessage == "Unavailable email address.")
                                {   
                                    await Application.Current.MainPage.DisplayAlert(AppResources.Alert, AppResources.AccountAlreadyExisting, "OK");
                                }
                                else
                                {
                                    await Application.Current.MainPage.DisplayAlert(AppResources.Alert, AppResources.GenericErrorSignUp, "OK");
                                }
                            }
                        }
                        else
                        {
                            await ShowGenericExceptionAlert(ex);
                        }

                    }
                    catch (Exception ex)
                    {
                        // Any other failure from the request or the follow-up navigation restores
                        // the button and shows the generic alert.
                        ConfirmationButtonText = AppResources.ConfirmRegistration.ToUpper();
                        IsSpinnerRunning = false;
                        _canRegister = true;
                        await ShowGenericExceptionAlert(ex);
                    }
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert(AppResources.Alert, AppResources.TermsMissing, "OK");
                }
            }
            catch (Exception ex)
            {
                // Catches failures outside the request block, such as a null SignupDto when the
                // flags are copied, and leaves the button usable.
                ConfirmationButtonText = AppResources.ConfirmRegistration.ToUpper();
                IsSpinnerRunning = false;
                _canRegister = true;
                await ShowGenericExceptionAlert(ex);
            }
        }
    }
}
