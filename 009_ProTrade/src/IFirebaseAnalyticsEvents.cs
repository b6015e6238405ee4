/*
 * Logs analytics events by name alone, with one key/value pair, or with a dictionary of
 * parameters.
 */
using System.Collections.Generic;

namespace ProTrade
{
    interface IFirebaseAnalyticsEvents
    {
        void LogEvent(string eventName);
        void LogEvent(string eventName, string key, string value);
        void LogEvent(string eventName, Dictionary<string, string> dictionary);
    }
}
