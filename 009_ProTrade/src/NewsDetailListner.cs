/*
 * Contract with two callbacks: one receives a DetailPage, the other an instrument, a company name
 * and a flag.
 */
using System;
using Xamarin.Forms;


namespace ProTrade
{
	public interface NewsDetailListner
	{
		void OpenDetailPage(DetailPage page);

		void newsDetailNavigationPage(InstrumentModel item, string companyname, Boolean flag);
    }
}
