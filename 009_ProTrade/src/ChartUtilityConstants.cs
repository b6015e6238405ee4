namespace ProTrade
{
    /// <summary>
    /// Chart settings shared by the chart views; Theme and App switch animation off.
    /// </summary>
    public static class ChartUtilityConstants
    {
        public static bool EnableAnimation;
    }
}
