/*
 * Shows one view of ItemsSource at a time, the one at Position; a swipe along Orientation moves to
 * the next or previous one while IsSwipingEnabled. PositionSelected is raised for every position shown, the first one
 * included once the items are set.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace ProTrade
{
    public class CarouselViewControl : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselViewControl), null, propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(int), typeof(CarouselViewControl), 0, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((CarouselViewControl)b).Show(true));

        public EventHandler<int> PositionSelected;

        public CarouselViewOrientation Orientation { get; set; }

        public bool AnimateTransition { get; set; }

        public bool MultipleView { get; set; }

        public bool IsSwipingEnabled { get; set; } = true;

        public CarouselViewControl()
        {
            AddSwipe(SwipeDirection.Left, 1);
            AddSwipe(SwipeDirection.Right, -1);
            AddSwipe(SwipeDirection.Up, 1);
            AddSwipe(SwipeDirection.Down, -1);
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public int Position
        {
            get { return (int)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        private void AddSwipe(SwipeDirection direction, int step)
        {
            var swipe = new SwipeGestureRecognizer { Direction = direction };
            swipe.Swiped += (sender, e) =>
            {
                bool along = Orientation == CarouselViewOrientation.Horizontal ? direction == SwipeDirection.Left || direction == SwipeDirection.Right : direction == SwipeDirection.Up || direction == SwipeDirection.Down;
                int next = Position + step;
                if (IsSwipingEnabled && along && ItemsSource != null && next >= 0 && next < ItemsSource.Cast<object>().Count())
                {
                    Position = next;
                }
            };
            GestureRecognizers.Add(swipe);
        }

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var carousel = (CarouselViewControl)bindable;
            if (oldValue is INotifyCollectionChanged oldItems)
            {
                oldItems.CollectionChanged -= carousel.OnItemsChanged;
            }
            if (newValue is INotifyCollectionChanged newItems)
            {
                newItems.CollectionChanged += carousel.OnItemsChanged;
            }
            // Raised after the caller has finished wiring PositionSelected.
            Device.BeginInvokeOnMainThread(() => carousel.Show(true));
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (Content == null || !ItemsSource.Cast<object>().Contains(Content))
            {
                Show(false);
            }
        }

        private void Show(bool raise)
        {
            var view = ItemsSource?.GetItem(Position) as View;
            if (view == null)
            {
                return;
            }
            Content = view;
            if (raise)
            {
                PositionSelected?.Invoke(this, Position);
            }
        }
    }

    public static class CarouselItemsExtensions
    {
        /// <summary>
        /// The item at index, or null when there is none.
        /// </summary>
        public static object GetItem(this IEnumerable items, int index)
        {
            return index < 0 ? null : items.Cast<object>().ElementAtOrDefault(index);
        }
    }
}
