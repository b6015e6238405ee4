/*
 * Callbacks for an indicator name with its selection state, and for a clear-all action.
 */
namespace ProTrade.StockDetail
{
	public interface ClickedOnIndicatorList
	{
		void ClickedOnIndicatorName(string indicator, bool isSelected);

		void ClickedOnClearAllButton();
	}
}
