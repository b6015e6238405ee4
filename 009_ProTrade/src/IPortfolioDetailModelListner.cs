/*
 * Asks a listener to sell the basket that a PortfolioDetailModel describes.
 */
namespace ProTrade
{
    public interface IPortfolioDetailModelListner
    {

        void SellBasket(PortfolioDetailModel model);

    }



}
