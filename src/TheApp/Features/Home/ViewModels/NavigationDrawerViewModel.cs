/*
 * Drives the navigation drawer. Each page command builds a fresh page on every tap, hands it to
 * SetAsRootDetailPage, then runs CloseMenuCommand. The logout command asks for confirmation first.
 * The owner must assign both SetAsRootDetailPage and CloseMenuCommand, because the constructor
 * sets neither.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Pelritro.Mobile.Lorlarex.TheApp.Resx;
using Pelritro.Mobile.LorlaRex.Commons.ViewModels;
using Pelritro.Mobile.LorlaRex.TheApp.Features.MyMachines.Views;
using Pelritro.Mobile.LorlaRex.TheApp.Features.MyProfile.Views;
using Pelritro.Mobile.LorlaRex.TheApp.Features.Service.Views;

namespace Pelritro.Mobile.LorlaRex.TheApp.Features.Home.ViewModels
{
    /// <summary>
    /// The drawer's entries: each page entry becomes the root's Detail and closes the menu.
    /// </summary>
    public class NavigationDrawerViewModel : BaseViewModel
    {
        public Action<Page> SetAsRootDetailPage { get; set; }

        public ICommand CloseMenuCommand { get; set; }
        public ICommand ServiceCommand { get; set; }
        public ICommand MyMachinesCommand { get; set; }
        public ICommand MyProfileCommand { get; set; }
        public ICommand LogoutCommand { get; set; }

        public NavigationDrawerViewModel()
        {
            ServiceCommand = new Command(() => ShowDetail(new ServicePage()));
            MyMachinesCommand = new Command(() => ShowDetail(new MyMachinesPage()));
            MyProfileCommand = new Command(() => ShowDetail(new MyProfilePage()));
            LogoutCommand = new Command(async () => await Logout());
        }

        private void ShowDetail(Page page)
        {
            // The null-conditional calls skip an unassigned callback without an exception, so
            // either no page appears or the menu stays open.
            SetAsRootDetailPage?.Invoke(page);
            CloseMenuCommand?.Execute(null);
        }

        private async Task Logout()
        {
            // Only a Yes answer logs out, and the dialog shows on the current MainPage. The cast
            // to App throws if the running application is another type.
            if (await Application.Current.MainPage.DisplayAlert("lorlaRex", AppResources.ConfirmLogout, AppResources.Yes, AppResources.No))
                ((App)Application.Current).LogoutToLogin();
        }
    }
}
