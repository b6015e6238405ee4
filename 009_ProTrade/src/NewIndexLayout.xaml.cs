/*
 * Shows up to two index rows, a primary one in indexView1 and a secondary one in indexView2, and
 * fills each in one of two ways. The IndexModel overloads attach data bindings to the row's labels
 * and give the row a BindingContext only if it has none yet. RemoveBinding detaches those bindings
 * and clears both contexts, so it must run before a row can take a different model. The string
 * overloads skip binding: they post to the main thread and write each label's text and colour
 * directly, colouring by the sign of the change value.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewIndexLayout : WidgetView
    {
        /// <summary>
        /// Exposes the Retry button, whose icon the constructor sets, to code outside this view.
        /// </summary>
        public FontButton _RETRY;
        public NewIndexLayout()
        {
            InitializeComponent();
            // The icon comes from the shared FontIcon instance; Retry is a XAML-named element and
            // exists only after InitializeComponent has run.
            FontIcon fontIcon = FontIcon.getInstance();
            fontIcon.setIcon(Retry, FontIcon.REFRESH);
            _RETRY = Retry;
        }

        /// <summary>
        /// Undoes every binding set by the two IndexModel overloads, including the flash icons.
        /// </summary>
        public void RemoveBinding()
        {
            DisplaySymbolName.RemoveBinding(Label.TextProperty);

            IndexValueText.RemoveBinding(Label.TextProperty);
            IndexValueText.RemoveBinding(Label.TextColorProperty);

            ChangeText.RemoveBinding(Label.TextProperty);
            ChangeText.RemoveBinding(Label.TextColorProperty);

            PerCngText.RemoveBinding(Label.TextProperty);
            PerCngText.RemoveBinding(Label.TextColorProperty);

            SecondaryExchName.RemoveBinding(Label.TextProperty);

            IndexValueSec.RemoveBinding(Label.TextProperty);
            IndexValueSec.RemoveBinding(Label.TextColorProperty);

            ChangeSec.RemoveBinding(Label.TextProperty);
            ChangeSec.RemoveBinding(Label.TextColorProperty);

            PerCngStrSec.RemoveBinding(Label.TextProperty);
            PerCngStrSec.RemoveBinding(Label.TextColorProperty);

            FlashIcon1.RemoveBinding(Label.TextProperty);
            FlashIcon1.RemoveBinding(Label.TextColorProperty);

            FlashIcon2.RemoveBinding(Label.TextProperty);
            FlashIcon2.RemoveBinding(Label.TextColorProperty);

            // Clearing both contexts is what lets the next SetPrimaryExchangeData or
            // SetSecondaryExchangeData call pass its null check and attach a new model.
            indexView1.BindingContext = null;
            indexView2.BindingContext = null;
        }

        /// <summary>
        /// With a null model, no bindings are set and the row's visibility is left as it was.
        /// </summary>
        public void SetPrimaryExchangeData(IndexModel PrimaryIndexModel)
        {
            if (PrimaryIndexModel != null)
            {
                // Both converters take the argument 2, the same first argument the string
                // overloads pass to FormatNumberValue.
                CurrencyConverter currencyConverter = new CurrencyConverter(2);
                NumberFormatConverter numberFormatConverter = new NumberFormatConverter(2);

                FlashIcon1.SetBinding(Label.TextProperty, "FlashIcon");
                FlashIcon1.SetBinding(Label.TextColorProperty, "FlashIconColor");
                DisplaySymbolName.SetBinding(Label.TextProperty, "DisplayName");

                // IndexValue and Change both go through converters with the "Signed" parameter,
                // while PerCngStr is shown unconverted.
                IndexValueText.SetBinding(Label.TextProperty, new Binding("IndexValue", converter: currencyConverter, converterParameter: "Signed"));
                ChangeText.SetBinding(Label.TextProperty, new Binding("Change", converter: numberFormatConverter, converterParameter: "Signed"));
                PerCngText.SetBinding(Label.TextProperty, new Binding("PerCngStr"));

                // All three value labels bind their colour to IndexValueColor, so they always
                // share one colour.
                ChangeText.SetBinding(Label.TextColorProperty, "IndexValueColor");
                IndexValueText.SetBinding(Label.TextColorProperty, "IndexValueColor");
                PerCngText.SetBinding(Label.TextColorProperty, "IndexValueColor");

                indexView1.IsVisible = true;
            }
            // The model is attached only when the row has no context. A second call with another
            // model keeps the first model even though the bindings are re-applied, unless
            // RemoveBinding has cleared it in between.
            if (indexView1.BindingContext == null)
            {
                indexView1.BindingContext = PrimaryIndexModel;
                // The flash icon is given the same model directly rather than left to inherit a
                // context.
                FlashIcon1.BindingContext = PrimaryIndexModel;
            }
        }

        /// <summary>
        /// Mirrors the primary overload for indexView2, the Sec labels and FlashIcon2, with the
        /// same converters, parameters and attach-once rule for the context.
        /// </summary>
        public void SetSecondaryExchangeData(IndexModel SecondaryIndexModel)
        {
            if (SecondaryIndexModel != null)
            {
                CurrencyConverter currencyConverter = new CurrencyConverter(2);
                NumberFormatConverter numberFormatConverter = new NumberFormatConverter(2);

                FlashIcon2.SetBinding(Label.TextProperty, "FlashIcon");
                FlashIcon2.SetBinding(Label.TextColorProperty, "FlashIconColor");

                SecondaryExchName.SetBinding(Label.TextProperty, "DisplayName");

                IndexValueSec.SetBinding(Label.TextProperty, new Binding("IndexValue", converter: currencyConverter, converterParameter: "Signed"));
                ChangeSec.SetBinding(Label.TextProperty, new Binding("Change", converter: numberFormatConverter, converterParameter: "Signed"));
                PerCngStrSec.SetBinding(Label.TextProperty, new Binding("PerCngStr"));

                IndexValueSec.SetBinding(Label.TextColorProperty, "IndexValueColor");
                ChangeSec.SetBinding(Label.TextColorProperty, "IndexValueColor");
                PerCngStrSec.SetBinding(Label.TextColorProperty, "IndexValueColor");

                indexView2.IsVisible = true;
            }

            if (indexView2.BindingContext == null)
            {
                indexView2.BindingContext = SecondaryIndexModel;
                FlashIcon2.BindingContext = SecondaryIndexModel;
            }
        }

        /// <summary>
        /// Writes plain values without a model and leaves FlashIcon1 untouched.
        /// </summary>
        public void SetPrimaryExchangeData(string Symbol, string Price, string PerChange, string Changes)
        {
            // The work is queued for the UI thread, so the labels change after this method returns
            // and callers may invoke it from any thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                indexView1.IsVisible = true;
                // One parsed change value picks the colour for all three labels: "-1.5" gives
                // AlternateNegativeColor, "2" gives AlternatePositiveColor and "0" gives
                // NeutralTrand.
                double change = Utility.ParseDouble(Changes).Value;

                DisplaySymbolName.Text = Symbol;
                // The price is formatted with a null parameter, unlike Change, which uses
                // "Signed".
                IndexValueText.Text = NumberFormatConverter.FormatNumberValue(2, Price, null);
                IndexValueText.TextColor = change < 0 ? (Color)Application.Current.Resources["AlternateNegativeColor"] :
                                            change > 0 ? (Color)Application.Current.Resources["AlternatePositiveColor"] :
                                                (Color)Application.Current.Resources["NeutralTrand"];

                ChangeText.Text = NumberFormatConverter.FormatNumberValue(2, Changes, "Signed");
                ChangeText.TextColor = change < 0 ? (Color)Application.Current.Resources["AlternateNegativeColor"] :
                                            change > 0 ? (Color)Application.Current.Resources["AlternatePositiveColor"] :
                                                (Color)Application.Current.Resources["NeutralTrand"];

                // The percentage uses the "Percentage" parameter and is wrapped in parentheses, so
                // a formatted value v shows as "(v)".
                PerCngText.Text = "(" + NumberFormatConverter.FormatNumberValue(2, PerChange, "Percentage") + ")";
                PerCngText.TextColor = change < 0 ? (Color)Application.Current.Resources["AlternateNegativeColor"] :
                                            change > 0 ? (Color)Application.Current.Resources["AlternatePositiveColor"] :
                                                (Color)Application.Current.Resources["NeutralTrand"];
            });
        }

        /// <summary>
        /// Mirrors the primary string overload for indexView2 and the Sec labels, leaving
        /// FlashIcon2 untouched.
        /// </summary>
        public void SetSecondaryExchangeData(string Symbol, string Price, string PerChange, string Changes)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                indexView2.IsVisible = true;
                // As in the primary overload, the sign of this one value chooses the colour shared
                // by IndexValueSec, ChangeSec and PerCngStrSec.
                double change = Utility.ParseDouble(Changes).Value;

                SecondaryExchName.Text = Symbol;
                IndexValueSec.Text = NumberFormatConverter.FormatNumberValue(2, Price, null);
                IndexValueSec.TextColor = change < 0 ? (Color)Application.Current.Resources["AlternateNegativeColor"] :
                                            change > 0 ? (Color)Application.Current.Resources["AlternatePositiveColor"] :
                                                (Color)Application.Current.Resources["NeutralTrand"];

                ChangeSec.Text = NumberFormatConverter.FormatNumberValue(2, Changes, "Signed");
                ChangeSec.TextColor = change < 0 ? (Color)Application.Current.Resources["AlternateNegativeColor"] :
                                            change > 0 ? (Color)Application.Current.Resources["AlternatePositiveColor"] :
                                                (Color)Application.Current.Resources["NeutralTrand"];

                PerCngStrSec.Text = "(" + NumberFormatConverter.FormatNumberValue(2, PerChange, "Percentage") + ")";
                PerCngStrSec.TextColor = change < 0 ? (Color)Application.Current.Resources["AlternateNegativeColor"] :
                                            change > 0 ? (Color)Application.Current.Resources["AlternatePositiveColor"] :
                                                (Color)Application.Current.Resources["NeutralTrand"];
            });
        }
    }
}
