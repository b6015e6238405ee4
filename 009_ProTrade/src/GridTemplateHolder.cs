/*
 * The shape of a report grid's column header or cell template: the view it belongs to and the
 * values it was created among. Each template class adds LoadDataTemplate, which builds one new
 * header or cell view each time the grid asks.
 */
namespace ProTrade
{
    internal class GridTemplateHolder<TRoot>
    {
        internal object[] parentValues;
        internal TRoot root;
    }
}
