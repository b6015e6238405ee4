/*
 * Holds one stock in a basket portfolio for data binding, with property setters raising change
 * notifications so bound views refresh. Profit or loss percent, its colour and the trend sign and
 * colour are computed on each read rather than stored. SellStockCommand hands this object to the
 * assigned listner.
 */
using System;
using System.Windows.Input;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace ProTrade
{
	public class PortfolioDetailModel:BaseViewModel
	{
		/// <summary>
		/// Must be assigned before SellStockCommand runs, since OnSellBasketClicked calls it
		/// without a check.
		/// </summary>
		public IPortfolioDetailModelListner listner;
		private bool isAlertVisible;

		private string basketid { get; set; }
		private string transactionid { get; set; }
		private string percent { get; set; }
		private string cost_market { get; set; }
		private string total_cost { get; set; }

		private Double current { get; set; }
		private Double purchase { get; set; }
		private Double last_price { get; set; }
		private Double quantity { get; set; }
		private Double perChange { get; set; }

		public string ImageURL { get; set; }
		public string InstrumentId { get; set; }
		public string CompanyName { get; set; }
		public Double OpenPrice { get; set; }
		public Double ClosePrice { get; set; }
		public Double PercentWeight { get; set; }
		public string OmnisysCode { get; set; }
		public string Exchange { get; set; }
		public string ExchangeSegment { get; set; }

		public ScripModel ScripModel { get; set; }

		public ICommand SellStockCommand { get; private set; }

		public string UserId { get; set; }
		public string BasketId { get; set; }

		public PortfolioDetailModel ()
		{
			SellStockCommand = new Command (OnSellBasketClicked);
		}

		void OnSellBasketClicked ()
		{
			listner.SellBasket (this);
		}

		public string TransactionID {
			get {
				return transactionid;
			}
			set {
				transactionid = value;
				OnPropertyChanged ("TransactionID");
			}
		}

		public Double PerChange {
			get {
				return perChange;
			}
			set {
				perChange = value;
				OnPropertyChanged ("PerChange");
			}
		}

		public Double Purchase {
			get {
				return purchase;
			}
			set {
				purchase = value;
				OnPropertyChanged ("Purchase");
			}
		}

		public Double Current {
			get {
				return current;
			}
			set {
				current = value;
				OnPropertyChanged ("Current");
				// The derived values depend on Current, so its setter also announces them; the
				// Purchase setter raises only its own name.
				OnPropertyChanged ("ProfitOrLossPercent");
				OnPropertyChanged ("ProfitOrLossColor");
			}
		}

		public Double ProfitOrLossPercent {
			get {
				var profit = Current - Purchase;
				// Profit is taken as a share of the current value, not the purchase value:
				// Purchase 80 and Current 100 give 20 / 100 * 100 = 20. A zero Current yields an
				// infinity, or NaN when Purchase is also zero.
				var percent = (profit / Current) * 100;
				return percent;
			}
		}

		public Double LastPrice {
			get {
				return last_price;
			}

			set {
				last_price = value;
				OnPropertyChanged ("LastPrice");
			}
		}

		public Double Quantity {
			get {
				return quantity;
			}
			set {
				quantity = value;
				OnPropertyChanged ("Quantity");
			}
		}

		public string Sign {
			get {
				// A PerChange of exactly zero shows the up sign.
				return PerChange < 0 ? FontIcon.DownSignal : FontIcon.UpSignal;
			}
		}
		public Color SignColor {
			get {
				// Zero change gives a transparent colour, so the sign is hidden.
				return PerChange < 0 ? (Color)Application.Current.Resources ["NegativeTrand"] : PerChange > 0 ? (Color)Application.Current.Resources ["PositiveTrand"] : Color.Transparent;
			}
		}

		public Color ProfitOrLossColor {
			get {
				// NaN fails both comparisons, so it falls through to the neutral colour.
				if (ProfitOrLossPercent < 0) {
					//Red.
					return (Color)Application.Current.Resources ["NegativeTrand"];
				} else if (ProfitOrLossPercent > 0) {
					//Green.
					return (Color)Application.Current.Resources ["PositiveTrand"];
				} else {
					return (Color)Application.Current.Resources ["NeutralTrand"];
				}
			}
		}
	}
}
