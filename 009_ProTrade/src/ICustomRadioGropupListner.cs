/*
 * Group-level radio callback that reports both the selected index and the chosen
 * CustomRadioButton.
 */
namespace ProTrade
{
    interface ICustomRadioGropupListner
    {
        void OnRadioButtonSelected(int selectedIndex, CustomRadioButton radioButton);

    }
}
