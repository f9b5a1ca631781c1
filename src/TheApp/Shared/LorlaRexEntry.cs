/*
 * Extends the Forms text entry with one bindable string property whose value is stored through
 * GetValue/SetValue, so XAML can set or bind it.
 */
using Xamarin.Forms;

namespace pelritro.mobile.lorlarex.TheApp.Shared
{
    public class LorlaRexEntry : Entry
    {
        public LorlaRexEntry()
        {
        }

        public string EntryImageSource
        {
            get { return (string)GetValue(EntryImageSourceProperty); }
            set { SetValue(EntryImageSourceProperty, value); }
        }

        /// <summary>
        /// Default is null; the registered name comes from nameof, so it stays equal to the wrapper
        /// property's name.
        /// </summary>
        public static readonly BindableProperty EntryImageSourceProperty =
            BindableProperty.Create(nameof(EntryImageSource), typeof(string), typeof(LorlaRexEntry), null);
    }
}
