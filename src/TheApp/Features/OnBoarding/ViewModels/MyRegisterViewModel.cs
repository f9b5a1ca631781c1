/*
 * Drives a five-step sign-up wizard: Steps fixes the order (names, email, mobile number, SMS code,
 * password), and WizardPosition indexes the current step. Next validates only the current step's
 * fields and writes a localized message to ValidationErrorNote on failure. Otherwise it advances,
 * or on the last step builds a SignupDto and pushes the privacy and terms confirmation page. Next
 * runs through a NextCommand that disables itself on each execution, so each validation failure
 * and the exception path re-enable it through UnlockNextCommand. The mobile step normalizes the
 * number with libphonenumber and sends a generated code by SMS, which the next step compares in
 * memory.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using EzPasswordValidator.Checks;
using EzPasswordValidator.Validators;
using PhoneNumbers;
using Xamarin.Forms;
using Pelritro.Mobile.LorlaRex.Commons.Extensions;
using Pelritro.Mobile.LorlaRex.Commons.ViewModels;
using Pelritro.Mobile.LorlaRex.TheApp.Controls;
using Pelritro.Mobile.LorlaRex.TheApp.Features.OnBoarding.Views;
using Pelritro.Mobile.Lorlarex.TheApp.Resx;
using Pelritro.Mobile.LorlaRex.TheApp.Services;

namespace Pelritro.Mobile.LorlaRex.TheApp.Features.OnBoarding.ViewModels
{
    public class MyRegisterViewModel : BaseViewModel
    {
        /// <summary>
        /// Used only to send the verification SMS; the account itself is not created in this class.
        /// </summary>
        private readonly IRestClient _restClient;

        /// <summary>
        /// Assigned inside the Task.Run started by the constructor, not synchronously, so it is
        /// available only once that background work has completed.
        /// </summary>
        private PhoneNumberUtil _phoneNumberUtil;

        public ICommand BackCommand { get; set; }
        public ICommand BackToLoginCommand { get; set; }
        public ICommand NextCommand { get; set; }
        public ICommand EmailVerificationSendAgainCommand { get; set; }
        public ICommand MobileNumberVerificationSendAgainCommand { get; set; }

        /// <summary>
        /// Ordered list the wizard walks through; each Step carries its meaning and a
        /// back-reference to this view model, and WizardPosition indexes into it.
        /// </summary>
        public ObservableCollection<Step> Steps { get; } = new ObservableCollection<Step>();
        
        private string _firstName;
        private string _lastName;
        private string _password;
        private string _repeatPassword;
        private string _email;
        private string _repeatEmail;
        private string _emailVerificationCode;
        private string _mobileNumber;
        private string _mobileNumberVerificationCode;
        /// <summary>
        /// Holds the code sent in the most recent SMS; each send replaces it, so only the latest
        /// code is accepted by the verify step.
        /// </summary>
        private string _verificationCode = "";
        /// <summary>
        /// Message for the last failed check on the current step; cleared when a step passes
        /// validation and when stepping back.
        /// </summary>
        private string _validationErrorNote;
        private int _wizardPosition;
        private int _numberOfSteps;

        public MyRegisterViewModel(IRestClient restClient)
        {
            _restClient = restClient;

            // Gets the PhoneNumberUtil singleton and does one throwaway parse on a worker thread,
            // so the library's first-use work happens in the background rather than during
            // construction.
            Task.Run(() =>
            {
                _phoneNumberUtil = PhoneNumberUtil.GetInstance();
                _phoneNumberUtil.Parse("+393000000000", "IT");
            });
            
            BackCommand = new Command(async () => { await Back(); });
            // This is the self-disabling NextCommand type, not Xamarin's Command, so it stays
            // disabled after each tap until UnlockNextCommand resets it.
            NextCommand = new NextCommand(async () => { await Next(); });
            BackToLoginCommand = new Command(async () => { await BackToLogin(); });
            MobileNumberVerificationSendAgainCommand = new Command(async () => { await MobileNumberVerificationSendAgain(); });

            SetupWizardModel();
        }

        /// <summary>
        /// The cast relies on NextCommand still holding the NextCommand instance created in the
        /// constructor; any other ICommand assigned to the property would make it throw.
        /// </summary>
        public void UnlockNextCommand()
        {
            ((NextCommand) this.NextCommand).Reset();
        }
        
        /// <summary>
        /// Returns to the first step and rebuilds the step list. NumberOfSteps is taken from the
        /// count (5), so the Next/Confirm flags and the step label follow the list length. The
        /// order matters: the verify step compares against the code sent on the mobile-number step
        /// just before it.
        /// </summary>
        public void SetupWizardModel()
        {
            WizardPosition = 0;

            Steps.Clear();

            Steps.Add(new Step {Meaning = StepMeanings.FirstNameAndLastName, IsPatient = false, ParentViewModel = this});
            Steps.Add(new Step {Meaning = StepMeanings.Email, IsPatient = false, ParentViewModel = this});
            Steps.Add(new Step {Meaning = StepMeanings.MobileNumber, IsPatient = false, ParentViewModel = this});
            Steps.Add(new Step {Meaning = StepMeanings.VerifyMobileNumber, IsPatient = false, ParentViewModel = this});
            Steps.Add(new Step {Meaning = StepMeanings.Password, IsPatient = false, ParentViewModel = this});

            NumberOfSteps = Steps.Count;
        }
        
        public string FirstName
        {
            get => _firstName;
            set => SetProperty(ref _firstName, value);
        }
        
        public string LastName
        {
            get => _lastName;
            set => SetProperty(ref _lastName, value);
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
        
        public string Email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }
        
        public string RepeatEmail
        {
            get => _repeatEmail;
            set => SetProperty(ref _repeatEmail, value);
        }
        
        public string EmailVerificationCode
        {
            get => _emailVerificationCode;
            set => SetProperty(ref _emailVerificationCode, value);
        }

        public string MobileNumber
        {
            get => _mobileNumber;
            set => SetProperty(ref _mobileNumber, value);
        }
        
        public string MobileNumberVerificationCode
        {
            get => _mobileNumberVerificationCode;
            set => SetProperty(ref _mobileNumberVerificationCode, value);
        }

        public string ValidationErrorNote
        {
            get => _validationErrorNote;
            set => SetProperty(ref _validationErrorNote, value);
        }
        
        public int WizardPosition
        {
            get => _wizardPosition;
            set
            {
                // The three derived properties below have no backing fields and are computed from
                // WizardPosition, so their change notifications are raised here by hand.
                SetProperty(ref _wizardPosition, value);
                NotifyPropertyChanged(nameof(IsNextVisible));
                NotifyPropertyChanged(nameof(IsConfirmVisible));
                NotifyPropertyChanged(nameof(WizardPositionHumanized));
            }        }

        /// <summary>
        /// With 5 steps, positions 0 to 3 show Next and position 4 shows Confirm; the two flags are
        /// never true together.
        /// </summary>
        public bool IsNextVisible => WizardPosition < NumberOfSteps - 1;

        public bool IsConfirmVisible => WizardPosition == NumberOfSteps - 1;

        /// <summary>
        /// Italian progress label, one-based: position 2 of 5 steps gives "Passo 3 di 5".
        /// </summary>
        public string WizardPositionHumanized => $"Passo {(WizardPosition + 1)} di {NumberOfSteps}";
        
        public int NumberOfSteps
        {
            get => _numberOfSteps;
            set => SetProperty(ref _numberOfSteps, value);
        }
        
        /// <summary>
        /// On the first step this leaves the page; otherwise it moves back one step and clears the
        /// error note, keeping every value already typed.
        /// </summary>
        private async Task Back()
        {
            try
            {
                if (WizardPosition == 0)
                {
                    await Navigation.PopAsync();
                }
                else
                {
                    WizardPosition = WizardPosition - 1;
                    ValidationErrorNote = "";
                }
            }
            catch (Exception ex)
            {
                await ShowGenericExceptionAlert(ex);
            }
        }
        
        /// <summary>
        /// On the first step a single pop is enough. On later steps it asks for confirmation, and
        /// only on Yes does it clear the stack down to MySimpleLoginPage, discarding the wizard's
        /// progress.
        /// </summary>
        private async Task BackToLogin()
        {
            try
            {
                if (WizardPosition == 0)
                {
                    await Navigation.PopAsync();
                }
                else
                {
                    if (await Application.Current.MainPage.DisplayAlert (
                        "lorlaRex", AppResources.BackToLoginAlert, AppResources.Yes, AppResources.No))   
                        await CleanNavigationStackUntil<MySimpleLoginPage>();
                }
            }
            catch (Exception ex)
            {
                await ShowGenericExceptionAlert(ex);
            }
        }
        
        /// <summary>
        /// Repeats the send from the mobile-number step. The number is reparsed and reformatted and
        /// a fresh code is generated, so the previously sent code stops matching. Only parse errors
        /// become a validation note; a failing REST call reaches the generic alert.
        /// </summary>
        private async Task MobileNumberVerificationSendAgain()
        {
            try
            {
                PhoneNumber number = null;
                try
                {
                    // With default region "IT", a number typed without a leading + is read as
                    // Italian, while one starting with + keeps its own country code.
                    number = _phoneNumberUtil.Parse(MobileNumber, "IT");
                    MobileNumber = _phoneNumberUtil.Format(number, PhoneNumberFormat.INTERNATIONAL);
                    // Takes the first six characters of a new GUID's standard string, which are
                    // hex digits, and uppercases them; a GUID beginning 3f2a9c1b gives the code
                    // 3F2A9C.
                    _verificationCode = System.Guid.NewGuid().ToString().Substring(0,6).ToUpperInvariant();
                    await _restClient.Account_SendVerifySmsAsync(MobileNumber, _verificationCode);
                    await ShowAlert(AppResources.NewVerificationCodeSent);
                }
                catch (NumberParseException)
                {
                    ValidationErrorNote = AppResources.WrongNumberFormat;
                    return;
                }
            }
            catch (Exception ex)
            {
                await ShowGenericExceptionAlert(ex);
            }
        }
        
        /// <summary>
        /// Validates the step at WizardPosition, chosen by its Meaning. Any failure sets the note,
        /// re-enables the command and returns without moving. Success clears the note and then
        /// either advances one step or, on the last step, submits.
        /// </summary>
        private async Task Next()
        {
            try
            {
                switch (Steps[WizardPosition].Meaning)
                {
                    case StepMeanings.FirstNameAndLastName :
                        // Only null and empty are rejected, so names made of spaces pass.
                        if (string.IsNullOrEmpty(FirstName) || string.IsNullOrEmpty(LastName))
                        {
                            ValidationErrorNote = AppResources.AllFieldsMandatory;
                            UnlockNextCommand();
                            return;
                        }
                        break;
                    
                    case StepMeanings.Email :
                        if (!Email.IsValidEmail())
                        {
                            ValidationErrorNote = AppResources.InsertValidEmailAddress;
                            UnlockNextCommand();
                            return;
                        }

                        // Checked after the format check, so two different invalid addresses
                        // report the format error rather than the mismatch.
                        if (Email != RepeatEmail)
                        {
                            ValidationErrorNote = AppResources.DifferentEmailsInserted;
                            UnlockNextCommand();
                            return;
                        }
                        
                        break;
                    
                    case StepMeanings.MobileNumber :
                        if (string.IsNullOrEmpty(MobileNumber))
                        {
                            ValidationErrorNote = AppResources.InsertInternationalNumber;
                            UnlockNextCommand();
                            return;
                        }

                        // The SMS is sent here, before advancing, so the verify step has a code to
                        // compare. Going Back and pressing Next again sends a new code and
                        // replaces the old one.
                        try
                        {
                            var number = _phoneNumberUtil.Parse(MobileNumber, "IT");
                            // MobileNumber is overwritten with its international form, which is
                            // what the user then sees and what ends up in the SignupDto.
                            MobileNumber = _phoneNumberUtil.Format(number, PhoneNumberFormat.INTERNATIONAL);
                            _verificationCode = System.Guid.NewGuid().ToString().Substring(0,6).ToUpperInvariant();
                            await _restClient.Account_SendVerifySmsAsync(MobileNumber, _verificationCode);
                        }
                        catch (NumberParseException)
                        {
                            // Only parse errors are handled locally; a failing SMS call falls
                            // through to the outer catch, which also re-enables the command.
                            ValidationErrorNote = AppResources.WrongNumberFormat;
                            UnlockNextCommand();
                            return;
                        }
                        
                        break;
                    
                    case StepMeanings.VerifyMobileNumber :
                        if (string.IsNullOrEmpty(MobileNumberVerificationCode))
                        {
                            ValidationErrorNote = AppResources.InsertVerificationCode;
                            UnlockNextCommand();
                            return;
                        }
                        
                        // An exact, case-sensitive comparison with the uppercase generated code,
                        // so the right characters typed in lowercase are rejected.
                        if (MobileNumberVerificationCode != _verificationCode)
                        {
                            ValidationErrorNote = AppResources.WrongVerificationCode;
                            UnlockNextCommand();
                            return;
                        }
                        
                        break;
                    
                    case StepMeanings.Password :
                        if (string.IsNullOrEmpty(Password))
                        {
                            ValidationErrorNote = AppResources.ChoosePassword;
                            UnlockNextCommand();
                            return;
                        }

                        // Requires a length of 8 to 100 plus digits, letters, symbols and both
                        // cases. For example, Abcdefg1 fails for lacking a symbol, while Abcdef1!
                        // passes.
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
                            ValidationErrorNote = AppResources.PasswordConstraintsShort;
                            UnlockNextCommand();
                            return;
                        }

                        // Compared only after the strength check, so a mismatch is reported only
                        // for a password that already meets the rules.
                        if (Password != RepeatPassword)
                        {
                            ValidationErrorNote = AppResources.DifferentPasswordsInserted;
                            UnlockNextCommand();
                            return;
                        }
                        
                        break;
                }

                ValidationErrorNote = string.Empty;

                // Every step but the last ends here after moving one step forward.
                if (WizardPosition < NumberOfSteps - 1)
                {
                    WizardPosition = WizardPosition + 1;
                    return;
                }

                // Reached only after the last step validates. UserName is set to the email, and
                // all three acceptance flags start false before the dto is handed to the
                // confirmation page.
                var signupDto = new SignupDto
                {
                    MainRole = "User",

                    UserName = Email,
                    FirstName = FirstName,
                    LastName = LastName,
                    Password = Password,
                    Email = Email,
                    PhoneNumber = MobileNumber,
                    IsPrivacyAccepted = false,
                    IsTermsAndConditionsAccepted = false,
                    IsMarketingActionsAccepted = false
                };
                await Navigation.PushAsync(new ResumePrivacyAndTermsConfirmationPage(signupDto));
            }
            catch (Exception ex)
            {
                // Re-enables the command so the user can retry once the alert is dismissed.
                UnlockNextCommand();
                await ShowGenericExceptionAlert(ex);
            }

            return;
        }
    }
}
