/*
 * One loaded watchlist: its scrips and the index quotes the server sends with them.
 */
using System.Collections.Generic;

namespace ProTrade
{
    public class WatchListBean
    {
        public List<ScripModel> StockList { get; set; }

        public List<IndexModel> IndexList { get; set; }
    }
}
