/*
 * XAML's {Translate KEY}: the text for KEY in the app's language (the key itself when it has no
 * text).
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return Text == null ? "" : L10n.Localize(Text);
        }
    }
}
