/*
 * Callback contract that takes an instrument model, a company name string and a boolean flag.
 */
using System;

namespace ProTrade
{
	public interface NewsPageDelegate
	{
		void newsPageNavigation(InstrumentModel item, string companyname, Boolean flag);
	}
}
