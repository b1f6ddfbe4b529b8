// Stand-in for the games service: the local player, named by the service's PlayerId and PlayerName.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesLocalUser : ILocalUser
	{
		PlayGamesPlatform _platform;

		public PlayGamesLocalUser(PlayGamesPlatform platform)
		{
			_platform = platform;
		}

		public bool authenticated
		{
			get
			{
				return _platform.SignedIn;
			}
		}

		public string userName
		{
			get
			{
				return _platform.SignedIn ? _platform.PlayerName : string.Empty;
			}
		}

		public string id
		{
			get
			{
				return _platform.SignedIn ? _platform.PlayerId : string.Empty;
			}
		}

		public Texture2D image
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Signed in, answers Success with the service's Stats (an empty one if none is set);
		/// signed out, SignInRequired with null.
		/// </summary>
		public void GetStats(Action<CommonStatusCodes, PlayerStats> callback)
		{
			if (!_platform.SignedIn)
			{
				callback(CommonStatusCodes.SignInRequired, null);
				return;
			}

			PlayerStats stats = _platform.Stats;
			if (stats == null)
			{
				stats = new PlayerStats();
			}

			callback(CommonStatusCodes.Success, stats);
		}
	}
}
