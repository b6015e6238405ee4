/*
 * Plain data holder for a product category, keyed by id and enterprise id.
 */
namespace ProTrade
{
	public class ProductTypeModel : BaseViewModel
	{

		public string id;
		public string category_name;
		public string category_type;
		public string category_desc;
		public int enterprise_id;

		public ProductTypeModel()
		{
		}
	}
}
