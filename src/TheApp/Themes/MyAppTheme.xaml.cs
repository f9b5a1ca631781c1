/*
 * Code-behind for a resource dictionary whose theme resources are loaded from markup by
 * InitializeComponent.
 */
using Xamarin.Forms;
namespace Pelritro.Mobile.LorlaRex.TheApp.Themes
{
    public partial class MyAppTheme: ResourceDictionary
    {
        public MyAppTheme()
        {
            InitializeComponent();
        }
    }
}
