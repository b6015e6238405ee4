using System.Collections.Generic;

namespace ProTrade
{
    /// <summary>
    /// What a guest chose before logging in (such as a buy or sell on a scrip), kept for the main
    /// page to act on once the user has logged in.
    /// </summary>
    public static class PreLoginParameter
    {
        private static Dictionary<string, string> parameters;

        public static void SetPreLoginParameter(Dictionary<string, string> values)
        {
            parameters = values;
        }

        public static object GetPreLoginParameter()
        {
            return parameters;
        }

        public static void ClearPreLoginParameter()
        {
            parameters = null;
        }
    }
}
