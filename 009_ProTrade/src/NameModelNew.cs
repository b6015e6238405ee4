/*
 * List item model with a plain Name and a BackColor that notifies bindings whenever it changes.
 */
namespace ProTrade
{
    class NameModelNew : BaseViewModel
    {

        public NameModelNew()
        {

        }

        public string Name { get; set; }
        Xamarin.Forms.Color backcolor;
        public Xamarin.Forms.Color BackColor
        {
            get { return backcolor; }
            // The string must match the property name, or bound views will not refresh.
            set { backcolor = value; OnPropertyChanged("BackColor"); }
        }
       
    }
}
