// Replacement of the maker's store framework: the handler of a transaction's Success and Fail.
namespace Market
{
	public delegate void TransactionHandler(ITransaction transaction);
}
