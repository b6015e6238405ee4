/*
 * An Entry carrying a SearchPressed callback that does nothing by default.
 */
using System;
using Xamarin.Forms;

namespace ProTrade
{
    public class SearchEntry : Entry
    {
        public Action SearchPressed = () => {};
    }
}
