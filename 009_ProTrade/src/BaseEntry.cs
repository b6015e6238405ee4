/*
 * Entry that adds a focus trigger on construction and exposes a bindable HandleDisableColor flag,
 * which defaults to true.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public class BaseEntry : Entry
    {
        /// <summary>
        /// ENABLED BINDER PROPERTY
        /// </summary>
        public static readonly BindableProperty HandleDisableColorProperty =
            BindableProperty.Create("HandleDisableColor", typeof(bool), typeof(BaseEntry), true);
        public bool HandleDisableColor
        {
            get { return (bool)GetValue(HandleDisableColorProperty); }
            set { SetValue(HandleDisableColorProperty, value); }
        }

        public BaseEntry()
        {
            // The same EntryTriggerAction instance is added as both enter and exit action, so it
            // runs when focus is gained and again when it is lost.
            Trigger IsFocusTrigger = new Trigger(typeof(Entry));
            IsFocusTrigger.Property = VisualElement.IsFocusedProperty;
            IsFocusTrigger.Value = true;
            var focusAction = new EntryTriggerAction();
            IsFocusTrigger.EnterActions.Add(focusAction);
            IsFocusTrigger.ExitActions.Add(focusAction);
            this.Triggers.Add(IsFocusTrigger);
        }
    }
}
