using System;

namespace ProTrade
{
    /// <summary>
    /// Defines contract for a mechanism to retrieve device information.
    /// </summary>
    public interface IDeviceInfo
    {
        /// <summary>
        /// Gets the underlying system's device model identification string.
        /// </summary>
        /// <value>The device model.</value>
        string Model { get; }

        /// <summary>
        /// Gets the system's os version.
        /// </summary>
        /// <value>The V.</value>
        string Version { get; }

        /// <summary>
        /// Gets the SDK.
        /// </summary>
        /// <value>The SDK.</value>
        string SDK { get; }

        /// <summary>
        /// Gets the version number.
        /// </summary>
        /// <value>The version number.</value>
        Version VersionNumber { get; }
    }
}
