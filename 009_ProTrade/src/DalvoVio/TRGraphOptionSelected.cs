/*
 * Defines an empty class that holds no state and has only a parameterless constructor.
 */
namespace DalvoVio
{
    public class TRGraphOptionSelected
    {
        public TRGraphOptionSelected()
        {
        }
    }
}
