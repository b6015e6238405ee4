namespace ProTrade
{
    /// <summary>
    /// Settings of the broker this build is made for: links, fonts and login rules.
    /// </summary>
    public static class ClientConstants
    {
        /// <summary>
        /// Number of security questions a user answers.
        /// </summary>
        public const int MinSQCount = 2;

        public const string AndroidSecondaryFont = "sans-serif";
        public const string IOSSecondaryFont = "Helvetica";

        public static readonly string OpenAnAccount = ServerUrl.OpenAccountPRONorriVan;
        public const string WebContactUs = "https://www.broker.example/contact-us";
        public const string WebFAQ = "https://www.broker.example/faq";
        public const string ClientTnC = "https://www.broker.example/terms-and-conditions";
        public const string ProAppLinkAndroid = "https://play.google.com/store/apps/details?id=com.broker.protrade";
    }
}
