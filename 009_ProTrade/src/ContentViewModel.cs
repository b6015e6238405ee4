/*
 * Holds a content view, its title text and two grid row heights.
 */
using Xamarin.Forms;

namespace ProTrade
{
	public class ContentViewModel
	{
		public ContentView View { get; set; }
		public string Title { get; set; }
		public GridLength HeightTitle { get; set; }
		public GridLength HeightView { get; set; }

	}
}
