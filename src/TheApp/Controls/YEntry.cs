/*
 * Entry subclass that adds no behaviour of its own.
 */
using Xamarin.Forms;

namespace Pelritro.Mobile.Lorlarex.TheApp.Controls
{
    public class YEntry : Entry
    {
        public YEntry() : base() { }
    }
}
