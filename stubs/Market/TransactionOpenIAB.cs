// Replacement of the maker's store framework: a real-money purchase through the billing service.
namespace Market
{
	public class TransactionOpenIAB : ITransaction
	{
		private Product product;
		private int quantity;
		private bool buyOnce;

		public event TransactionHandler Success;
		public event TransactionHandler Fail;

		public TransactionOpenIAB(Product product, int quantity, bool buyOnce = false)
		{
			this.product = product;
			this.quantity = quantity;
			this.buyOnce = buyOnce;
		}

		public Product Product
		{
			get { return product; }
		}

		public int Quantity
		{
			get { return quantity; }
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
