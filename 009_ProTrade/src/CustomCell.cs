/*
 * Base of the list cells built from XAML; a cell that keeps live bindings overrides RemoveBinding
 * and AttachBinding, which the list calls when it drops and restores them.
 */
namespace ProTrade
{
    public class CustomCell : HSCell
    {
        public override void RemoveBinding()
        {
        }
    }
}
