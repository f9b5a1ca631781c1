/*
 * Drives the app end to end through AppSession against servers named Backend and Iotbox, covering
 * the Service screen's jobs. Each step taps, types, answers a dialog or waits for an expected
 * screen line, in order. LoggedIn and OpenScanner are the shared steps: a fresh account is signed
 * up and logged in, and then the scanner opens once both permission prompts are accepted. Besides
 * what the screen shows, the tests check side effects on the servers: backend log lines, installed
 * firmware bytes and uploaded log archives. Most tests follow a successful run with a refused one.
 */
using System.IO.Compression;
using Xunit;

namespace Pelritro.Mobile.Lorlarex.Tests
{
    /// <summary>The Service screen's provisioning, upgrade, diagnostics and extras.</summary>
    public class ServiceJobsTests
    {
        /// <summary>
        /// A new email on every call keeps tests from sharing an account; the same password must be
        /// used for both sign-up and login.
        /// </summary>
        static AppSession LoggedIn(Server backend = null, Server iotbox = null)
        {
            var app = new AppSession(backend, iotbox: iotbox);
            var email = AccountJobsTests.NewEmail();
            AccountJobsTests.SignUp(app, email, "Segreta#2026");
            AccountJobsTests.LogIn(app, email, "Segreta#2026");
            app.Expect("== ServicePage");
            return app;
        }

        /// <summary>
        /// Location is asked before the camera, and both must be answered yes before the scanner
        /// line appears.
        /// </summary>
        static void OpenScanner(AppSession app, string button)
        {
            app.Tap(button).Expect("DIALOG Allow the app to use LocationWhenInUse?").Do("yes");
            app.Expect("DIALOG Allow the app to use Camera?").Do("yes").Expect("(scanner: camera on");
        }

        [Fact]
        public void Provisioning_AssociatesFreeAndVendorBoxesAndShowsTheBackendsRefusals()
        {
            using var backend = Server.Start("Backend", "--Boxes:4:SerialNumber=LRX-0005", "--Boxes:4:Owner=vendor:Distributore Sud");
            using var app = LoggedIn(backend);
            // Refusing location shows the packaging hint and returns to the Service screen with no
            // button disabled, so the denial does not lock the feature.
            app.Tap("Provisioning the device").Expect("DIALOG Allow the app to use LocationWhenInUse?").Do("no");
            app.Expect("ALERT lorlaRex: Position data can be found in the packaging.").Do("ok");
            app.Expect("== ServicePage");
            Assert.DoesNotContain("(disabled)", app.Screen);

            OpenScanner(app, "Provisioning the device");
            // The resume page shows the scanned serial together with the position 45.4642, 9.19.
            app.Do("scan LRX-0001").Expect("== ProvisioningResumePage").Expect("LRX-0001").Expect("45.4642").Expect("9.19");
            app.Type("Your alias...", "Cantina").Tap("Associate to your account");
            app.Expect("ALERT lorlaRex: Successful provisioning (ok)").Do("ok").Expect("== ServicePage");
            // The assertion compares Printed's result with the serial captured by the pattern's
            // group, not with the whole log line.
            Assert.Equal("LRX-0001", backend.Printed(@"Box (LRX-0001) assigned to user\w+@example.com as ""Cantina"" at 45.4642, 9.19"));

            // No permission prompts are expected this time, because they were already granted
            // earlier in the same session.
            app.Tap("header_hamburger.svg").Tap("Service").Expect("== ServicePage");
            app.Tap("Provisioning the device").Expect("(scanner: camera on").Do("scan LRX-0002").Expect("== ProvisioningResumePage");
            app.Type("Your alias...", "Magazzino").Tap("Associate to your account");
            // LRX-0002 brings up a confirmation question before provisioning, and answering yes
            // completes it.
            app.Expect("ALERT lorlaRex: Insert the name of the device (yes/no)").Do("yes");
            app.Expect("ALERT lorlaRex: Successful provisioning (ok)").Do("ok");
            backend.Printed(@"Box (LRX-0002) assigned to user\w+@example.com as ""Magazzino""");

            app.Tap("header_hamburger.svg").Tap("Service").Tap("Provisioning the device").Expect("(scanner: camera on").Do("scan LRX-0003");
            // Here no alias is typed; LRX-0003 is refused as already associated, and the app stays
            // on the resume page.
            app.Tap("Associate to your account").Expect("ALERT lorlaRex: The IoT box is already associated with an account. (ok)").Do("ok");
            app.Expect("== ProvisioningResumePage");

            // The session ends on the backend while the vendor question is open, so the transfer is refused.
            app.Tap("header_back.png").Do("yes").Tap("header_hamburger.svg").Tap("Service").Tap("Provisioning the device");
            // LRX-0005 is the box the start arguments gave a vendor owner.
            app.Expect("(scanner: camera on").Do("scan LRX-0005");
            app.Tap("Associate to your account").Expect("ALERT lorlaRex: Insert the name of the device (yes/no)");
            backend.Restart();
            app.Do("yes").Expect("ALERT lorlaRex: Something went wrong.\nThe HTTP status code of the response was not expected (401).").Do("ok");
        }

        [Fact]
        public void Upgrade_DownloadsTheFirmwareJoinsTheHotspotAndInstallsIt()
        {
            using var app = LoggedIn();
            OpenScanner(app, "Software upgrade");
            app.Do("scan 351234567890001").Expect("== UpgradeIotboxSoftwarePage");
            // The download must reach 100% before the file name line appears, and that line
            // carries the 1.0.4 version.
            app.Expect("Downloading last upgrade... 100%").Expect("Nome file: install-1.0.4.aff - V1.0.4");
            app.Expect("Autenticazione OK!").Expect("Update software OK.");
            // The box stores the upload as InstallerV103.aff, and its bytes must match the
            // backend's firmware file exactly.
            var installed = Path.Combine(Server.Iotbox.Value.Folder, "installed", "InstallerV103.aff");
            var firmware = Path.Combine(Server.Root, "stubs", "Backend", "firmware", "install-1.0.4.aff");
            Assert.Equal(File.ReadAllBytes(firmware), File.ReadAllBytes(installed));

            // A second scan with a different serial fails at the hotspot step with the
            // connection-failure line.
            app.Do("back").Expect("== ServicePage").Tap("Software upgrade").Expect("(scanner: camera on").Do("scan 351234567890002");
            app.Expect("Connessione non riuscita.");
        }

        [Fact]
        public void Diagnostics_ReadsTheBoxLogsAndUploadsThem()
        {
            using var backend = Server.Start("Backend");
            using var app = LoggedIn(backend);
            OpenScanner(app, "Send diagnostic data");
            app.Do("scan 351234567890001").Expect("== RetrieveDiagnosticDataPage");
            // The expected lines follow the job's order: the box's version is read, the log is
            // fetched, the hotspot is left, and only then is the log uploaded.
            app.Expect("Versione attuale SW: V1.0.3").Expect("File di Log recuperato.").Expect("Disconnessione riuscita.");
            app.Expect("Invio del file di Log OK.");
            // Single() fails if no archive or more than one matches the serial prefix and the Logs
            // suffix, so each run must upload exactly one.
            var upload = Directory.GetFiles(Path.Combine(backend.Folder, "uploaded-logs"), "351234567890001-*-Logs.zip").Single();
            using (var zip = ZipFile.OpenRead(upload))
                Assert.Contains("firmware 1.0.3 started", new StreamReader(zip.GetEntry("iotbox.log")!.Open()).ReadToEnd());

            // Going back in the middle of a procedure asks for confirmation first.
            app.Tap("header_back.png").Expect("ALERT lorlaRex: Sei sicuro di voler interrompere la procedura? (yes/no)").Do("yes");
            // A serial the backend does not know ends in a 404 alert.
            app.Tap("Send diagnostic data").Expect("(scanner: camera on").Do("scan 000000000000000");
            app.Expect("ALERT lorlaRex: The HTTP status code of the response was not expected (404).").Do("ok");
        }

        [Fact]
        public async Task DiagnosticsAndUpgrade_LeaveTheHotspotWhenTheBoxRefusesARequest()
        {
            // With the box started with --TokenMinutes=0, authentication still succeeds but the
            // next request is refused with 401.
            using var box = Server.Start("Iotbox", "--TokenMinutes=0");
            using var app = LoggedIn(iotbox: box);
            // Resolved through Xamarin.Forms DependencyService, so the test can query the same
            // connector the app uses.
            var wifi = global::Xamarin.Forms.DependencyService.Get<Pelritro.Mobile.Lorlarex.Commons.Utils.Contracts.IWifiConnector>();
            OpenScanner(app, "Send diagnostic data");
            app.Do("scan 351234567890001").Expect("Autenticazione OK!");
            app.Expect("ALERT lorlaRex: The HTTP status code of the response was not expected (401).").Do("ok");
            // Leaving a network the phone is not joined to answers false.
            Assert.False(await wifi.DisconnectFromWifi("IOTBOX-0001"));

            // The upgrade path meets the same 401 after it starts sending, and it too must leave
            // the hotspot afterwards.
            app.Tap("header_back.png").Do("yes").Tap("Software upgrade").Expect("(scanner: camera on").Do("scan 351234567890001");
            app.Expect("Start invio software update....");
            app.Expect("ALERT lorlaRex: The HTTP status code of the response was not expected (401).").Do("ok");
            Assert.False(await wifi.DisconnectFromWifi("IOTBOX-0001"));
        }

        [Fact]
        public void ServiceScreen_ShowsTheInformationAndTheWifiPlaceholder()
        {
            using var app = LoggedIn();
            // The information button only shows an alert and does not navigate.
            app.Tap("Learn more about provisioning").Expect("ALERT lorlaRex: Provide the serial number and your current position.").Do("ok");
            app.Tap("Wi-Fi configuration").Expect("ALERT lorlaRex: WifiConfiguration TBD").Do("ok");
        }
    }
}
