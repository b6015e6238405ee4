/*
 * Contract for receiving a pair of x and y scroll positions as doubles.
 */
namespace ProTrade
{
    public interface ScrollDelegate
    {
        void setScrollPositions(double xPosition, double yPosition);
    }
}
