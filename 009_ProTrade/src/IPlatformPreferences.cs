/*
 * Returns a Droid.Preferences instance so that shared code can reach a platform preferences
 * object.
 */
namespace ProTrade
{
    public interface IPlatformPreferences
    {
        Droid.Preferences GetInstance();
    }
}
