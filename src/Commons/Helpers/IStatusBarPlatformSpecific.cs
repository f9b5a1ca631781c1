/*
 * Contract for platform code that switches the status bar to its dark style.
 */
namespace Pelritro.Xamarin.Forms.Commons.Helpers
{
    public interface IStatusBarPlatformSpecific
    {
        void SetStatusBarDarkStyle();
    }
}
