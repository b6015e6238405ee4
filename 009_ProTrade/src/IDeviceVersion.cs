namespace ProTrade
{
    /// <summary>
    /// Device and app identity from the platform.
    /// </summary>
    public interface IDeviceVersion
    {
        string VersionName { get; }

        string BuildNumber { get; }

        string PackageName { get; }

        string AppName { get; }

        int GetAPILevel();

        /// <summary>
        /// Stable id of this installation, sent as the device id ("imei").
        /// </summary>
        string GetGUID();

        string GetDeviceInfo();
    }
}
