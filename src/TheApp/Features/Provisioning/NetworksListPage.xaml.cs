using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace pelritro.mobile.lorlarex.TheApp.Features.Provisioning
{
    public partial class NetworksListPage : ContentPage
    {
        /// <summary>
        /// Code-behind for the networks list page; its layout and bindings come from the XAML file
        /// NetworksListPage.xaml beside it.
        /// </summary>
        public NetworksListPage()
        {
            // Builds the controls declared in the XAML, so it has to run before any code touches a
            // named element.
            InitializeComponent();
        }
    }
}
