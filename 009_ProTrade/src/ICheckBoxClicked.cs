/*
 * Reports a checkbox's new checked state together with the CustomCheckBoxView that changed.
 */
namespace ProTrade
{
    public interface ICheckBoxClicked
    {
        void checkBoxSelected(bool isChecked, CustomCheckBoxView customCheckBoxView);

    }
}
