/*
 * A row of the watchlist selection popup: the list name and whether it is the one marked, as in
 * any popup selection list.
 */
namespace ProTrade
{
    public class WatchlistSelectionModel : SelectionListPopupModel
    {
    }
}
