/*
 * Code-behind for the service menu. It takes ServiceViewModel from the service provider as its
 * binding context and sizes the Circle element from the screen in device-independent units. Circle
 * becomes a square as wide as the screen, is scaled by the height-to-width ratio minus 0.6, and is
 * clipped to a rectangle whose left edge depends on that scale. On each appearance it asks the
 * platform status-bar service, if one is registered, for the dark style.
 */
using Microsoft.Extensions.DependencyInjection;
using Xamarin.Essentials;
using Xamarin.Forms;
using Pelritro.Xamarin.Forms.Commons.Helpers;
using Pelritro.Mobile.LorlaRex.TheApp.Features.Service.ViewModels;

namespace Pelritro.Mobile.LorlaRex.TheApp.Features.Service.Views
{
    public partial class ServicePage : ContentPage
    {
        public ServicePage()
        {
            InitializeComponent();

            var viewModel = Startup.ServiceProvider.GetService<ServiceViewModel>();

            BindingContext = viewModel;

            var displayInfo = DeviceDisplay.MainDisplayInfo;
            var width = displayInfo.Width;
            var height = displayInfo.Height;
            var density = displayInfo.Density;

            // Width and Height are in pixels, so dividing by Density gives device-independent
            // units; for example, 1080 pixels at density 3 gives 360.
            var deviceWidth = width / density;
            var deviceHeight = height / density;

            Circle.WidthRequest = deviceWidth;
            Circle.HeightRequest = deviceWidth;

            // For a 360 by 780 screen this gives 780 / 360 − 0.6 ≈ 1.567.
            var scaleRatio = (deviceHeight / deviceWidth) - 0.6;

            Circle.Scale = scaleRatio;
            Circle.Clip = new global::Xamarin.Forms.Shapes.RectangleGeometry
            {
                // With the numbers above, the left edge is (360 × 1.567 − 360) / 2 / 1.567 ≈ 65.
                // That is half the width gained by scaling, divided by the scale to bring it back
                // to Circle's own coordinates.
                Rect = new Rect((deviceWidth * scaleRatio - deviceWidth) / 2 / scaleRatio, 0, 1000, 1000)
            };
        }
        protected override void OnAppearing()
        {
            (DependencyService.Get<IStatusBarPlatformSpecific>())?.SetStatusBarDarkStyle();
            base.OnAppearing();
        }
    }
}
