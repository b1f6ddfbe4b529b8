// Stand-in for the games service: a match invitation (nothing uses its contents).
namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation
	{
	}
}
