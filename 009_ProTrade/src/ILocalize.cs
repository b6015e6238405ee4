namespace ProTrade
{
    /// <summary>
    /// Platform text lookup by key.
    /// </summary>
    public interface ILocalize
    {
        string GetText(string key);
    }
}
