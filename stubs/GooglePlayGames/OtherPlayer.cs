// Stand-in for the games service: another player, with a profile and a score per leaderboard, set by a test or the host.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class OtherPlayer : IUserProfile
	{
		public string Id;
		public string Name;
		public Texture2D Image = null;

		// Leaderboard id to this player's best score there.
		public Dictionary<string, long> Scores = new Dictionary<string, long>();

		public OtherPlayer(string playerId, string playerName)
		{
			Id = playerId;
			Name = playerName;
		}

		public string userName
		{
			get
			{
				return Name;
			}
		}

		public string id
		{
			get
			{
				return Id;
			}
		}

		public Texture2D image
		{
			get
			{
				return Image;
			}
		}
	}
}
