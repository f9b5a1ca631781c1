/*
 * A navigation bar control with bindable properties for back-button visibility, hamburger
 * visibility and icon, and the commands run when either is tapped. Property-changed callbacks copy
 * each new value onto named child elements from the markup. Each bound command is wrapped so that
 * a null or non-executable command does nothing. The constructor makes the control the binding
 * context of its tap elements. Default actions, opening a master-detail flyout or popping a page,
 * are exposed as separate command properties.
 */
using Pelritro.Mobile.LorlaRex.Commons.ViewModels;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelritro.Mobile.LorlaRex.TheApp.Shared
{
    public partial class LorlaRexNavigationBar : ContentView
    {

        LorlaRexNavigationBarViewModel lorlaRexNavigationBarViewModel;
        /// <summary>
        /// Defaults to true and has no changed callback; the OnPropertyChanged override at the
        /// bottom copies it onto the back image instead.
        /// </summary>
        public static readonly BindableProperty IsBackVisibleProperty = 
        BindableProperty.Create(nameof(IsBackVisible), typeof(bool), typeof(LorlaRexNavigationBar),true,defaultBindingMode:BindingMode.TwoWay);
        public bool IsBackVisible
        {
            get => (bool)GetValue(IsBackVisibleProperty);
            set => SetValue(IsBackVisibleProperty, value);
        }
        /// <summary>
        /// Xamarin.Forms does not call the changed callback for the default value. So the image
        /// keeps its markup visibility until a different value is set.
        /// </summary>
        public static readonly BindableProperty IsHamburberMenuVisibleProperty =
        BindableProperty.Create(nameof(IsHamburberMenuVisible), typeof(bool), typeof(LorlaRexNavigationBar),true,defaultBindingMode:BindingMode.TwoWay
        , propertyChanged: OnHamburgerMenuVisiblePropertyChanged);
        public bool IsHamburberMenuVisible
        {
            get => (bool)GetValue(IsHamburberMenuVisibleProperty);
            set => SetValue(IsHamburberMenuVisibleProperty, value);
        }

        /// <summary>
        /// The cast holds because the property is registered with this control as its owner type.
        /// </summary>
        public static void OnHamburgerMenuVisiblePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (LorlaRexNavigationBar)bindable;
            control.HamburgerMenuImage.IsVisible = (bool)newValue;
        }

        /// <summary>
        /// Like the visibility property, the callback runs only when the value changes, so the
        /// default file name is not pushed onto the image by itself.
        /// </summary>
        public static readonly BindableProperty HamburgerMenuSourceProperty = 
        BindableProperty.Create(nameof(HamburgerMenuSource), typeof(string),typeof(LorlaRexNavigationBar),"header_hamburger.svg",defaultBindingMode:BindingMode.TwoWay
        ,propertyChanged: HamburgerMenuSourcePropertyChanged);
        public string HamburgerMenuSource
        {
            get => (string)GetValue(HamburgerMenuSourceProperty);
            set => SetValue(HamburgerMenuSourceProperty, value);
        }

        public static void HamburgerMenuSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (LorlaRexNavigationBar)bindable;
            control.HamburgerMenuImage.Source = (string)newValue;
        }
        /// <summary>
        /// Has no default, so it starts out null.
        /// </summary>
        public static readonly BindableProperty HamburgerMenuCommandProperty =
         BindableProperty.Create(nameof(HamburgerMenuCommand), typeof(ICommand), typeof(LorlaRexNavigationBar)
         , propertyChanged: OnHamburgerMenuCommandChanged, defaultBindingMode: BindingMode.TwoWay);
        public ICommand HamburgerMenuCommand
        {
            get => (ICommand)GetValue(HamburgerMenuCommandProperty);
            set => SetValue(HamburgerMenuCommandProperty, value);
        }

        /// <summary>
        /// Assigns a new Command that closes over newValue, so taps always go through Execute;
        /// binding null gives a command that does nothing when tapped.
        /// </summary>
        private static void OnHamburgerMenuCommandChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (LorlaRexNavigationBar)bindable;
            
            control.HamburgerMenuCommandComponent.Command = new Command(() => { Execute((ICommand)newValue); });
        }
        /// <summary>
        /// Each get returns a new Command. Running it wraps OpenMenu in another Command and passes
        /// it to Execute, which runs it because a plain Command can always execute.
        /// </summary>
        public Command OnHamburgerMenuPressedCommand
        {
            get
            {
                return new Command(() =>
                {                    
                    Execute(new Command(OpenMenu));
                });
            }
        }

        /// <summary>
        /// Sets IsPresented on every master-detail page in the navigation stack, which shows its
        /// flyout; if there is none, nothing happens.
        /// </summary>
        void OpenMenu()
        {
            foreach (var page in Navigation.NavigationStack)
            {
                if (page is MasterDetailPage masterDetail)
                {
                    masterDetail.IsPresented = true;
                }
            }
        }
        public static readonly BindableProperty BackCommandProperty =
        BindableProperty.Create(nameof(BackCommand), typeof(ICommand), typeof(LorlaRexNavigationBar)
        ,propertyChanged:OnBackCommandChanged,defaultBindingMode:BindingMode.TwoWay);
        public ICommand BackCommand
        {
            get => (ICommand)GetValue(BackCommandProperty);
            set => SetValue(BackCommandProperty, value);
        }
        /// <summary>
        /// The back element and the back image each get their own wrapper around the same new
        /// command, so a tap on either runs it.
        /// </summary>
        private static void OnBackCommandChanged(BindableObject bindable, object oldValue,object newValue)
        {
            var control = (LorlaRexNavigationBar)bindable;

            control.BackCommandComponent.Command = new Command(() =>{ Execute((ICommand)newValue);});
            control.BackImageCommandComponent.Command = new Command(() => { Execute((ICommand)newValue); });
        }

        /// <summary>
        /// Like OnHamburgerMenuPressedCommand, this builds a new command on every get; running it
        /// pops one page.
        /// </summary>
        public Command OnBackPressedCommand
        {
            get
            {
                return new Command(() =>
                {
                    Execute(new Command(GoBack));
                });
            }
        }

        void GoBack()
        {            
            // The task from PopAsync is not awaited, so GoBack returns before the pop completes.
            Navigation.PopAsync();
        }

        /// <summary>
        /// Shared guard for every wrapper: a null command is skipped, and a command runs with a
        /// null parameter only when CanExecute(null) returns true.
        /// </summary>
        public static void Execute(ICommand command)
        {
            if (command is null)
            {
                return;
            }
            if (command.CanExecute(null))
            {
                command.Execute(null);
            }
        }
        public LorlaRexNavigationBar()
        {
            InitializeComponent();
            lorlaRexNavigationBarViewModel = new LorlaRexNavigationBarViewModel();
            // These assignments must come after InitializeComponent, which creates the named
            // elements. Using the control as their context lets markup bind to the control's own
            // command properties rather than to the page's context.
            HamburgerMenuCommandComponent.BindingContext = this;
            BackCommandComponent.BindingContext = this;
            BackImageCommandComponent.BindingContext = this;
        }
        /// <summary>
        /// The base call comes first so the usual notifications still go out. The name check
        /// handles IsBackVisible, which has no changed callback of its own.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == IsBackVisibleProperty.PropertyName)
            {
                BackImage.IsVisible = IsBackVisible;
            }
        }
    }
}
