/*
 * View model for the profile page. It holds an account service and several command properties, and
 * the constructor assigns the drawer-opening command. That command opens every master-detail page
 * found on the navigation stack.
 */
using System.Windows.Input;
using Pelritro.Mobile.LorlaRex.Commons.ViewModels;
using Xamarin.Forms;
using Pelritro.Mobile.Lorlarex.TheApp.Resx;
using Plugin.SimpleAudioPlayer;
using Plugin.SimpleAudioPlayer.Abstractions;
using Pelritro.Xamarin.Forms.Commons.Services;
using Pelritro.Mobile.LorlaRex.TheApp.Model;
using Pelritro.Xamarin.Forms.Commons.Helpers;
using Pelritro.Mobile.LorlaRex.TheApp.Services;

namespace Pelritro.Mobile.LorlaRex.TheApp.Features.MyProfile.ViewModels
{
    public class MyProfileViewModel : BaseViewModel
    {
        private readonly AccountService<AccountInfo> _accountService;

        public ICommand OpenMenuCommand { get; set; }
        public ICommand WifiConfigurationCommand { get; set; }
        public ICommand DeviceProvisioningCommand { get; set; }
        public ICommand AsksForInformationCommand { get; set; }

        public MyProfileViewModel(AccountService<AccountInfo> accountService)
        {
            OpenMenuCommand = new Command(() => OpenMenu());

            _accountService = accountService;
        }

        /// <summary>
        /// Setting IsPresented to true slides the drawer out. With no master-detail page on the
        /// stack, the loop changes nothing.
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
