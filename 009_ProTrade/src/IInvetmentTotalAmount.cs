/*
 * Parameterless notice that an amount value changed, so listeners re-read any amount they need.
 */
namespace ProTrade
{
   public interface IInvetmentTotalAmount
    {
        void AmountValueChange();
    }
}
