/*
 * XAML resource dictionary for the default theme, compiled ahead of time, with one shared instance
 * that App merges for larger screens.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelritro.Mobile.LorlaRex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DefaultTheme : ResourceDictionary
    {
        /// <summary>
        /// A single instance is built when the type is first used and is reused on every merge.
        /// </summary>
        public static DefaultTheme SharedInstance { get; } = new DefaultTheme();

        public DefaultTheme()
        {
            InitializeComponent();
        }
    }
}
