public class Game
{
	static private Game g_instance = null;

	static public Game instance
	{
		get
		{
			if (g_instance == null)
				g_instance = new Game();

			return g_instance;
		}
	}

	/// <summary>
	/// True while a pushed IAP offer is current.
	/// </summary>
	public bool CheckForOffer()
	{
		return PushesManager.Instance.currentIAPOffer != string.Empty;
	}
}
