/*
 * The actions of the row menus that open inside the tables. Each list is in the order its
 * screen's handler reads the chosen index (or, for the SCSI holdings, the identifier).
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace ProTrade
{
    public static class ExpandableMenuOptionsManager
    {
        private static MenuOption Option(string text, string identifier, string icon)
        {
            return new MenuOption
            {
                Text = text,
                Identifier = identifier,
                Icon = icon,
                TextColor = UIConstants.Light_Secondary_Text,
                IconColor = UIConstants.Light_Secondary_Text,
                FontSize = (double)Application.Current.Resources["PROTRADE_SMALL"]
            };
        }

        /// <summary>
        /// Gainers, losers, most active and index constituents: buy, sell, stock detail.
        /// </summary>
        public static List<MenuOption> GetMoversContextOptions()
        {
            return new List<MenuOption>
            {
                Option("Buy", "Buy", FontIcon.BUY),
                Option("Sell", "Sell", FontIcon.SELL),
                Option("Detail", "Detail", FontIcon.DETAIL)
            };
        }

        /// <summary>
        /// Pre-login watchlist: buy, sell, stock detail, remove from the list.
        /// </summary>
        public static List<MenuOption> GetWatchlistOptions()
        {
            List<MenuOption> options = GetMoversContextOptions();
            options.Add(Option("Delete", "Delete", FontIcon.DELETE));
            return options;
        }

        /// <summary>
        /// Watchlist after login on a phone: buy, sell, market depth, chart, stock detail.
        /// </summary>
        public static List<MenuOption> GetPostWatchlistOptions()
        {
            return new List<MenuOption>
            {
                Option("Buy", "Buy", FontIcon.BUY),
                Option("Sell", "Sell", FontIcon.SELL),
                Option("Depth", "Depth", FontIcon.DEPTH),
                Option("Chart", "Chart", FontIcon.CHART),
                Option("Detail", "Detail", FontIcon.DETAIL)
            };
        }

        /// <summary>
        /// Watchlist after login on a tablet, where the detail takes the depth's place: buy, sell,
        /// stock detail, chart.
        /// </summary>
        public static List<MenuOption> GetPostWatchlistOptionsForTablet()
        {
            return new List<MenuOption>
            {
                Option("Buy", "Buy", FontIcon.BUY),
                Option("Sell", "Sell", FontIcon.SELL),
                Option("Detail", "Detail", FontIcon.DETAIL),
                Option("Chart", "Chart", FontIcon.CHART)
            };
        }

        /// <summary>
        /// Recommendations and top market: buy, sell, add to a watchlist, stock detail.
        /// </summary>
        public static List<MenuOption> GetRecommendationsContextMenuOptions()
        {
            return new List<MenuOption>
            {
                Option("Buy", "Buy", FontIcon.BUY),
                Option("Sell", "Sell", FontIcon.SELL),
                Option("Watchlist", "Watchlist", FontIcon.ADD_WATCHLIST),
                Option("Detail", "Detail", FontIcon.DETAIL)
            };
        }

        /// <summary>
        /// Index detail: make the index the primary or the secondary one shown at the top.
        /// </summary>
        public static List<MenuOption> GetIndexContextMenuOptions()
        {
            return new List<MenuOption>
            {
                Option("Primary", "Primary", FontIcon.CHECK),
                Option("Secondary", "Secondary", FontIcon.CHECK)
            };
        }

        /// <summary>
        /// Market overview: primary, secondary, and the index's constituents.
        /// </summary>
        public static List<MenuOption> GetMarketContextMenuOptions()
        {
            List<MenuOption> options = GetIndexContextMenuOptions();
            options.Add(Option("Constituents", "Constituents", FontIcon.NAV_INDEX_DETAIL));
            return options;
        }

        /// <summary>
        /// Order book: alert, add to a watchlist, cancel, exit, modify, order detail.
        /// </summary>
        public static List<MenuOption> GetOrderContextMenuOptions()
        {
            return new List<MenuOption>
            {
                Option("Alert", "Alert", FontIcon.ADD_ALERT),
                Option("Watchlist", "Watchlist", FontIcon.ADD_WATCHLIST),
                Option("Cancel", "Cancel", FontIcon.CANCEL),
                Option("Exit", "Exit", FontIcon.CLOSE),
                Option("Modify", "Modify", FontIcon.EDIT),
                Option("Detail", "Detail", FontIcon.DETAIL)
            };
        }

        /// <summary>
        /// Positions: detail, conversion, square off, exercise (which the view runs only for a
        /// user trading on MCX).
        /// </summary>
        public static List<MenuOption> GetPositionContextMenuOptions()
        {
            return new List<MenuOption>
            {
                Option("Detail", "Detail", FontIcon.DETAIL),
                Option("Conversion", "Conversion", FontIcon.POSITION_CONVERSION),
                Option("Square off", "SquareOff", FontIcon.SQUARE_OFF),
                Option("Exercise", "Exercise", FontIcon.EXERCISE)
            };
        }

        /// <summary>
        /// Trade book: trade detail, position conversion.
        /// </summary>
        public static List<MenuOption> GetTradeContextMenuOptions()
        {
            return new List<MenuOption>
            {
                Option("Detail", "Detail", FontIcon.DETAIL),
                Option("Conversion", "Conversion", FontIcon.POSITION_CONVERSION)
            };
        }

        /// <summary>
        /// Holdings: square off on the first exchange, on the second, holding detail.
        /// </summary>
        public static List<MenuOption> GetHoldingsContextMenuOptions()
        {
            return new List<MenuOption>
            {
                Option("Square off NSE", "SquareOffNSE", FontIcon.SQUARE_OFF),
                Option("Square off BSE", "SquareOffBSE", FontIcon.SQUARE_OFF),
                Option("Detail", "Detail", FontIcon.DETAIL)
            };
        }

        /// <summary>
        /// Collateral holdings: the holdings menu when they can be sold per exchange, else the
        /// detail alone.
        /// </summary>
        public static List<MenuOption> GetSCSIHoldingsContextMenuOptions(bool isSquareOffAvailable)
        {
            if (isSquareOffAvailable)
            {
                return GetHoldingsContextMenuOptions();
            }
            return new List<MenuOption> { Option("Detail", "Detail", FontIcon.DETAIL) };
        }
    }
}
