/*
 * Image subclass adding a FillColor object that only code in this assembly can set.
 */
using System;

using Xamarin.Forms;

namespace ProTrade
{
	public class CircleImage : Image
	{
		public Object FillColor { get; internal set; }
	}
}
