/*
 * Exposes back and open-menu commands through Navigation: one pops the current page, the other
 * presents the flyout of any master-detail page in the navigation stack.
 */
using System.Windows.Input;
using Pelritro.Mobile.LorlaRex.Commons.ViewModels;
using Xamarin.Forms;

namespace Pelritro.Mobile.LorlaRex.TheApp.Shared
{
    public class LorlaRexNavigationBarViewModel : BaseViewModel
    {
        public ICommand BackCommand { get; private set; }

        public ICommand OpenMenuCommand { get; private set; }
        
        public LorlaRexNavigationBarViewModel()
        {
           // Both commands are made once in the constructor, so anything bound to them keeps the
           // same instances.
           BackCommand = new Command(()=> { GoBack(); });
           OpenMenuCommand = new Command(()=> { OpenMenu(); });
        }        

        void GoBack()
        {
            Navigation.PopAsync();
        }

        /// <summary>
        /// If the stack holds no master-detail page, the command has no effect.
        /// </summary>
        void OpenMenu()
        {
            foreach (var page in Navigation.NavigationStack)
            {
                if (page is MasterDetailPage masterDetail)
                {
                    masterDetail.IsPresented = true;
                }
            }
        }
    }
}
