// Stands in for the Android platform of Xamarin.Forms (Xamarin.Forms.Platform.Android.dll): Forms.Context, ExportRenderer, the page and label renderers.
using System;
using System.ComponentModel;
using Android.Content;

namespace Xamarin.Forms
{
	public static class Forms
	{
		public static Context Context { get; private set; }

		public static void Init (Context activity)
		{
			Context = activity;
		}
	}

	[AttributeUsage (AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class ExportRendererAttribute : HandlerAttribute
	{
		public ExportRendererAttribute (Type handler, Type target)
			: base (handler, target)
		{
		}
	}
}

namespace Xamarin.Forms.Platform.Android
{
	public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
	{
		public ElementChangedEventArgs (TElement oldElement, TElement newElement)
		{
			OldElement = oldElement;
			NewElement = newElement;
		}

		public TElement OldElement { get; }
		public TElement NewElement { get; }
	}

	public abstract class VisualElementRenderer<TElement> : global::Android.Views.View where TElement : VisualElement
	{
		protected VisualElementRenderer ()
			: base (Forms.Context)
		{
		}

		public TElement Element { get; private set; }

		public void SetElement (TElement element)
		{
			var oldElement = Element;
			if (oldElement != null)
				oldElement.PropertyChanged -= OnElementPropertyChanged;
			Element = element;
			if (element != null)
				element.PropertyChanged += OnElementPropertyChanged;
			OnElementChanged (new ElementChangedEventArgs<TElement> (oldElement, element));
		}

		protected virtual void OnElementChanged (ElementChangedEventArgs<TElement> e)
		{
		}

		protected virtual void OnElementPropertyChanged (object sender, PropertyChangedEventArgs e)
		{
		}

		protected override void Dispose (bool disposing)
		{
			if (disposing && Element != null)
			{
				Element.PropertyChanged -= OnElementPropertyChanged;
				Element = null;
			}
			base.Dispose (disposing);
		}
	}

	public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : global::Android.Views.View
	{
		public TNativeView Control { get; private set; }

		protected void SetNativeControl (TNativeView control)
		{
			Control = control;
		}

		protected override void Dispose (bool disposing)
		{
			if (disposing && Control != null)
			{
				Control.Dispose ();
				Control = null;
			}
			base.Dispose (disposing);
		}
	}

	public class PageRenderer : VisualElementRenderer<Page>
	{
	}

	public class LabelRenderer : ViewRenderer<Label, global::Android.Widget.TextView>
	{
		protected override void OnElementChanged (ElementChangedEventArgs<Label> e)
		{
			base.OnElementChanged (e);
			if (e.NewElement == null)
				return;
			if (Control == null)
				SetNativeControl (new global::Android.Widget.TextView (Context));
			Control.Text = e.NewElement.Text;
		}

		protected override void OnElementPropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged (sender, e);
			if (e.PropertyName == Label.TextProperty.PropertyName)
				Control.Text = Element.Text;
		}
	}
}
