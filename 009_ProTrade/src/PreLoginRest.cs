namespace ProTrade
{
    /// <summary>
    /// The pre-login market data service (ACCORD feeds).
    /// </summary>
    public static class PreLoginRest
    {
        public static IPreLoginService GetInstance()
        {
            return PreLoginAccordRest.GetInstance();
        }
    }
}
