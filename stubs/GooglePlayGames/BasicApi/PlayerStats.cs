// Stand-in for the games service: the player's statistics; a value counts as known once it is set.
namespace GooglePlayGames.BasicApi
{
	public class PlayerStats
	{
		float _churnProbability;
		bool _hasChurnProbability = false;
		float _spendPercentile;
		bool _hasSpendPercentile = false;
		int _numberOfPurchases;
		bool _hasNumberOfPurchases = false;

		public float ChurnProbability
		{
			get
			{
				return _churnProbability;
			}
			set
			{
				_churnProbability = value;
				_hasChurnProbability = true;
			}
		}

		public float SpendPercentile
		{
			get
			{
				return _spendPercentile;
			}
			set
			{
				_spendPercentile = value;
				_hasSpendPercentile = true;
			}
		}

		public int NumberOfPurchases
		{
			get
			{
				return _numberOfPurchases;
			}
			set
			{
				_numberOfPurchases = value;
				_hasNumberOfPurchases = true;
			}
		}

		public bool HasChurnProbability()
		{
			return _hasChurnProbability;
		}

		public bool HasSpendPercentile()
		{
			return _hasSpendPercentile;
		}

		public bool HasNumberOfPurchases()
		{
			return _hasNumberOfPurchases;
		}
	}
}
