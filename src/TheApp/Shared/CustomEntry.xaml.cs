/*
 * Wraps an inner Entry and an Image in a reusable view whose bindable properties forward each new
 * value to those inner controls. Every property's changed callback casts the bindable back to
 * CustomEntry and copies the value onto EntryComponent or LeftImage. Callbacks fire only when a
 * value actually changes from its current one, so properties left at their defaults never touch
 * the inner controls. The inner controls keep whatever the XAML gave them until a value is
 * assigned.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelritro.Mobile.Lorlarex.TheApp.Shared
{
    public partial class CustomEntry : ContentView
    {
        public CustomEntry()
        {
            InitializeComponent();
            // Points bindings declared on the inner entry at this control's own properties rather
            // than at the binding context inherited from the page.
            this.EntryComponent.BindingContext = this;
        }

        /// <summary>
        /// Stored as a string; the callback turns it into an ImageSource through Xamarin.Forms'
        /// implicit string conversion, which yields a URI source for absolute URIs and a file
        /// source otherwise.
        /// </summary>
        public static readonly BindableProperty LeftImageSourceProperty = BindableProperty.Create(
            propertyName: "LeftImageSource",
            returnType: typeof(string),
            declaringType: typeof(CustomEntry),
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: LeftImageSourcePropertyChanged);

        public string LeftImageSource
        {
            get { return (string)GetValue(LeftImageSourceProperty); }
            set { SetValue(LeftImageSourceProperty, value); }
        }

        /// <summary>
        /// The default is null, so this runs only once a non-default value is set, or when a value
        /// is later reset to null.
        /// </summary>
        private static void LeftImageSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            CustomEntry mybindable = (CustomEntry)bindable;
            // A null value clears the image.
            mybindable.LeftImage.Source = newValue == null ? null : (ImageSource)newValue.ToString();
        }



        /// <summary>
        /// TwoWay by default, so a binding to EntryText with no explicit mode also writes values
        /// set on this property back to its source.
        /// </summary>
        public static readonly BindableProperty EntryTextProperty = BindableProperty.Create(
            propertyName: "EntryText",
            returnType: typeof(string),
            declaringType: typeof(CustomEntry),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: EntryTextPropertyChanged);

        public string EntryText
        {
            get { return (string)GetValue(EntryTextProperty); }
            set { SetValue(EntryTextProperty, value); }
        }


        private static void EntryTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            CustomEntry mybindable = (CustomEntry)bindable;
            // The null-conditional call makes a null value clear the inner text instead of
            // throwing.
            mybindable.EntryComponent.Text = newValue?.ToString();
        }


        public static readonly BindableProperty EntryPlaceholderProperty = BindableProperty.Create(
            propertyName: "EntryPlaceholder",
            returnType: typeof(string),
            declaringType: typeof(CustomEntry),
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: EntryPlaceholderPropertyChanged);

        public string EntryPlaceholder
        {
            get { return (string)GetValue(EntryPlaceholderProperty); }
            set { SetValue(EntryPlaceholderProperty, value); }
        }
        /// <summary>
        /// Like the text handler, a null placeholder clears the inner entry's.
        /// </summary>
        private static void EntryPlaceholderPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            CustomEntry mybindable = (CustomEntry)bindable;
            mybindable.EntryComponent.Placeholder = newValue?.ToString();
        }


        /// <summary>
        /// No default is given, so the inner entry keeps its own keyboard until one is assigned
        /// here.
        /// </summary>
        public static readonly BindableProperty EntryKeyboardProperty = BindableProperty.Create(
            propertyName: "EntryKeyboard",
            returnType: typeof(Keyboard),
            declaringType: typeof(CustomEntry),
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: EntryKeyboardPropertyChanged);

        public Keyboard EntryKeyboard
        {
            get { return (Keyboard)GetValue(EntryKeyboardProperty); }
            set { SetValue(EntryKeyboardProperty, value); }
        }
        private static void EntryKeyboardPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            CustomEntry mybindable = (CustomEntry)bindable;
            // The value goes across unchanged, so the same Keyboard instance is shared with the
            // inner entry.
            mybindable.EntryComponent.Keyboard = (Keyboard)newValue;
        }

        /// <summary>
        /// Defaults to false, so the inner entry stays unmasked unless this is set to true.
        /// </summary>
        public static readonly BindableProperty IsPasswordEntryProperty = BindableProperty.Create(
            propertyName: "IsPasswordEntry",
            returnType: typeof(bool),
            declaringType: typeof(CustomEntry),
            defaultValue: false,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: IsPasswordEntryPropertyChanged);

        public bool IsPasswordEntry
        {
            get { return (bool)GetValue(IsPasswordEntryProperty); }
            set { SetValue(IsPasswordEntryProperty, value); }
        }
        private static void IsPasswordEntryPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            CustomEntry mybindable = (CustomEntry)bindable;
            // The cast cannot meet null, because the property's return type is bool.
            mybindable.EntryComponent.IsPassword = (bool)newValue;
        }

        /// <summary>
        /// The changed callback for this property is IsReturnTypeEntryPropertyChanged; it copies
        /// the value onto the inner entry's ReturnType.
        /// </summary>
        public static readonly BindableProperty ReturnTypeEntryProperty = BindableProperty.Create(
            propertyName: "ReturnTypeEntry",
            returnType: typeof(ReturnType),
            declaringType: typeof(CustomEntry),
            defaultValue: ReturnType.Default,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: IsReturnTypeEntryPropertyChanged);

        public ReturnType ReturnTypeEntry
        {
            get { return (ReturnType)GetValue(ReturnTypeEntryProperty); }
            set { SetValue(ReturnTypeEntryProperty, value); }
        }
        private static void IsReturnTypeEntryPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            CustomEntry mybindable = (CustomEntry)bindable;
            mybindable.EntryComponent.ReturnType = (ReturnType)newValue;
        }
    } 
}
