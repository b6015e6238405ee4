// Stands in for Android.Views.View and Android.Widget.TextView of Xamarin.Android: click events and window visibility.
using System;

namespace Android.Views
{
	public enum ViewStates
	{
		Visible = 0,
		Invisible = 4,
		Gone = 8,
	}

	public class View : Java.Lang.Object
	{
		public View (Content.Context context)
		{
			Context = context;
		}

		public Content.Context Context { get; }

		public event EventHandler Click;
		public event EventHandler<LongClickEventArgs> LongClick;

		public bool PerformClick ()
		{
			var handler = Click;
			handler?.Invoke (this, EventArgs.Empty);
			return handler != null;
		}

		public bool PerformLongClick ()
		{
			var handler = LongClick;
			handler?.Invoke (this, new LongClickEventArgs ());
			return handler != null;
		}

		public void DispatchWindowVisibilityChanged (ViewStates visibility)
		{
			OnWindowVisibilityChanged (visibility);
		}

		protected virtual void OnWindowVisibilityChanged (ViewStates visibility)
		{
		}

		public class LongClickEventArgs : EventArgs
		{
		}
	}
}

namespace Android.Widget
{
	public class TextView : Views.View
	{
		public TextView (Content.Context context)
			: base (context)
		{
		}

		public string Text { get; set; }
	}
}
