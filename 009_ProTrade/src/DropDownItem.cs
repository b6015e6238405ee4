/*
 * One row of DropDownCustomView's list: an indicator name and the check image beside it ("" while
 * unchecked); a changed image shows at once.
 */
namespace ProTrade
{
    public class DropDownItem : ObservableModel
    {
        private string icon;

        public string Name { get; set; }

        public string Icon
        {
            get { return icon; }
            set { Set(ref icon, value); }
        }
    }
}
