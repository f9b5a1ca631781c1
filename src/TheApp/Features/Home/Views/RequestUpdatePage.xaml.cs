/*
 * Shows a page asking the user to update the app. A tap opens the store listing for the running
 * platform: the Google Play page on Android and the Apple App Store page on every other platform.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Pelritro.Mobile.LorlaRex.TheApp.Features.Home.Views
{
    public partial class RequestUpdatePage : ContentPage
    {
        public RequestUpdatePage()
        {
            InitializeComponent();
        }

        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                Launcher.TryOpenAsync(new Uri("https://play.google.com/store/apps/details?id=PLAY_STORE_APP_ID"));
            }
            else
            {
                Launcher.TryOpenAsync(new Uri("https://apps.apple.com/it/app/APP_STORE_APP_NAME/idAPP_STORE_APP_ID"));
            }
        }
    }
}
