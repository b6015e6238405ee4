/*
 * Holds a single string property, pdfLink, which stays null until assigned.
 */
namespace DalvoVio
{
    public class BODigiContractModel
    {
        public BODigiContractModel()
        {
        }

        public string pdfLink { get; set; }

    }
}
