namespace ProTrade
{
    /// <summary>
    /// Defines contract for liscening screen rotation event.
    /// </summary>
    public interface IScreenOrientation
    {
        /// <summary>
        /// Handlers registered through IHandleScreenOrientation receive these rotation callbacks.
        /// </summary>
        void OnScreenLandscape();
        void OnScreenPortrait();
    }
}
