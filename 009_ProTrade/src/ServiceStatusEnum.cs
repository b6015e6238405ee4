/*
 * The status a trading-server reply reports in its envelope when the request went through.
 */
namespace ProTrade
{
    public enum ServiceStatusEnum
    {
        Success = 1
    }
}
