/*
 * Two-step password reset wizard shown modally. Step 0 validates the email, generates a
 * six-character code and passes both to Account_ChangePasswordRequestAsync, keeping the returned
 * token. Step 1 checks the new password's strength and repetition, then compares the entered
 * security code with the stored one. Only then does it call Account_ChangePasswordAsync with the
 * token. Validation failures show alerts and stay on the step, and WizardPosition also sets
 * GridHeight, so the layout grows for the second step.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using EzPasswordValidator.Checks;
using EzPasswordValidator.Validators;
using Xamarin.Forms;
using Pelritro.Mobile.LorlaRex.Commons.Extensions;
using Pelritro.Mobile.LorlaRex.Commons.ViewModels;
using Pelritro.Mobile.LorlaRex.TheApp.Controls;
using Pelritro.Mobile.Lorlarex.TheApp.Resx;
using Pelritro.Mobile.LorlaRex.TheApp.Services;

namespace Pelritro.Mobile.LorlaRex.TheApp.Features.OnBoarding.ViewModels
{
    public class PasswordRecoveryViewModel : BaseViewModel
    {
        private readonly IRestClient _restClient;

        public ObservableCollection<RecoveryStep> Steps { get; } = new ObservableCollection<RecoveryStep>();

        public ICommand NextCommand { get; set; }
        public ICommand CloseCommand { get; set; }

        private string _email = "";
        private string _password = "";
        private string _repeatPassword = "";
        private string _securityCode = "";
        private int _wizardPosition;
        private int _gridHeight;
        /// <summary>
        /// The code generated at step 0; step 1 accepts only an exact, case-sensitive match.
        /// </summary>
        private string _verificationCode;
        /// <summary>
        /// Returned by the server at step 0 and the only credential sent with the new password at
        /// step 1.
        /// </summary>
        private string _passwordRecoveryToken;
 
        public PasswordRecoveryViewModel(IRestClient restClient)
        {
            _restClient = restClient;
            
            NextCommand = new Command(async () => { await Next(); });
            CloseCommand = new Command(async () => { await Close(); });

            // Assigning 0, though the field is already 0, is what sets the initial GridHeight,
            // because the setter computes the height whether or not the value changed.
            WizardPosition = 0;

            Steps.Clear();

            Steps.Add(new RecoveryStep { PasswordRecoveryStep = 0, ParentViewModel = this });
            Steps.Add(new RecoveryStep { PasswordRecoveryStep = 1, ParentViewModel = this });
        }
        
        public string Email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }

        public string Password
        {
            get => _password;
            set => SetProperty(ref _password, value);
        }

        public string RepeatPassword
        {
            get => _repeatPassword;
            set => SetProperty(ref _repeatPassword, value);
        }

        public string SecurityCode
        {
            get => _securityCode;
            set => SetProperty(ref _securityCode, value);
        }
        
        public int WizardPosition
        {
            get => _wizardPosition;
            set
            {
                SetProperty(ref _wizardPosition, value);

                // For example, moving to step 1 on a small device changes GridHeight from 300 to
                // 380.
                if (value == 0)
                {
                    if (App.IsASmallDevice())
                        GridHeight = 300;
                    else
                        GridHeight = 400;
                }
                else
                {
                    if (App.IsASmallDevice())
                        GridHeight = 380;
                    else
                        GridHeight = 500;
                }
            }
        }

        public int GridHeight
        {
            get => _gridHeight;
            set => SetProperty(ref _gridHeight, value);
        }
        
        private async Task Next()
        {
            try
            {
                // Positions other than 0 and 1 do nothing.
                switch (WizardPosition)
                {
                    case 0:
                        if (!Email.IsValidEmail())
                        {
                            await ShowAlert(AppResources.InsertValidEmailAddress);
                            return;
                        }

                        // Each press of Next on step 0 generates and sends a new code, replacing
                        // the previous one.
                        _verificationCode = System.Guid.NewGuid().ToString().Substring(0, 6).ToUpperInvariant();
                        var restResult = await _restClient.Account_ChangePasswordRequestAsync(Email, _verificationCode);
                        // Only a successful result stores the token and advances; otherwise the
                        // server's error message is shown and the user stays on step 0.
                        if (restResult.CompletedSuccesfully)
                        {
                            _passwordRecoveryToken = restResult.Result;
                            WizardPosition++;
                        }
                        else
                        {
                            await ShowAlert(restResult.ErrorMessage);
                        }

                        break;
                    
                    case 1:
                        if (string.IsNullOrEmpty(Password))
                        {
                            await ShowAlert(AppResources.ChoosePassword);
                            return;
                        }

                        // The same rules as registration: 8 to 100 characters with digits,
                        // letters, symbols and both cases.
                        var passwordValidator = new PasswordValidator(CheckTypes.Length
                                                                      | CheckTypes.Numbers
                                                                      | CheckTypes.Letters
                                                                      | CheckTypes.Symbols
                                                                      | CheckTypes.CaseUpperLower)
                        {
                            MinLength = 8,
                            MaxLength = 100
                        };
                        
                        if (!passwordValidator.Validate(Password)) 
                        {
                            await ShowAlert(AppResources.PasswordConstraintsViolated);
                            return;
                        }
                        
                        if (Password != RepeatPassword)
                        {
                            await ShowAlert(AppResources.DifferentPasswordsInserted);
                            return;
                        }
                        
                        // Checked last, after every local password check. The code is compared on
                        // the device and not sent to the server.
                        if (SecurityCode != _verificationCode)
                        {
                            await ShowAlert(AppResources.WrongSecurityCode);
                            return;
                        }
                        
                        var result = await _restClient.Account_ChangePasswordAsync(_passwordRecoveryToken, Password);
                        // On success the alert is awaited before the modal closes. When the call
                        // returns false, the user stays on step 1 and can retry with the same
                        // token.
                        if (result)
                        {
                            await ShowAlert(AppResources.PasswordChangedSuccesfully);
                            await Navigation.PopModalAsync();    
                        }
                        else
                        {
                            await ShowAlert(AppResources.SomethingWentWrong);
                        }
                        
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {  
                await ShowGenericExceptionAlert(ex);
            }

            return;
        }
        
        private async Task Close()
        {
            try
            {
                // Closes the modal from either step without changing the password.
                await Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                await ShowGenericExceptionAlert(ex);
            }
        }
    }
}
