/*
 * Label that passes long-press values and flags to its listener, on every call on Android and on
 * every other call elsewhere.
 */
using Xamarin.Forms;

namespace ProTrade
{
	public class LongPressLabel : Label
	{

		public LongPressLableValueDelegate longPressLableListener { get; set; }
		public void HandleLongPress(string value,string flag)
		{
			if (Device.OS == TargetPlatform.Android)
			{
				if (longPressLableListener != null)
				{
					longPressLableListener.longPressValue(value,flag);
				}
			}
			else
			{
				// i starts at 0, so the first, third and fifth calls pass.
				if (i % 2 == 0)
				{
					if (longPressLableListener != null)
					{
						longPressLableListener.longPressValue(value,flag);
					}
				}
				i++;
			}
		}
		int i;
	}
}
