/*
 * Finds the focused Entry's ancestor that sits directly inside a ScrollView and, when that
 * ancestor is a StackLayout, appends one BoxView spacer to it. The spacer and layout are kept in
 * fields, so later focus changes only resize the same spacer.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public class EntryTriggerAction : TriggerAction<Entry>
    {
        Xamarin.Forms.Element Element;
        /// <summary>
        /// Created on first focus and then reused, so repeated focusing never adds a second spacer.
        /// </summary>
        BoxView BoxView;
        StackLayout StackLayout;

        public EntryTriggerAction()
        {

        }

        protected override void Invoke(Entry sender)
        {
            Element = sender.Parent;
            // Climbs at most 100 levels. It stops at the element whose parent is a ScrollView, or
            // at the topmost ancestor if none is found.
            for (int i = 0; i < 100; i++)
            {
                if (Element == null || Element.Parent == null || Element.Parent.GetType() == typeof(ScrollView))
                {
                    break;
                }
                Element = Element.Parent;
            }
            if (Element != null)
            {
                if (Element.GetType() == typeof(StackLayout))
                {
                    StackLayout = ((StackLayout)((Xamarin.Forms.Element)Element));
                }
                if ((sender).IsFocused)
                {
                    if (BoxView == null)
                    {
                        BoxView = new BoxView();
                        if (StackLayout != null)
                        {
                            StackLayout.Children.Add(BoxView);
                        }
                    }
                    // For example, a main page 800 units high gives a 400-unit spacer.
                    BoxView.HeightRequest = ((Page)Xamarin.Forms.Application.Current.MainPage).Height * 50 / 100;
                }
                else
                {
                    if (BoxView != null)
                    {
                        // Setting the height to zero keeps the spacer in the layout for the next
                        // focus.
                        BoxView.HeightRequest = 0;
                    }
                }
            }
        }
    }
}
