/*
 * Same three-argument callback shape as NewDetailDelegate, under a different interface and method
 * name.
 */
using System;

using Xamarin.Forms;

namespace ProTrade
{
	public interface NewDetailPageDelegate
	{
		void detailViewNavigationPage(InstrumentModel item, string companyname, Boolean flag);
	}
}
