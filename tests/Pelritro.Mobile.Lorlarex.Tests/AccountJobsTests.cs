using Xunit;

namespace Pelritro.Mobile.Lorlarex.Tests
{
    /// <summary>Start, log in, sign up, password recovery, home menu, automatic logout.</summary>
    public class AccountJobsTests
    {
        /// <summary>
        /// The "N" format gives 32 hex digits, so each call yields a new address. This matters
        /// because the lazily started Backend is shared by the whole run and keeps its accounts,
        /// and a reused address ends in "The account is already existing."
        /// </summary>
        internal static string NewEmail() => $"user{Guid.NewGuid():N}@example.com";

        /// <summary>Goes through the five wizard steps up to the summary.</summary>
        static void FillWizard(AppSession app, string email, string password)
        {
            // Each Expect after NEXT waits for the next step's header, so the next Type only runs
            // once that step's fields are on the screen.
            app.Tap("SIGN UP").Expect("Create your account").Tap("NEXT").Expect("Passo 1 di 5");
            app.Type("Name", "Mario").Type("Last name", "Bianchi").Tap("NEXT").Expect("Passo 2 di 5");
            app.Type("email address", email).Type("Repeat email address", email).Tap("NEXT").Expect("Passo 3 di 5");
            app.Type("phone number", "+39 333 1234567").Tap("NEXT").Expect("Passo 4 di 5");
            // The phone number is typed as "+39 333 1234567", but the Backend prints it as "+39
            // 333 123 4567", and the plus sign is escaped. Printed moves past the matched line, so
            // a later sign-up reads its own SMS.
            var code = app.Backend.Printed(@"SMS to \+39 333 123 4567: your verification code is (\w+)");
            app.Type("Verification code", code).Tap("NEXT").Expect("Passo 5 di 5");
            app.Type("Insert password", password).Type("Repeat password", password).Tap("NEXT").Expect("Summary of the inserted data:");
            // Items 3 and 4 are tapped by number. In SignUp_ChecksEachStepAndTheConsents,
            // confirming without them gives "Impossible to confirm the registration", and
            // confirming with them succeeds.
            app.Do("tap 3").Do("tap 4").Tap("CONFIRM REGISTRATION");
        }

        /// <summary>Signs up through the whole wizard and returns to the login page.</summary>
        internal static void SignUp(AppSession app, string email, string password)
        {
            FillWizard(app, email, password);
            // The dialog text is the one DeviceServices.RequestTrackingAuthorization asks with.
            // Answering "no" stores "no" under its preference key.
            app.Expect("Congratulations!").Expect("DIALOG Allow the app to track").Do("no");
            // The label is matched exactly as the app spells it.
            app.Tap("X Back to loging").Expect("Login to your account");
        }

        internal static void LogIn(AppSession app, string email, string password)
        {
            // This waits for nothing, so each caller Expects the page or alert that should follow.
            app.Type("Email", email).Type("Password", password).Tap("LOGIN");
        }

        [Fact]
        public void Start_ShowsLoginThenHomeOnceAnAccountIsStored()
        {
            var email = NewEmail();
            string dataFolder;
            using (var app = new AppSession())
            {
                // This checks both that the login page comes first and that its LOGIN button is
                // item 3 on the screen.
                app.Expect("== MySimpleLoginPage").Expect("[3] button LOGIN");
                SignUp(app, email, "Segreta#2026");
                LogIn(app, email, "Segreta#2026");
                app.Expect("== ServicePage").Expect("Mario Bianchi");
                dataFolder = app.DataFolder;
            }
            // Reusing the first session's data folder makes the app start from what the first run
            // stored, so it must open the home page without a login.
            using (var again = new AppSession(dataFolder: dataFolder))
                again.Expect("== ServicePage").Expect("Mario Bianchi");
        }

        [Fact]
        public void Start_ShowsTheUpdatePageWhenANewerVersionIsPublished()
        {
            // A separate Backend started with a published Android version of 1.1.0, so the shared
            // Backend's version stays untouched for other tests.
            using var backend = Server.Start("Backend", "--AppVersions:Android=1.1.0");
            using (var app = new AppSession(backend))
            {
                app.Expect("== RequestUpdatePage").Expect("There is an higher version").Tap("Update");
                app.Expect("BROWSER https://play.google.com/store/apps/details?id=PLAY_STORE_APP_ID");
            }
            // A version whose last part has two digits, 1.0.10, must still count as older than
            // 1.1.0.
            using (var twoDigitPatch = new AppSession(backend, appVersion: "1.0.10"))
                twoDigitPatch.Expect("== RequestUpdatePage");
        }

        [Fact]
        public void LogIn_RefusesEmptyFieldsWrongPasswordAndUnknownAccount()
        {
            var email = NewEmail();
            using var app = new AppSession();
            // With both fields empty, the alert appears before any account exists.
            app.Tap("LOGIN").Expect("ALERT Alert: Email and Password is need! (ok)").Do("ok");
            SignUp(app, email, "Segreta#2026");
            LogIn(app, email, "Sbagliata#2026");
            app.Expect("ALERT Alert: Not authorized (ok)").Do("ok");
            LogIn(app, NewEmail(), "Segreta#2026");
            app.Expect("ALERT Alert: Account doesn't exist (ok)").Do("ok");
            LogIn(app, email, "Segreta#2026");
            app.Expect("== ServicePage");
        }

        [Fact]
        public void SignUp_ChecksEachStepAndTheConsents()
        {
            var email = NewEmail();
            using var app = new AppSession();
            app.Tap("SIGN UP").Tap("NEXT").Expect("Passo 1 di 5");
            // Only the name is filled, so the step refuses. Values typed earlier stay, and the
            // next Type completes the step.
            app.Type("Name", "Anna").Tap("NEXT").Expect("All fields are mandatory.");
            app.Type("Last name", "Verdi").Tap("NEXT").Expect("Passo 2 di 5");
            app.Type("email address", "not-an-email").Tap("NEXT").Expect("Please insert a valid email address!");
            app.Type("email address", email).Type("Repeat email address", "x" + email).Tap("NEXT").Expect("The insered emails are different!");
            app.Type("Repeat email address", email).Tap("NEXT").Expect("Passo 3 di 5");
            app.Type("phone number", "abc").Tap("NEXT").Expect("Please, check your phone number!");
            app.Type("phone number", "+39 347 7654321").Tap("NEXT").Expect("Passo 4 di 5");
            var code = app.Backend.Printed(@"SMS to \+39 347 765 4321: your verification code is (\w+)");
            app.Type("Verification code", "WRONG1").Tap("NEXT").Expect("The verification code inserted is not valid.");
            app.Type("Verification code", code).Tap("NEXT").Expect("Passo 5 di 5");
            // "short" has 5 characters, below the minimum of 8.
            app.Type("Insert password", "short").Type("Repeat password", "short").Tap("NEXT").Expect("Password must have minimum 8 character");
            app.Type("Insert password", "Segreta#2026").Type("Repeat password", "Segreta#2027").Tap("NEXT").Expect("The insered passwords are different!");
            // The summary shows the phone number regrouped from the typed "+39 347 7654321".
            app.Type("Repeat password", "Segreta#2026").Tap("NEXT").Expect("Summary of the inserted data:").Expect("Anna").Expect("+39 347 765 4321");

            // The consents are not ticked yet, so confirming is refused.
            app.Tap("CONFIRM REGISTRATION").Expect("ALERT Alert: Impossible to confirm the registration").Do("ok");
            app.Tap("Conditions").Tap("Privacy Policy").Expect("BROWSER http://company.example/it/privacy-policy/");
            app.Do("tap 3").Do("tap 4").Tap("CONFIRM REGISTRATION").Expect("Congratulations!");
            app.Expect("DIALOG Allow the app to track").Do("yes");
            // Answering yes to the tracking prompt must lead the app to configure AppCenter.
            Assert.True(Microsoft.AppCenter.AppCenter.Configured);
            app.Tap("X Back to loging").Expect("Login to your account");

            // The same email is signed up a second time, so the alert comes after CONFIRM
            // REGISTRATION at the end of the wizard.
            FillWizard(app, email, "Segreta#2026");
            app.Expect("ALERT Alert: The account is already existing.");
        }

        [Fact]
        public void PasswordRecovery_ChangesThePasswordWithTheCodeSentByEmail()
        {
            var email = NewEmail();
            using var app = new AppSession();
            SignUp(app, email, "Vecchia#2026");
            app.Tap("Forgot your password?").Expect("== PasswordRecoveryPage");
            // The update fields must not appear for an unknown account; the next line checks this
            // after the alert is dismissed.
            app.Type("Email", NewEmail()).Tap("NEXT").Expect("ALERT lorlaRex: Account doesn't exist").Do("ok");
            Assert.DoesNotContain("Update your password", app.Screen);
            app.Type("Email", email).Tap("NEXT").Expect("Update your password");
            var code = app.Backend.Printed(@"E-mail to " + email + @": your security code to change the password is (\w+)");
            // "ZZZZZZ" is a code the Backend did not send, so the change is refused.
            app.Type("New Password", "Nuova#2026").Type("Repeat New Password", "Nuova#2026").Type("Security Code", "ZZZZZZ").Tap("NEXT");
            app.Expect("ALERT lorlaRex: Wrong security code").Do("ok");
            // Only the code is retyped, and the two password fields keep "Nuova#2026".
            app.Type("Security Code", code).Tap("NEXT").Expect("Your password has been changed.").Do("ok");
            app.Expect("== MySimpleLoginPage");
            // After the change, the old password is refused and the new one logs in.
            LogIn(app, email, "Vecchia#2026");
            app.Expect("ALERT Alert: Not authorized").Do("ok");
            LogIn(app, email, "Nuova#2026");
            app.Expect("== ServicePage");
        }

        [Fact]
        public void Home_MenuSwitchesPagesAndLogoutForgetsTheAccount()
        {
            var email = NewEmail();
            using var app = new AppSession();
            SignUp(app, email, "Segreta#2026");
            LogIn(app, email, "Segreta#2026");
            // The menu button is matched by its image name. The menu is reopened before each item.
            app.Expect("== ServicePage").Tap("header_hamburger.svg").Expect("== NavigationDrawerPage \"Menu\"");
            app.Tap("My machines").Expect("== MyMachinesPage").Tap("header_hamburger.svg");
            app.Tap("My profile").Expect("== MyProfilePage").Tap("header_hamburger.svg");
            app.Tap("Service").Expect("== ServicePage").Tap("header_hamburger.svg");
            app.Tap("Logout").Expect("ALERT lorlaRex: Confirm logout? (yes/no)").Do("yes");
            app.Expect("== MySimpleLoginPage");
            // After logout, the stored account preference reads as empty; the default "" also
            // covers a removed key.
            Assert.Equal("", global::Xamarin.Essentials.Preferences.Get("ITINF.ACCOUNTINFO", ""));
        }

        [Fact]
        public void BackendAnswering401_LogsOutToTheLoginPage()
        {
            var email = NewEmail();
            using var backend = Server.Start("Backend");
            using var app = new AppSession(backend);
            SignUp(app, email, "Segreta#2026");
            LogIn(app, email, "Segreta#2026");
            app.Expect("== ServicePage");
            // Restarting gives the Backend fresh in-memory state on the same port, so the
            // logged-in session it handed out is no longer known. The app's next call after the
            // scan gets a 401.
            backend.Restart();
            app.Tap("Send diagnostic data").Expect("DIALOG").Do("yes").Expect("DIALOG").Do("yes");
            app.Expect("(scanner: camera on").Do("scan 351234567890001");
            app.Expect("== MySimpleLoginPage");
        }
    }
}
