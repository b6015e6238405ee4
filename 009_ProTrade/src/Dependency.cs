namespace ProTrade
{
    /// <summary>
    /// Where the app's embedded data files live.
    /// </summary>
    public static class Dependency
    {
        /// <summary>
        /// Prefix of the manifest names of the files in src/Resources.
        /// </summary>
        public static string GetResourcePath()
        {
            return "ProTrade.Resources.";
        }
    }
}
