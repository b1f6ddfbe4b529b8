// Replacement of the maker's store framework: what every transaction gives its handlers.
namespace Market
{
	public interface ITransaction
	{
		Product Product { get; }
	}
}
