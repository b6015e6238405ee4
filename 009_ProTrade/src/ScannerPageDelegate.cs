/*
 * Callback contract that hands over a WidgetView together with a title string.
 */
using System;

namespace ProTrade
{
	public interface ScannerPageDelegate
	{
		void scannerPageNavigation(WidgetView view, String title);

	}
}
