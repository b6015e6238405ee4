namespace ProTrade
{
    /// <summary>
    /// Network reachability from the platform.
    /// </summary>
    public interface IDeviceInternet
    {
        InternetReachabilityStatus getReachability();
    }
}
