/*
 * What an HSTableView tells its owner: a row tapped, the retry button, a pull to refresh and the
 * scroll offset.
 */
namespace ProTrade
{
    public interface HSTableViewListener<T>
    {
        void OnItemSelected(int selectedItemIndex, T item);
        void OnRetryButtonClicked();
        void ScrollToIndex(double x, double y);
        void OnTableRefreshSelected();
    }
}
