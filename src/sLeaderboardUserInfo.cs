/*
 * One leaderboard entry: the player's points, rank, key, name and picture.
 */
using UnityEngine;

public struct sLeaderboardUserInfo
{
	public long points;
	public int rank;
	public int key;
	public string name;
	public Texture2D image;
}
