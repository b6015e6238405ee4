namespace ProTrade
{
    /// <summary>
    /// Base of the rows shown in expandable tables (holdings, DP holdings).
    /// </summary>
    public class ExpandableModel : ObservableModel
    {
    }
}
