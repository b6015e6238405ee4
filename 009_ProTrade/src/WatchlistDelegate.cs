/*
 * Contract whose callbacks receive a watchlist name for add and delete actions, plus a back-press
 * callback.
 */
using System;
using ProTrade;

namespace ProTrade
{
    public interface WatchlistDelegate {

        void onWatchlistDelete(String watchlistname);

        void addWatchlist(String watchlistName);

        void deleteWatchList (String watchlistName);

        void onBackpress();
    }
}
