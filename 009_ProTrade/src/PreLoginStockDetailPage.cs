/*
 * A scrip's quote before login: the quote row of the one scrip (token and exchange), loaded
 * through the pre-login watchlist service each time the page appears.
 */
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace ProTrade
{
    public class PreLoginStockDetailPage : WidgetView
    {
        private readonly string symbols;
        private readonly NewScripModelBaseLayout headerLayout = new NewScripModelLayout();
        private readonly NewScripModelBaseLayout scripLayout = new NewScripModelLayout();

        public PreLoginStockDetailPage(string scripToken, string exchange, string tradingSymbol)
        {
            symbols = scripToken + "+" + Utility.ExchangeToSegment(exchange);
            headerLayout.setUpHeader(0);
            Content = new StackLayout { Spacing = 0, Children = { headerLayout, scripLayout } };
        }

        public override void onAppearing()
        {
            CustomActivityIndicatorManager.Show();
            PreLoginRest.GetInstance().GetPreWatchListData(symbols, QuoteResponse);
        }

        private void QuoteResponse(ObservableCollection<PLScripModel> data, int code, string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                CustomActivityIndicatorManager.Hide();
                if (code == 1 && data != null && data.Count > 0)
                {
                    scripLayout.SetupCell(data[0]);
                }
                else
                {
                    Utility.MakeToast(message);
                }
            });
        }
    }
}
