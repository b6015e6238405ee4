/*
 * Five BaseButton subclasses that differ only in which application-level Style they assign in
 * their constructors. Each constructor reads Application.Current.Resources by key, so the
 * application and that style key must already exist whenever one of these buttons is created. The
 * ResourceDictionary indexer throws on a missing key.
 */
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ProTrade
{
    public class SellThemeButton : BaseButton
    {
        public SellThemeButton()
        {
            Style = (Xamarin.Forms.Style)Xamarin.Forms.Application.Current.Resources["Sell_ButtonStyle"];
        }
    }

    public class BuyThemeButton : BaseButton
    {

        public BuyThemeButton()
        {
            Style = (Xamarin.Forms.Style)Xamarin.Forms.Application.Current.Resources["Buy_ButtonStyle"];
        }
    }

    public class ThemePositiveButton : BaseButton
    {
        public ThemePositiveButton()
        {
            Style = (Xamarin.Forms.Style)Xamarin.Forms.Application.Current.Resources["ThemePositiveButtonStyle"];
        }
    }

    public class ThemeNegativeButton : BaseButton
    {
        public ThemeNegativeButton()
        {
            Style = (Xamarin.Forms.Style)Xamarin.Forms.Application.Current.Resources["ThemeNegativeButtonStyle"];
        }
    }
    public class SimpleNegativeButton : BaseButton
    {
        public SimpleNegativeButton()
        {
            Style = (Xamarin.Forms.Style)Xamarin.Forms.Application.Current.Resources["SimpleNegativeButtonStyle"];

        }
    }
}
