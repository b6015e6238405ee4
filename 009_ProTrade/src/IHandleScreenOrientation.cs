namespace ProTrade
{
    /// <summary>
    /// Interface for liscening screen rotation events
    /// </summary>
    public interface IHandleScreenOrientation
    {
        /// <summary>
        /// Registers the specified orientation handler with the system.
        /// </summary>
        /// <param name="orientationHandler">Orientation handler.</param>
        void Register(IScreenOrientation orientationHandler);
        /// <summary>
        /// Unregisters the specified orientation handler with the system.
        /// </summary>
        /// <param name="orientationHandler">Orientation handler.</param>
        void UnRegister(IScreenOrientation orientationHandler);
        /// <summary>
        /// Gets the orientation.
        /// </summary>
        /// <returns>The orientation.</returns>
        Xamarin.Forms.Internals.DeviceOrientation GetOrientation();
        /// <summary>
        /// Sets the orientation handler.
        /// </summary>
        /// <param name="orientationHandler">Orientation handler.</param>
        void SetScreenOrientatonHandler(IScreenOrientation orientationHandler);
    }
}
