/*
 * Base view model that raises property-change notifications, shows alerts, trims the navigation
 * stack and plays embedded sounds. Alerts and navigation both go through
 * Application.Current.MainPage, so a main page must be set before they are called.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Plugin.SimpleAudioPlayer;
using Xamarin.Essentials;
using Xamarin.Forms;
using Pelritro.Mobile.Lorlarex.TheApp.Resx;

namespace Pelritro.Mobile.LorlaRex.Commons.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The app's navigation: view models push and pop on the main page's stack.
        /// </summary>
        public INavigation Navigation => Application.Current.MainPage.Navigation;

        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // Equal values, by the type's default comparer, return false and raise no event.
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            NotifyPropertyChanged(propertyName);
            return true;
        }

        public void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public Task ShowAlert(string message)
        {
            return Application.Current.MainPage.DisplayAlert("lorlaRex", message, "Ok");
        }

        public Task ShowGenericExceptionAlert(Exception ex)
        {
            return ShowAlert(AppResources.SomethingWentWrong + "\n" + ex.Message);
        }

        /// <summary>
        /// Called from background tasks too, so the alert is shown from the main thread.
        /// </summary>
        public Task ShowDebugPlaceholderAlert(string message)
        {
            return MainThread.IsMainThread ? ShowAlert(message) : Device.InvokeOnMainThreadAsync(() => ShowAlert(message));
        }

        /// <summary>
        /// Goes back to the topmost page of type TPage, taking off every page above it.
        /// </summary>
        public async Task CleanNavigationStackUntil<TPage>() where TPage : Page
        {
            // A snapshot keeps the indices fixed while pages are removed below.
            var stack = Navigation.NavigationStack.ToList();
            var index = stack.FindLastIndex(page => page is TPage);
            if (index < 0 || index == stack.Count - 1)
                return;
            // For stack A,B,C,D with TPage B at index 1, C is removed here and PopAsync then pops
            // D, leaving B on top.
            for (var i = stack.Count - 2; i > index; i--)
                Navigation.RemovePage(stack[i]);
            await Navigation.PopAsync();
        }

        public void PlayASound(string resourceName)
        {
            var player = CrossSimpleAudioPlayer.Current;
            // The sound plays only if Load succeeds, and the resource is looked up in the runtime
            // type's assembly, which may be a subclass's.
            if (player.Load(GetType().Assembly.GetManifestResourceStream(resourceName)))
                player.Play();
        }
    }
}
