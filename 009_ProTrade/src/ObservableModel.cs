using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace ProTrade
{
    /// <summary>
    /// Base of the data models that views bind to: a setter that raises PropertyChanged for the
    /// property, and for the computed properties that depend on it, only when the value changes.
    /// </summary>
    public class ObservableModel : BaseViewModel
    {
        protected bool Set<T>(ref T field, T value, [CallerMemberName] string name = null, params string[] dependents)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            OnPropertyChanged(name);
            foreach (string dependent in dependents)
            {
                OnPropertyChanged(dependent);
            }
            return true;
        }

        /// <summary>
        /// The app's rising or falling colour (resources "PositiveTrand" and "NegativeTrand").
        /// </summary>
        protected static Color TrendColor(double? value)
        {
            string key = value < 0 ? "NegativeTrand" : "PositiveTrand";
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out object color) && color is Color)
            {
                return (Color)color;
            }
            return value < 0 ? Color.Red : Color.Green;
        }
    }
}
