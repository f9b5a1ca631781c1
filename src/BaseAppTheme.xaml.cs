/*
 * Code-behind for a XAML resource dictionary that is compiled ahead of time and loads its
 * resources in the constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelritro.Mobile.LorlaRex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseAppTheme : ResourceDictionary
    {
        public BaseAppTheme()
        {
            InitializeComponent();
        }
    }
}
