// Stand-in for CarouselView.FormsPlugin: shows the item at Position through ItemTemplate and raises
// Scrolled with NewValue 100 once a move to a new Position has ended, as the plug-in's renderer does.
using System;
using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace CarouselView.FormsPlugin.Abstractions
{
    public enum ScrollDirection
    {
        Left,
        Right
    }

    public class ScrolledEventArgs : EventArgs
    {
        public double NewValue { get; set; }
        public ScrollDirection Direction { get; set; }
    }

    public class CarouselViewControl : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselViewControl), propertyChanged: (b, o, n) => ((CarouselViewControl)b).ShowPosition());

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(
            nameof(ItemTemplate), typeof(DataTemplate), typeof(CarouselViewControl), propertyChanged: (b, o, n) => ((CarouselViewControl)b).ShowPosition());

        public static readonly BindableProperty PositionProperty = BindableProperty.Create(
            nameof(Position), typeof(int), typeof(CarouselViewControl), 0, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((CarouselViewControl)b).Move((int)o, (int)n));

        public event EventHandler<ScrolledEventArgs> Scrolled;

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public int Position
        {
            get => (int)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        /// <summary>
        /// Only a change of Position moves the view, as no swipe is handled; the plug-in also
        /// raises Scrolled with partial percentages while a swipe is under way.
        /// </summary>
        void Move(int oldPosition, int newPosition)
        {
            ShowPosition();
            Scrolled?.Invoke(this, new ScrolledEventArgs
            {
                NewValue = 100,
                Direction = newPosition < oldPosition ? ScrollDirection.Left : ScrollDirection.Right
            });
        }

        void ShowPosition()
        {
            var item = ItemsSource?.Cast<object>().ElementAtOrDefault(Position);
            var template = item == null || ItemTemplate is not DataTemplateSelector selector ? ItemTemplate : selector.SelectTemplate(item, this);
            if (item == null || template == null)
            {
                Content = null;
                return;
            }
            var view = (View)template.CreateContent();
            view.BindingContext = item;
            Content = view;
        }
    }
}
