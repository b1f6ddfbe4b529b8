// Stand-in for the games service: where a quest stands.
namespace GooglePlayGames.BasicApi.Quests
{
	public enum QuestState
	{
		Upcoming,
		Open,
		Accepted,
		Completed,
		Expired,
		Failed
	}
}
