/*
 * Button whose look comes from the application resource style Border_ButtonStyle, applied at
 * construction.
 */
using ProTrade;

namespace ProTrade
{
    public class BorderButton : BaseButton
    {
       
        public BorderButton()
        {
            Style = (Xamarin.Forms.Style)Xamarin.Forms.Application.Current.Resources["Border_ButtonStyle"];
        }
    }
}
