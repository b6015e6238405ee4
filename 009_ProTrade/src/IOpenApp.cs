/*
 * Two parameterless calls, one that opens an external app and one that opens a paused app.
 */
namespace ProTrade
{
    public interface IOpenApp
    {
        void OpenExternalApp();

        void OpenPausedApp();
    }
}
