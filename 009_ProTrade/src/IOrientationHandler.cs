/*
 * Turns rotation on or off through shouldRotate, or forces landscape or portrait orientation.
 */
namespace ProTrade
{
    public interface IOrientationHandler
    {
        void shouldRotate(bool b);

        void ForceLandscape();

        void ForcePortrait();

    }
}
