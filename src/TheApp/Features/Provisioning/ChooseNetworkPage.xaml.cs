/*
 * Code-behind for a XAML page whose constructor only builds the layout declared in its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace pelritro.mobile.lorlarex.TheApp.Features.Provisioning
{
    public partial class ChooseNetworkPage : ContentPage
    {
        public ChooseNetworkPage()
        {
            InitializeComponent();
        }
    }
}
