/*
 * Checks the Google Play wrapper, GooglePlayServicesHandler with its Achievements, Events,
 * PlayerStats and SavedGames parts, plus GooglePlayServicesCloud. It tests them against the
 * PlayGamesPlatform fake, which the tests both script and read through Service. Most calls answer
 * through their callbacks before returning, so assertions follow at once. Frames runs only where a
 * delayed or late answer is in question. Several tests call the handler before Login to show that
 * nothing reaches the service then.
 */
using System;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Quests;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

public class GooglePlayTests : SceneTest
{
	private static GooglePlayServicesHandler Handler
	{
		get { return GooglePlayServicesHandler.Instance; }
	}

	private static PlayGamesPlatform Service
	{
		get { return PlayGamesPlatform.Instance; }
	}

	private static void Login()
	{
		Handler.Login(delegate(bool success) { });
	}

	[Fact]
	public void LoginSignsInAndASecondLoginIsAnsweredTrueAtOnce()
	{
		List<bool> answers = new List<bool>();
		Assert.False(Handler.Logued);
		Assert.Equal(string.Empty, Handler.getUserName());
		Handler.Login(answers.Add);
		// The first Login answers true before it returns, and the fake's player name is readable
		// at once.
		Assert.Equal(new bool[] { true }, answers);
		Assert.True(Handler.Logued);
		Assert.Equal("Player One", Handler.getUserName());

		// Eight hundred frames before the second Login and 760 after check that its true comes at
		// once and that no further answer turns up later.
		Frames(800);
		Handler.Login(answers.Add);
		Assert.Equal(new bool[] { true, true }, answers);
		Frames(760);
		Assert.Equal(2, answers.Count);

		Handler.PlayerStats.SetPlayerStatType(ePlayerStatType.highNPSpenders);
		// Signing out also resets the stored player type, set just above, to 0.
		Handler.SingOut();
		Assert.False(Handler.Logued);
		Assert.Equal(0, PlayerPrefs.GetInt("PlayerStatType"));
	}

	[Fact]
	public void LeaderboardGivesThePlayersBestAmongTheOthersAndTheKeyCountsUp()
	{
		Handler.ReportScore(2000, "board");
		Login();
		Handler.ReportScore(500, "board");
		Handler.ReportScore(900, "board");
		sLeaderboardUserInfo[] rows = null;
		Handler.GetLeaderboardDescriptions("board", 5, delegate(sLeaderboardUserInfo[] info) { rows = info; });
		Assert.Equal(3, rows.Length);
		Assert.Equal(new string[] { "Champion", "Player One", "Rival" }, new string[] { rows[0].name, rows[1].name, rows[2].name });
		// The player's row shows 900, the better of the two scores sent after Login, not the 2000
		// sent while signed out, and ranks second between the fake's other entries.
		Assert.Equal(900L, rows[1].points);
		Assert.Equal(2, rows[1].rank);
		// Each request hands out the next key, 1 then 2, and getLeaderboardKey returns the latest.
		Assert.Equal(1, rows[1].key);
		Handler.GetLeaderboardDescriptions("board", 3, delegate(sLeaderboardUserInfo[] info) { rows = info; });
		Assert.Equal(2, rows[0].key);
		Assert.Equal(2, Handler.getLeaderboardKey());

		// Points the private connection check at a local address where the check must fail;
		// without a connection the callback still runs, with an empty array rather than null.
		Scene.Set(Handler, "_connectionCheckUrl", "http://127.0.0.1:9/");
		rows = null;
		Assert.False(Handler.HasConnection());
		Handler.GetLeaderboardDescriptions("board", 3, delegate(sLeaderboardUserInfo[] info) { rows = info; });
		Assert.Empty(rows);
	}

	[Fact]
	public void AchievementsReachTheServiceOnlyWhenSignedIn()
	{
		Handler.Achievements.UnlockingAchievement("first");
		Handler.Achievements.IncrementAchievement("steps", 2);
		// Unlocks and increments sent before Login leave the service with no achievements; after
		// it, increments add up, 2 plus 3 giving 5 steps.
		Assert.Empty(Service.Achievements);
		Login();
		Handler.Achievements.UnlockingAchievement("first");
		Handler.Achievements.IncrementAchievement("steps", 2);
		Handler.Achievements.IncrementAchievement("steps", 3);
		Assert.True(Service.GetAchievement("first").Unlocked);
		Assert.Equal(5, Service.GetAchievement("steps").CurrentSteps);
		IAchievementDescription[] shown = null;
		Handler.Achievements.ShowAchievementsDescriptions(delegate(IAchievementDescription[] d) { shown = d; });
		Assert.Equal("first", shown[0].id);
		Assert.Equal("steps", shown[1].id);
		Assert.Contains("achievements screen", Log(Handler.Achievements.ShowAchievements));
	}

	[Fact]
	public void EventsCountAndQuestsAreFetchedAcceptedAndClaimed()
	{
		Handler.Events.IncrementEvent("kills", 4);
		Login();
		Handler.Events.IncrementEvent("kills", 4);
		Handler.Events.IncrementEvent("kills", 0);
		Handler.Events.IncrementEvent("kills", -3);
		// Only the 4 sent after Login count; the increments by 0 and by -3 leave the count at 4.
		Assert.Equal(4UL, Service.GetEventCount("kills"));

		List<IQuest> quests = null;
		Handler.Events.GetQuests(delegate(List<IQuest> list) { quests = list; }, true);
		Assert.Equal("quest1", quests[0].Id);
		IQuest accepted = null;
		IQuestMilestone claimed = null;
		Handler.Events.ClaimMilestone(quests[0].Milestone, delegate(IQuestMilestone m) { claimed = m; });
		// Claiming a milestone that is not yet complete leaves the callback's value null.
		Assert.Null(claimed);

		// QuestScreenResult and its quest or milestone script the fake's quest screen, so
		// ShowAllQuestsUI answers as if the player had chosen there.
		Service.QuestScreenResult = QuestUiResult.UserRequestsQuestAcceptance;
		Service.QuestScreenQuest = quests[0];
		Handler.Events.ShowAllQuestsUI(delegate(IQuest q) { accepted = q; }, delegate(IQuestMilestone m) { claimed = m; });
		Assert.Equal(QuestState.Accepted, accepted.State);

		Service.AllQuests[0].Milestone.State = MilestoneState.CompletedNotClaimed;
		Service.QuestScreenResult = QuestUiResult.UserRequestsMilestoneClaiming;
		Service.QuestScreenMilestone = quests[0].Milestone;
		Handler.Events.ShowAllQuestsUI(delegate(IQuest q) { }, delegate(IQuestMilestone m) { claimed = m; });
		Assert.Same(quests[0].Milestone, claimed);
		claimed = null;
		// Claiming again the milestone just claimed through the screen gives null.
		Handler.Events.ClaimMilestone(quests[0].Milestone, delegate(IQuestMilestone m) { claimed = m; });
		Assert.Null(claimed);
	}

	[Fact]
	public void PlayerTypeIsSortedFromTheStatsStoredAndReportedOnce()
	{
		ePlayerStatType answer = ePlayerStatType.uncategorized;
		Handler.PlayerStats.GetPlayerStatType(delegate(ePlayerStatType t) { answer = t; });
		Frames(1);
		Assert.Equal(ePlayerStatType.churner, answer);
		Assert.Equal(0, PlayerPrefs.GetInt("PlayerStatType"));

		Login();
		// Each row is churn probability, spend percentile and number of purchases; a null leaves
		// that field at the fresh PlayerStats default.
		float?[][] stats =
		{
			new float?[] { 0.6f, 0.9f, 9f }, new float?[] { 0.5f, null, null }, new float?[] { 0.2f, 0.49f, 9f },
			new float?[] { 0.2f, 0.5f, 4f }, new float?[] { 0.2f, 0.7f, 5f }, new float?[] { 0.2f, 0.7f, null }
		};
		ePlayerStatType[] expected = { ePlayerStatType.churner, ePlayerStatType.churner, ePlayerStatType.noSpender, ePlayerStatType.lowNPSpenders, ePlayerStatType.highNPSpenders, ePlayerStatType.highNPSpenders };
		string log = string.Empty;
		for (int i = 0; i < stats.Length; ++i)
		{
			// Clearing the stored type each round makes every row be sorted from its stats rather
			// than answered from what is stored.
			PlayerPrefs.SetInt("PlayerStatType", 0);
			Service.Stats = new PlayerStats();
			Service.Stats.ChurnProbability = stats[i][0].Value;
			if (stats[i][1].HasValue)
				Service.Stats.SpendPercentile = stats[i][1].Value;
			if (stats[i][2].HasValue)
				Service.Stats.NumberOfPurchases = (int)stats[i][2].Value;
			log += Log(delegate
			{
				Handler.PlayerStats.GetPlayerStatType(delegate(ePlayerStatType t) { answer = t; });
				Frames(1);
			});
			Assert.Equal(expected[i], answer);
			// Row 1 is answered churner yet stores nothing, so the stored value stays 0; every
			// other row stores its type.
			Assert.Equal(i == 1 ? 0 : (int)expected[i], PlayerPrefs.GetInt("PlayerStatType"));
		}
		// Splitting on the marker gives two parts, so the type was reported once over all six
		// rows, as churner.
		Assert.Equal(2, log.Split("User Type").Length);
		Assert.Contains("User Type/Identified/churner", log);

		Service.Stats = new PlayerStats();
		Handler.PlayerStats.GetPlayerStatType(delegate(ePlayerStatType t) { answer = t; });
		// With highNPSpenders stored by the last row, the answer now comes before any frame runs.
		Assert.Equal(ePlayerStatType.highNPSpenders, answer);
	}

	[Fact]
	public void CloudSlotKeepsBytesPlayedTimeAndDescription()
	{
		Login();
		GooglePlayServicesCloud cloud = GooglePlayServicesCloud.Instance;
		bool saved = false;
		cloud.SaveGame(new byte[] { 1, 2, 3 }, TimeSpan.FromMinutes(10), "my save", delegate(bool ok) { saved = ok; });
		Assert.True(saved);
		Assert.Equal("my save", Service.SavedGameSlots["FilenameSaved"].Description);
		string opened = null;
		cloud.OpenSavedGame(delegate(bool ok, TimeSpan time, string description) { opened = ok + " " + time + " " + description; });
		// Opening gives back the played time, which TimeSpan prints as 00:10:00, and the
		// description of the FilenameSaved slot.
		Assert.Equal("True 00:10:00 my save", opened);
		byte[] data = null;
		cloud.LoadGameData(delegate(byte[] bytes) { data = bytes; });
		Assert.Equal(new byte[] { 1, 2, 3 }, data);
		Assert.Contains("closed by the player", Log(cloud.ShowSavedGames));
	}

	[Fact]
	public void SavedGamesSaveAndLoadTheStoreThroughTheCloud()
	{
		GooglePlayServicesSavedGames savedGames = Handler.SavedGames;
		List<string> answers = new List<string>();
		Login();
		// Money and language 2 are set before saving, then changed again, so the load can show the
		// saved values replacing them.
		Store.TestGiveMoney();
		Configuration.Instance.currentLanguage = 2;
		Frames(50);
		savedGames.Save(delegate(bool ok) { answers.Add("save " + ok); });
		Assert.Equal(DateTime.Now.Date, Configuration.Instance.DateTimeParse(PlayerPrefs.GetString("GPSLastSaveTime")).Date);
		// The slot description begins with the same first eight characters as the stored save
		// time.
		Assert.StartsWith(PlayerPrefs.GetString("GPSLastSaveTime").Substring(0, 8), Service.SavedGameSlots["FilenameSaved"].Description);

		Store.TestGiveMoney();
		Configuration.Instance.currentLanguage = 0;
		savedGames.LoadSavedGame(delegate(bool ok) { answers.Add("load " + ok); });
		Assert.Equal(2000000f, Cash);
		Assert.Equal(2, Configuration.Instance.currentLanguage);
		// Opening reports the played time, rounding to 1 second here, and fails once the
		// description no longer parses as in the "not a date" case.
		savedGames.OpenSavedGame(delegate(bool ok, TimeSpan time, string description) { answers.Add("open " + ok + " " + Math.Round(time.TotalSeconds)); });
		Service.SavedGameSlots["FilenameSaved"].Description = "not a date";
		savedGames.OpenSavedGame(delegate(bool ok, TimeSpan time, string description) { answers.Add("open " + ok); });
		Assert.Equal(new string[] { "save True", "load True", "open True 1", "open False" }, answers.ToArray());

		Frames(1);
		Handler.SingOut();
		// Signed out, the load answers false at once, and 760 frames later no second answer has
		// arrived.
		savedGames.LoadSavedGame(delegate(bool ok) { answers.Add("signed out " + ok); });
		Assert.Equal("signed out False", answers[4]);
		Frames(760);
		Assert.Equal(5, answers.Count);
	}
}
