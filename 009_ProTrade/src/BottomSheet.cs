/*
 * A ContentView that stores header text and a cell content string, both passed to its constructor,
 * and declares an event for a close action.
 */
using System;
using Xamarin.Forms;

namespace ProTrade
{
    public class BottomSheet: ContentView
    {
        public String HeaderText { get; set; }
        public String CellContentView { get; set; }
        public event EventHandler CloseButtonClicked;

        public BottomSheet(String cellContentView, String headerText)
        {
            HeaderText = headerText;
            CellContentView = cellContentView;
        }

        void CloseeButton_Clicked(System.Object sender, System.EventArgs e)
        {
        }
    }
}
