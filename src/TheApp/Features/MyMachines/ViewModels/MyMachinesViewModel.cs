/*
 * View model for the machines page. It holds an account service and exposes a command that opens
 * the side drawer.
 */
using System.Windows.Input;
using Pelritro.Mobile.LorlaRex.Commons.ViewModels;
using Xamarin.Forms;
using Pelritro.Mobile.Lorlarex.TheApp.Resx;
using Pelritro.Xamarin.Forms.Commons.Services;
using Pelritro.Mobile.LorlaRex.TheApp.Model;
using Pelritro.Xamarin.Forms.Commons.Helpers;
using Pelritro.Mobile.LorlaRex.TheApp.Services;

namespace Pelritro.Mobile.LorlaRex.TheApp.Features.MyMachines.ViewModels
{
    public class MyMachinesViewModel : BaseViewModel
    {
        private readonly AccountService<AccountInfo> _accountService;

        public ICommand OpenMenuCommand { get; set; }

        public MyMachinesViewModel(AccountService<AccountInfo> accountService)
        {
            OpenMenuCommand = new Command(() => OpenMenu());

            _accountService = accountService;
        }

        /// <summary>
        /// Walks every page on the current navigation stack and sets IsPresented on each
        /// master-detail page it finds, which slides its drawer open. If none is on the stack, the
        /// command does nothing.
        /// </summary>
        void OpenMenu()
        {
            foreach (Page p in Navigation.NavigationStack)
            {
                if (p is MasterDetailPage)
                {
                    ((MasterDetailPage)p).IsPresented = true;
                }
            }
        }
    }
}
