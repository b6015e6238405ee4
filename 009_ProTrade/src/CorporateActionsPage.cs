/*
 * The corporate actions page. MarketHomeView keeps a field of it and the menu removes its item, so
 * it is never shown.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public class CorporateActionsPage : ContentPage
    {
    }
}
