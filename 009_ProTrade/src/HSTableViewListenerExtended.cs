/*
 * Extends the table view listener with a selection callback that also carries the selected cell's
 * HSCellRect.
 */
namespace ProTrade
{
    public interface HSTableViewListenerExtended<DataModel> : HSTableViewListener<DataModel>
    {
        void OnSelectItemWithXY(object sender, DataModel item, HSCellRect HSCellRect);
    }
}
