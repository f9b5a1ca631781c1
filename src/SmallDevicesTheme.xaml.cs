using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelritro.Mobile.LorlaRex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmallDevicesTheme : ResourceDictionary
    {
        /// <summary>
        /// A single shared instance, merged into the app styles on small screens.
        /// </summary>
        public static SmallDevicesTheme SharedInstance { get; } = new SmallDevicesTheme();

        public SmallDevicesTheme()
        {
            InitializeComponent();
        }
    }
}
