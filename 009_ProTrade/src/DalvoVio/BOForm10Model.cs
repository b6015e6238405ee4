/*
 * Holds one string property, pdf_lik, which is null until set.
 */
namespace DalvoVio
{
    public class BOForm10Model
    {
        public BOForm10Model()
        {
        }

        public string pdf_lik { get; set; }

    }
}
