// Stand-in for Unity's signed-in player.
namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser : IUserProfile
	{
		bool authenticated { get; }
	}
}
