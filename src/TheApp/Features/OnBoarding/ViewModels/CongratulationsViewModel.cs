/*
 * View model for the screen that follows sign-up. Its back-to-login command clears the navigation
 * stack down to MySimpleLoginPage. OnAppearing asks the tracking prompt service for authorization,
 * and App Center analytics and crash reporting are started only when tracking was not already
 * allowed and the user grants it at that prompt.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using Pelritro.Mobile.Lorlarex.Commons.Utils.Contracts;
using Pelritro.Mobile.LorlaRex.Commons.ViewModels;
using Pelritro.Mobile.LorlaRex.TheApp.Features.OnBoarding.Views;

namespace Pelritro.Mobile.LorlaRex.TheApp.Features.OnBoarding.ViewModels
{
    public class CongratulationsViewModel : BaseViewModel
    {
        private readonly IAppTrackingPromptService _appTrackingPromptService;

        public ICommand BackToLoginCommand { get; set; }

        public CongratulationsViewModel(IAppTrackingPromptService appTrackingPromptService)
        {
            _appTrackingPromptService = appTrackingPromptService;
            
            BackToLoginCommand = new Command(async () => { await BackToLogin(); });
        }

        private async Task BackToLogin()
        {
            try
            {
                await CleanNavigationStackUntil<MySimpleLoginPage>();
            }
            catch (Exception ex)
            {
                // A failure while clearing the stack is shown as the generic alert instead of
                // escaping the command.
                await ShowGenericExceptionAlert(ex);
            }
        }

        internal async void OnAppearing()
        {
            // When tracking is already allowed, this method does nothing, so App Center is started
            // here only on the path where authorization is newly granted.
            if (!_appTrackingPromptService.IsTrackingAllowed())
            {
                if (await _appTrackingPromptService.RequestTrackingAuthorization())
                    AppCenter.Start("ios=" + "<APPCENTER_IOS_APP_SECRET>;" + "android=" + "<APPCENTER_ANDROID_APP_SECRET>" + ";",
                        typeof(Analytics), typeof(Crashes));
            }
        }
    }
}
