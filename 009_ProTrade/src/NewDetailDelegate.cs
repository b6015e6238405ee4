/*
 * Contract for one callback that receives an InstrumentModel, a company name and a boolean flag.
 */
using System;

using Xamarin.Forms;

namespace ProTrade
{
public interface NewDetailDelegate
{
	void stockDetailNavigationPage (InstrumentModel item, string companyname, Boolean flag);
}
}
