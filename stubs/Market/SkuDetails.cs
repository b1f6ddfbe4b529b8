// Stand-in for the billing service: the details of one SKU (its id and price text).
namespace OnePF
{
	public class SkuDetails
	{
		public string Sku;
		public string Price;

		public SkuDetails(string sku, string price)
		{
			Sku = sku;
			Price = price;
		}
	}
}
