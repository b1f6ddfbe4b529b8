// Stand-in for Unity's achievement description.
namespace UnityEngine.SocialPlatforms
{
	public interface IAchievementDescription
	{
		string id { get; }
		string title { get; }
	}
}
