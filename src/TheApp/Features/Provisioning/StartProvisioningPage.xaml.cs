/*
 * Code-behind for the start provisioning page; layout and bindings come from its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace pelritro.mobile.lorlarex.TheApp.Features.Provisioning
{
    public partial class StartProvisioningPage : ContentPage
    {
        public StartProvisioningPage()
        {
            InitializeComponent();
        }
    }
}
