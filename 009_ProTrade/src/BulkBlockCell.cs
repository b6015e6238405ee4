/*
 * A row of the bulk/block deals table. BulkBlockModel carries no fields, so the row has nothing to show.
 */
namespace ProTrade
{
    public class BulkBlockCell : CustomCell
    {
    }
}
