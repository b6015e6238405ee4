/*
 * Hides or shows the status bar and reports whether the screen has a top notch.
 */
namespace ProTrade
{
    public interface IStatusBar
    {
        void HideStatusBar();
        void ShowStatusBar();

        bool HasTopNotch();
    }
}
