/*
 * An abstract list cell whose subclasses drop their bindings; AttachBinding reruns ViewCell's own
 * binding-context handling and skips any subclass override.
 */
using Xamarin.Forms;

namespace ProTrade
{
	public abstract class HSCell : ViewCell
	{
		public HSCell()
		{
		}

		public abstract void RemoveBinding();

		public virtual void AttachBinding()
		{
			base.OnBindingContextChanged();
		}
	}
}
