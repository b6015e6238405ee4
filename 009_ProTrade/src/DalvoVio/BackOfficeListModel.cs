/*
 * Carries one string, Name, which BackOfficeView's selection handler matches exactly.
 */
namespace DalvoVio
{
    public class BackOfficeListModel
    {
        public string Name { get; set; }

        public BackOfficeListModel()
        {
        }
    }
}
