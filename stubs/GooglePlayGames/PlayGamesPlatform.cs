// Stands in for the Google Play Games plugin: Activate makes its platform the active social one;
// it signs in and records like the local platform, and shows one leaderboard by its ID.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : Local
	{
		static PlayGamesPlatform instance;

		PlayGamesPlatform() : base("Google Play Games") { }

		public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public void ShowLeaderboardUI(string leaderboardId)
		{
			Debug.Log(platform + " leaderboard:");
			ShowBoard(leaderboardId);
		}
	}
}

// The code imports this namespace; the client configuration is its one type.
namespace GooglePlayGames.BasicApi
{
	public struct PlayGamesClientConfiguration { }
}
