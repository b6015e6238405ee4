/*
 * Fills a stock search row from its bound StockSearchModel each time the binding context changes,
 * showing the add button only for models with button text. Taps on that button go to the model's
 * own callback.
 */
using System;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class AllStockSearchViewCell : ViewCell
    {
        public IStockSearchCellListener stockSearchCellListener { get; set; }

        public AllStockSearchViewCell()
        {
            InitializeComponent();
        }
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            setupCell();
        }

        private void setupCell()
        {
            var model = BindingContext as StockSearchModel;
            if (model != null)
            {

                symbol.Text = model.DisplaySymbol;
                exchange.Text = Utility.SegmentToExchange(model.ExchangeData);
                description.Text = model.symbol_description;
                // The separator and add button are switched on only when btnFont holds text.
                if (model.btnFont != null && !model.btnFont.Equals(String.Empty))
                {
                    btnSeprator.IsVisible = true;
                    addStockBtn.IsVisible = true;
                }
            }
        }

        void PlusButtonPressed(object sender, EventArgs e)
        {
            var model = BindingContext as StockSearchModel;
            // The model passes itself, so the handler knows which row was tapped; the
            // null-conditional skips rows without a callback.
            model.AddToWatchlistCallback?.Invoke(model);
        }
    }
}
