/*
 * Empty class with only a parameterless constructor; its instances carry no data.
 */
namespace Pelritro.Mobile.TelvitoApp.Commons.ViewModels
{
    class CultureChangeEventArgs
    {

        public CultureChangeEventArgs()
        {
        }
    }
}
