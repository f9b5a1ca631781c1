/*
 * Plain data holder for one highlight item: image URI, title, description, icon and color, all
 * kept as strings with no validation or behaviour of its own.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Pelritro.Mobile.LorlaRex.Commons.ViewModels;
using Pelritro.Mobile.LorlaRex.TheApp.Features.OnBoarding.Views;
using Pelritro.Mobile.LorlaRex.TheApp.Services;

namespace Pelritro.Mobile.LorlaRex.TheApp.Features.OnBoarding.ViewModels
{
    public class HighlightData
    {
        public string ImageUri { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Icon { get; set; }
        public string Color { get; set; }
    }
}
