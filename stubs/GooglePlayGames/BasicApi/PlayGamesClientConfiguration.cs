// Stand-in for the games service: the client's settings, made with its Builder.
namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public bool SavedGamesEnabled = false;

		public class Builder
		{
			bool _savedGamesEnabled = false;

			public Builder EnableSavedGames()
			{
				_savedGamesEnabled = true;
				return this;
			}

			public PlayGamesClientConfiguration Build()
			{
				PlayGamesClientConfiguration config = new PlayGamesClientConfiguration();
				config.SavedGamesEnabled = _savedGamesEnabled;
				return config;
			}
		}
	}
}
