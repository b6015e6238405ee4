/*
 * Callback for a stock search cell's add button, passing along the clicked StockSearchModel.
 */
namespace ProTrade
{
    public interface IAllStockSearchCellListner
    {

        void OnAllAddBtnClicked(StockSearchModel scripModel);
      


    }
}
