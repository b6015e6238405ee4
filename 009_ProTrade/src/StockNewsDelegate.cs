/*
 * Callback contract that takes an instrument model, a company name and a boolean flag.
 */
using System;
using Xamarin.Forms;

namespace ProTrade
{
	public interface StockNewsDelegate
	{
		void stockNewsNavigationPage(InstrumentModel item, string companyname, Boolean flag);
	}
}
