namespace ProTrade
{
    ///<summary>
    ///Interface for liscening sensor sensitivity event
    /// </summary>
    public interface IHandleSensorOrientation
    {
        /// <summary>
        /// Registers OrientationHandler with the system.
        /// </summary>
        void Register();
        /// <summary>
        /// Unregisters OrientationHandler.
        /// </summary>
        void UnRegister();
        /// <summary>
        /// Sets the sensor orientation handler.
        /// </summary>
        /// <param name="sensorOrientationHandler"></param>
        void SetSensorOrientationHandler(ISensorOrientation sensorOrientationHandler);
    }
}
