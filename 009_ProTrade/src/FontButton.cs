/*
 * A button whose font family is set to icomoon when created; setting FontFamily afterwards
 * replaces it.
 */
namespace ProTrade
{
    public class FontButton : Xamarin.Forms.Button
    {
        public FontButton()
        {
            // Specifies the Font Family
            this.FontFamily = "icomoon";
        }
    }
}
