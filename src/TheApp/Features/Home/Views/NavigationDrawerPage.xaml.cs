/*
 * Builds the drawer page for a root master-detail page. It takes a NavigationDrawerViewModel from
 * the app's service provider and gives it two callbacks that act on that root page.
 */
using Pelritro.Mobile.Lorlarex.TheApp.Resx;
using Pelritro.Mobile.LorlaRex.TheApp.Features.Home.ViewModels;
using Xamarin.Forms;
using Microsoft.Extensions.DependencyInjection;

namespace Pelritro.Mobile.LorlaRex.TheApp.Features.Home.Views
{
	public partial class NavigationDrawerPage : ContentPage
	{
		RootMasterDetailPage _rootMasterDetailsPage = null;

		public NavigationDrawerPage(RootMasterDetailPage rootMasterDetailsPage)
		{	
			_rootMasterDetailsPage = rootMasterDetailsPage;
			InitializeComponent();
			var vm = Startup.ServiceProvider.GetService<NavigationDrawerViewModel> ();
			// Through these hooks the view model can replace the shown detail page and hide the
			// drawer without holding the root page itself.
			vm.SetAsRootDetailPage = (Page page) =>
			{
				_rootMasterDetailsPage.Detail = page;
			};
			vm.CloseMenuCommand = new Command(() => 
			{
				_rootMasterDetailsPage.IsPresented = false;
			});
			BindingContext = vm;
		}
	}
}
