// Stand-in for the games service: the whole service, kept in memory and answering every call at once.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Events;
using GooglePlayGames.BasicApi.Quests;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform s_instance = null;

		public static bool DebugLogEnabled = false;

		// What the service's console would hold; a test or the host sets these.
		public string PlayerId = "player";
		public string PlayerName = "Player One";
		public PlayerStats Stats = new PlayerStats();
		public List<OtherPlayer> OtherPlayers = new List<OtherPlayer>();
		public List<Quest> AllQuests = new List<Quest>();

		// The player's pick in the quests screen; closed by default.
		public QuestUiResult QuestScreenResult = QuestUiResult.UserCanceled;
		public IQuest QuestScreenQuest = null;
		public IQuestMilestone QuestScreenMilestone = null;

		// What the code has sent; known achievements can also be added here.
		public List<PlayGamesAchievement> Achievements = new List<PlayGamesAchievement>();
		public Dictionary<string, long> PlayerScores = new Dictionary<string, long>();
		public Dictionary<string, ulong> EventCounts = new Dictionary<string, ulong>();
		public Dictionary<string, SavedGameMetadata> SavedGameSlots = new Dictionary<string, SavedGameMetadata>();

		public PlayGamesClientConfiguration Configuration;

		bool _signedIn = false;
		PlayGamesLocalUser _localUser;
		SavedGameClient _savedGame;
		EventsClient _events;
		QuestsClient _quests;

		public PlayGamesPlatform()
		{
			_localUser = new PlayGamesLocalUser(this);
			_savedGame = new SavedGameClient(this);
			_events = new EventsClient(this);
			_quests = new QuestsClient(this);
		}

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (s_instance == null)
				{
					s_instance = new PlayGamesPlatform();
				}

				return s_instance;
			}
		}

		public static void InitializeInstance(PlayGamesClientConfiguration config)
		{
			Instance.Configuration = config;
		}

		public static void Activate()
		{
			Social.Active = Instance;
		}

		/// <summary>
		/// Replaces the service with a fresh one (nobody signed in, nothing stored); if the old one
		/// was the active social platform, the new one takes its place.
		/// </summary>
		public static void Reset()
		{
			PlayGamesPlatform old = s_instance;
			s_instance = new PlayGamesPlatform();
			if (old != null && Social.Active == old)
			{
				Social.Active = s_instance;
			}
		}

		internal static void Log(string message)
		{
			if (DebugLogEnabled)
			{
				Debug.Log("[Play Games] " + message);
			}
		}

		internal bool SignedIn
		{
			get
			{
				return _signedIn;
			}
		}

		public ILocalUser localUser
		{
			get
			{
				return _localUser;
			}
		}

		public ISavedGameClient SavedGame
		{
			get
			{
				return _savedGame;
			}
		}

		public IEventsClient Events
		{
			get
			{
				return _events;
			}
		}

		public IQuestsClient Quests
		{
			get
			{
				return _quests;
			}
		}

		/// <summary>
		/// Sign-in always succeeds here, without any sign-in screen. The real service can fail or
		/// be cancelled by the player, and then the callback gets false.
		/// </summary>
		public void Authenticate(Action<bool> callback)
		{
			_signedIn = true;
			Log("signed in as " + PlayerName);
			if (callback != null)
			{
				callback(true);
			}
		}

		public void SignOut()
		{
			_signedIn = false;
			Log("signed out");
		}

		public string GetUserDisplayName()
		{
			if (!_signedIn)
			{
				return string.Empty;
			}

			return PlayerName;
		}

		public ulong GetEventCount(string eventId)
		{
			ulong count;
			if (eventId != null && EventCounts.TryGetValue(eventId, out count))
			{
				return count;
			}

			return 0;
		}

		public PlayGamesAchievement GetAchievement(string achievementId)
		{
			foreach (PlayGamesAchievement achievement in Achievements)
			{
				if (achievement.id == achievementId)
				{
					return achievement;
				}
			}

			return null;
		}

		PlayGamesAchievement GetOrAddAchievement(string achievementId)
		{
			PlayGamesAchievement achievement = GetAchievement(achievementId);
			if (achievement == null)
			{
				achievement = new PlayGamesAchievement(achievementId);
				Achievements.Add(achievement);
			}

			return achievement;
		}

		#region Achievements

		/// <summary>
		/// This only logs. The real call opens the service's achievements screen over the game.
		/// </summary>
		public void ShowAchievementsUI()
		{
			Log("achievements screen shown, then closed by the player");
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool ok = _signedIn && achievementID != null;
			if (ok)
			{
				PlayGamesAchievement achievement = GetOrAddAchievement(achievementID);
				if (progress > 100)
				{
					progress = 100;
				}

				if (progress > achievement.Progress)
				{
					achievement.Progress = progress;
				}

				if (achievement.Progress >= 100)
				{
					achievement.Unlocked = true;
				}

				Log("achievement " + achievementID + " at " + achievement.Progress + "%");
			}

			if (callback != null)
			{
				callback(ok);
			}
		}

		/// <summary>
		/// Adds steps; with TotalSteps set, reaching it unlocks the achievement.
		/// </summary>
		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
		{
			bool ok = _signedIn && achievementID != null && steps >= 0;
			if (ok)
			{
				PlayGamesAchievement achievement = GetOrAddAchievement(achievementID);
				achievement.CurrentSteps += steps;
				if (achievement.TotalSteps > 0)
				{
					if (achievement.CurrentSteps >= achievement.TotalSteps)
					{
						achievement.CurrentSteps = achievement.TotalSteps;
						achievement.Unlocked = true;
					}

					achievement.Progress = 100.0 * achievement.CurrentSteps / achievement.TotalSteps;
				}

				Log("achievement " + achievementID + " at " + achievement.CurrentSteps + " steps");
			}

			if (callback != null)
			{
				callback(ok);
			}
		}

		public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
		{
			// When signed in, this lists only the entries held in Achievements. The real call
			// lists every achievement set up for the game in the service's console.
			IAchievementDescription[] descriptions = new IAchievementDescription[_signedIn ? Achievements.Count : 0];
			for (int i = 0; i < descriptions.Length; i++)
			{
				descriptions[i] = Achievements[i];
			}

			if (callback != null)
			{
				callback(descriptions);
			}
		}

		#endregion

		#region Leaderboards

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = _signedIn && board != null;
			if (ok)
			{
				long best;
				// This always keeps the higher score. Real leaderboards can be set up so that a
				// lower score is the better one.
				if (!PlayerScores.TryGetValue(board, out best) || score > best)
				{
					PlayerScores[board] = score;
				}

				Log("score " + score + " sent to " + board);
			}

			if (callback != null)
			{
				callback(ok);
			}
		}

		/// <summary>
		/// Ranks the board (the player's best among the other players' scores, best first, ranks
		/// 1, 2, 3... in that order) and answers at most rowCount rows: from the top, or around the
		/// player when PlayerCentered and the player is on the board.
		/// </summary>
		public void LoadScores(string board, LeaderboardStart start, int rowCount, LeaderboardCollection collection, LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
		{
			LeaderboardScoreData data = new LeaderboardScoreData();
			data.Id = board;

			if (!_signedIn || board == null)
			{
				data.Status = ResponseStatus.NotAuthorized;
				data.Scores = new IScore[0];
				if (callback != null)
				{
					callback(data);
				}
				return;
			}

			List<string> ids = new List<string>();
			List<long> values = new List<long>();
			long value;
			if (PlayerScores.TryGetValue(board, out value))
			{
				ids.Add(PlayerId);
				values.Add(value);
			}

			foreach (OtherPlayer other in OtherPlayers)
			{
				if (other.Scores.TryGetValue(board, out value))
				{
					// Insert after every score at least as good, so equal scores keep their order.
					int at = values.Count;
					while (at > 0 && values[at - 1] < value)
					{
						at--;
					}
					ids.Insert(at, other.Id);
					values.Insert(at, value);
				}
			}

			int count = rowCount < values.Count ? rowCount : values.Count;
			if (count < 0)
			{
				count = 0;
			}

			int first = 0;
			if (start == LeaderboardStart.PlayerCentered)
			{
				int playerIndex = ids.IndexOf(PlayerId);
				if (playerIndex >= 0)
				{
					first = playerIndex - count / 2;
					if (first > values.Count - count)
					{
						first = values.Count - count;
					}
					if (first < 0)
					{
						first = 0;
					}
				}
			}

			data.Status = ResponseStatus.Success;
			data.Scores = new IScore[count];
			for (int i = 0; i < count; i++)
			{
				data.Scores[i] = new PlayGamesScore(board, ids[first + i], values[first + i], first + i + 1);
			}

			if (callback != null)
			{
				callback(data);
			}
		}

		/// <summary>
		/// Answers the known profiles (the player's and the other players') in the order asked;
		/// unknown and null ids are skipped.
		/// </summary>
		public void LoadUsers(string[] userIds, Action<IUserProfile[]> callback)
		{
			List<IUserProfile> found = new List<IUserProfile>();
			if (_signedIn && userIds != null)
			{
				foreach (string userId in userIds)
				{
					IUserProfile profile = FindProfile(userId);
					if (profile != null)
					{
						found.Add(profile);
					}
				}
			}

			if (callback != null)
			{
				callback(found.ToArray());
			}
		}

		IUserProfile FindProfile(string userId)
		{
			if (userId == null)
			{
				return null;
			}

			if (userId == PlayerId)
			{
				return _localUser;
			}

			foreach (OtherPlayer other in OtherPlayers)
			{
				if (other.Id == userId)
				{
					return other;
				}
			}

			return null;
		}

		#endregion
	}
}
