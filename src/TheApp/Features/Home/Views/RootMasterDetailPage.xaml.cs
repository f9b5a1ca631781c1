/*
 * Root navigation shell. The drawer gets this page so it can change Detail, and the service page
 * is shown first.
 */
using Pelritro.Mobile.LorlaRex.TheApp.Features.Service.Views;
using Xamarin.Forms;

namespace Pelritro.Mobile.LorlaRex.TheApp.Features.Home.Views
{
	public partial class RootMasterDetailPage : MasterDetailPage
    {
        public RootMasterDetailPage()
        {
            InitializeComponent();
            Master = new NavigationDrawerPage(this);
            Detail = new ServicePage();
        }
    }
}
