/*
 * Sets up the app at launch: it reads the installed version, starts the service container, picks a
 * theme by screen size, and asks a remote configuration call whether this build is older than the
 * one published for its platform. The update check runs before any page is chosen; GetMainPage
 * then routes to the update page, the signed-in shell or the login page. LogoutToLogin clears the
 * account and trims the navigation stack back to a login or shell page. Telemetry starts in
 * OnStart only when the tracking prompt service allows it.
 */
using System;
using System.Linq;

using ZXing.Mobile;
using Xamarin.Forms.Shapes;
using Xamarin.Forms;
using Xamarin.Essentials;

using Pelritro.Mobile.Lorlarex.TheApp.Resx;
using Pelritro.Mobile.LorlaRex.TheApp.Model;
using Pelritro.Mobile.LorlaRex.TheApp.Services;
using Pelritro.Mobile.LorlaRex.TheApp.Features.OnBoarding.Views;
using Pelritro.Mobile.LorlaRex.TheApp.Features.Home.Views;

using Pelritro.Xamarin.Forms.Commons.Services;

using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Microsoft.Extensions.DependencyInjection;
using Sharpnado.Shades;

using Pelritro.Mobile.Lorlarex.Commons.Utils;
using Pelritro.Mobile.Lorlarex.Commons.Utils.Contracts;

namespace Pelritro.Mobile.LorlaRex
{
    public partial class App : Application
    {
        /// <summary>
        /// Holds "version (build)", e.g. "1.2.3" and "45" give "1.2.3 (45)"; the default is shown
        /// until the constructor overwrites it.
        /// </summary>
        public static string AppVersion { get; set; } = "V0.0.0 (0)";

        /// <summary>
        /// Sizes in device-independent units; both must be met for a device to count as small.
        /// </summary>
        private const int SMALLWIDTHRESOLUTION = 360;
        private const int SMALLHEIGHTRESOLUTION = 640;

        [Obsolete]
        public App()
        {
            Device.SetFlags(new[] { "Shapes_Experimental" });
            VersionInfo info = DependencyService.Get<IAppVersion>().GetVersionAndBuildNumber();
            AppVersion = info.VersionNumber + " (" + info.BuildNumber + ")";

            // The service container must exist before the rest of the constructor and GetMainPage
            // resolve services from Startup.ServiceProvider.
            Startup.Init();
            InitializeComponent();

            if (IsASmallDevice())
            {
                StylesDictionary.MergedDictionaries.Add(SmallDevicesTheme.SharedInstance);
            }
            else
            {
                StylesDictionary.MergedDictionaries.Add(DefaultTheme.SharedInstance);
            }

            // Any failure below, including an unparseable local or published version or a failed
            // request, lands in the catch and leaves the app usable without forcing an update.
            Initializer.Initialize(false, false);
            var rClient = Startup.ServiceProvider.GetService<IRestClient>();
            var update = false;
            try
            {
                // Blocks the constructor until the configuration request finishes.
                var apiConfiguration = rClient.Service_AppOverallConfigurationAsync().Result;

                // Versions are compared part by part, so "1.10.0" is newer than "1.9.0". Each
                // platform is compared with its own published version.
                var currentAppVersion = Version.Parse(info.VersionNumber);

                if (global::Xamarin.Essentials.DeviceInfo.Platform == global::Xamarin.Essentials.DevicePlatform.Android)
                {
                    // "*" means no version is enforced on this platform, so Version.Parse is never
                    // reached for it.
                    if (apiConfiguration.DroidActualPublishedVersion == "*")
                    {
                        update = false;
                    }
                    else
                    {
                        if (currentAppVersion < Version.Parse(apiConfiguration.DroidActualPublishedVersion))
                        {
                            update = true;
                        }
                    }
                }
                else
                {
                    if (apiConfiguration.IosActualPublishedVersion == "*")
                    {
                        update = false;
                    }
                    else
                    {
                        if (currentAppVersion < Version.Parse(apiConfiguration.IosActualPublishedVersion))
                        {
                            update = true;
                        }
                    }
                }
            }
            catch (Exception)
            {
                update = false;
            }

            Resources["DefaultStringResources"] = new AppResources();
            // Runs after the string resources are set so that the first page can bind to them.
            MainPage = GetMainPage(update);
        }

        public static bool IsASmallDevice()
        {
            DisplayInfo displayInfo = DeviceDisplay.MainDisplayInfo;

            // Pixels divided by density give device-independent units, e.g. 1080x1920 at density 3
            // becomes 360x640 and counts as small. A landscape reading of 640x360 fails the width
            // test.
            var width = displayInfo.Width / displayInfo.Density;
            var height = displayInfo.Height / displayInfo.Density;

            return width <= SMALLWIDTHRESOLUTION && height <= SMALLHEIGHTRESOLUTION;
        }

        public static Page GetMainPage(bool requestUpdate)
        {
            var accountService = Startup.ServiceProvider.GetService<AccountService<AccountInfo>>();

            // A required update takes priority over the login state.
            if (requestUpdate)
            {
                return new RequestUpdatePage();
            }
            else
            {
                if (accountService.IsLoggedIn)
                {
                    return new NavigationPage(new RootMasterDetailPage())
                    {
                    // text color of navigation bar
                    BarTextColor = Color.FromHex("#6F6F6F")
                    };
                }
                else
                {
                    return new NavigationPage(new MySimpleLoginPage())
                    {
                        // text color of navigation bar
                        BarTextColor = Color.FromHex("#6F6F6F")
                    };
                }
            }
        }


        public void LogoutToLogin()
        {
            // Does nothing unless an account is signed in.
            var accountService = Startup.ServiceProvider.GetService<AccountService<AccountInfo>>();
            if (accountService.IsLoggedIn)
            {
                accountService.Clear();

                Application.Current.MainPage.Navigation.PushAsync(new MySimpleLoginPage());

                var backPages = Application.Current.MainPage.Navigation.NavigationStack.ToArray();
                // Starts one below the top entry and walks toward the root, removing each page
                // until a login page or the signed-in shell is met; that page and those below it
                // stay.
                for (int i = backPages.Length - 2; i >= 0; i--)
                {
                    if (typeof(MySimpleLoginPage) == backPages[i].GetType() ||
                        typeof(RootMasterDetailPage) == backPages[i].GetType())
                    {
                        break;
                    }
                    Application.Current.MainPage.Navigation.RemovePage(backPages[i]);
                }
            }
        }

        protected override void OnStart()
        {
            base.OnStart();

            // Analytics and crash reporting start only with tracking consent.
            if (DependencyService.Get<IAppTrackingPromptService>().IsTrackingAllowed())
            {
                // Handle when your app starts
                AppCenter.Start("ios=<app-center-ios-app-secret>;android=<app-center-android-app-secret>;",
                    typeof(Analytics), typeof(Crashes));
            }

        }

        
    }
}
