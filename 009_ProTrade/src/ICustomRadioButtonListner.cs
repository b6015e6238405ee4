/*
 * Internal callback that passes the CustomRadioButton that became selected to its listener.
 */
namespace ProTrade
{
   internal interface ICustomRadioButtonListner
    {
        void OnRadioButtonSelected(CustomRadioButton radioButton);
    }
}
