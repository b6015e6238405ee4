/*
 * Declares five callback delegate types; both LTP delegates take a nullable double, so their
 * handlers must accept null.
 */
using System;

namespace ProTrade
{
	public delegate void LTPAutoUpdateForHoldingsDelegate(double? value);

	public delegate void LTPAutoUpdateForPositionsDelegate(double? value);

	public delegate void SelectedDate(DateTime dateTime);

	public delegate void TotalDayPNLAndValuationDelegate(HoldingModel holdingModel);

	public delegate void ValueChangedEventHandler(ScripModel scripModel);
}
