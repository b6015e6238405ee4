/*
 * Button that applies the SimplePositiveEnabledButtonStyle application resource on construction; a
 * missing key throws.
 */
using Xamarin.Forms;

namespace ProTrade
{
    /// <summary>
    /// BUTTON FOR ENABLED POSTIVE BASE STATE
    /// </summary>
    public class SimplePositiveButton : BaseButton
    {
        public SimplePositiveButton()
        {
            Style = (Style)App.Current.Resources["SimplePositiveEnabledButtonStyle"];
        }
    }
}
