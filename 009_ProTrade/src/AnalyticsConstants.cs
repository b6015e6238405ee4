/*
 * Plain string constants used as event names, grouped in one class.
 */
namespace ProTrade
{
    /// <summary>
    /// No access modifier, so the class is internal and these names are visible only within this
    /// assembly.
    /// </summary>
    class AnalyticsConstants
    {
        public const string APP_START_EVENT = "app_start_event";
        public const string LOGIN_WINDOW_EVENT = "login_window_event";
        public const string PASSWORD_WINDOW_EVENT = "password_window_event";
        public const string QUESTION_WINDOW_EVENT = "question_window_event";
        public const string HOME_WINDOW_EVENT = "home_window_event";
        public const string LOGOUT_EVENT = "logout_event";
    }
}
