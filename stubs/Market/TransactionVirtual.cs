// Replacement of the maker's store framework: a purchase paid in a store currency.
namespace Market
{
	public class TransactionVirtual : ITransaction
	{
		private float price;
		private float quantity;
		private Product product;
		private Currency currency;
		private bool buyOnce;

		public event TransactionHandler Success;
		public event TransactionHandler Fail;

		public TransactionVirtual(float price, float quantity, Product product, Currency currency, bool buyOnce)
		{
			this.price = price;
			this.quantity = quantity;
			this.product = product;
			this.currency = currency;
			this.buyOnce = buyOnce;
		}

		public float Price
		{
			get { return price; }
		}

		public float Quantity
		{
			get { return quantity; }
		}

		public Product Product
		{
			get { return product; }
		}

		public Currency Currency
		{
			get { return currency; }
		}

		public bool BuyOnce
		{
			get { return buyOnce; }
		}

		internal void RaiseSuccess()
		{
			if (Success != null)
				Success(this);
		}

		internal void RaiseFail()
		{
			if (Fail != null)
				Fail(this);
		}
	}
}
