/*
 * Subclasses ScrollView with two bindable bool flags whose wrappers go through GetValue and
 * SetValue, so bindings and styles can set them.
 */
using Xamarin.Forms;
namespace ProTrade
{
    public class NoScrollBarScrollView : ScrollView
    {
        /// <summary>
        /// The final true is the default that GetValue returns until a value is set or bound.
        /// </summary>
        public static readonly BindableProperty IsScrollEnabledProperty = BindableProperty.Create(nameof(IsScrollEnabled), typeof(bool), typeof(NoScrollBarScrollView), true); 
       
        public bool IsScrollEnabled
        {
            // The cast holds because the property was registered as bool.
            get => (bool)GetValue(IsScrollEnabledProperty); set => SetValue(IsScrollEnabledProperty, value);
        }

        public static readonly BindableProperty IsHorizontalScrollBarEnabledProperty = BindableProperty.Create(nameof(IsHorizontalScrollBarEnabled), typeof(bool), typeof(NoScrollBarScrollView), true); 

        public bool IsHorizontalScrollBarEnabled
        {
            get => (bool)GetValue(IsHorizontalScrollBarEnabledProperty); set => SetValue(IsHorizontalScrollBarEnabledProperty, value);
        }
    }
}
