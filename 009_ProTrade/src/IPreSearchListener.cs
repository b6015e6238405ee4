/*
 * Parameterless selection signal, so listeners must look up the selected item on their own.
 */
namespace ProTrade
{
    public interface IPreSearchListener
    {
        void SelectedItem();
    }
}
