namespace ProTrade
{
    /// <summary>
    /// App-wide constants: Application.Current.Properties keys, version, API keys and store links.
    /// </summary>
    public static class Constants
    {
        public const string COUNTRY = "COUNTRY";
        public const string COUNTRY_NAME = "COUNTRY_NAME";
        public const string COUNTRY_CODE = "COUNTRY_CODE";
        public const string CURRENCY_COUNTRY = "CURRENCY_COUNTRY";

        /// <summary>
        /// Four-part version; the login page shows the first three parts.
        /// </summary>
        public const string AppDisplayVersion = "1.0.0.0";

        public const string ERROR_MESSAGE = "Something went wrong. Please try again.";

        public const string API_KEY = "YOUR_API_KEY";
        public const string PROTRADE_PLUS_API_KEY = "YOUR_CONTENT_API_KEY";
        public const string PROTRADE_PLUS_ADMIN_API_KEY = "YOUR_ADMIN_API_KEY";

        public const string SenderDefaultID = "YOUR_SENDER_ID";
        public const string AppStoreLink = "https://apps.apple.com/app/id0000000000";
    }
}
