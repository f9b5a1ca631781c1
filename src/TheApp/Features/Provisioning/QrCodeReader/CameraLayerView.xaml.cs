/*
 * Code-behind for a reusable view whose layout comes entirely from its XAML; the constructor only
 * loads that markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Pelritro.Mobile.Lorlarex.TheApp.Controls;

namespace Pelritro.Mobile.LorlaRex.TheApp.Features.Provisioning.QrCodeReader
{
    public partial class CameraLayerView : ContentView
    {
        public CameraLayerView()
        {
            InitializeComponent();
        }
    }
}
