namespace ProTrade
{
    /// <summary>
    /// Platform check reporting whether the device appears rooted.
    /// </summary>
    public interface IDeviceRooted
    {
        /// <summary>
        /// Defines contract for a mechanism to detect Device Rooted.
        /// </summary>
        bool IsDeviceRooted();
    }
}
