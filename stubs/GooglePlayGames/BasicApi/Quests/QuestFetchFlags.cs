// Stand-in for the games service: which quest states a fetch asks for; flags combine.
using System;

namespace GooglePlayGames.BasicApi.Quests
{
	[Flags]
	public enum QuestFetchFlags
	{
		Upcoming = 1,
		Open = 2,
		Accepted = 4,
		Completed = 8,
		Expired = 16,
		Failed = 32,
		All = -1
	}
}
