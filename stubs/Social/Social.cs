// Stands in for Unity's social API (UnityEngine.Social and UnityEngine.SocialPlatforms): the active
// platform (the local one until another is activated) signs the local player in, records the best
// score of each leaderboard and the progress of each achievement, and its screens print them.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		static ISocialPlatform active;

		public static ISocialPlatform Active
		{
			get { return active ?? (active = new Local()); }
			set { active = value; }
		}

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	/// <summary>
	/// Unity's ILocalUser also extends IUserProfile and has friends and underage; this stub keeps
	/// only sign-in, its state and a name.
	/// </summary>
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
		string userName { get; }
	}

	/// <summary>
	/// Unity's ISocialPlatform also loads users, scores, achievements and their descriptions and
	/// creates leaderboards and achievements; this stub keeps only reporting and the two screens.
	/// </summary>
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	public class LocalUser : ILocalUser
	{
		readonly string platform;
		public LocalUser(string platform) { this.platform = platform; }

		public bool authenticated { get; private set; }
		public string userName { get { return "Local Player"; } }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			Debug.Log(platform + ": signed in as " + userName);
			if (callback != null) callback(true);
		}
	}

	public class Local : ISocialPlatform
	{
		protected readonly string platform;
		readonly LocalUser user;
		readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

		public Local() : this("Local") { }
		protected Local(string platform) { this.platform = platform; user = new LocalUser(platform); }

		public ILocalUser localUser { get { return user; } }
		public IDictionary<string, long> Scores { get { return scores; } }
		public IDictionary<string, double> Achievements { get { return achievements; } }

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = user.authenticated;
			if (ok)
			{
				long best;
				if (!scores.TryGetValue(board, out best) || score > best) scores[board] = score;
				Debug.Log(platform + ": score " + score + " reported to leaderboard " + board);
			}
			else Debug.Log(platform + ": score not reported, nobody is signed in");
			if (callback != null) callback(ok);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool ok = user.authenticated;
			if (ok)
			{
				double had;
				if (!achievements.TryGetValue(achievementID, out had) || progress > had) achievements[achievementID] = progress;
				Debug.Log(platform + ": achievement " + achievementID + " at " + achievements[achievementID] + "%");
			}
			else Debug.Log(platform + ": achievement not reported, nobody is signed in");
			if (callback != null) callback(ok);
		}

		public void ShowAchievementsUI()
		{
			Debug.Log(platform + " achievements:" + (achievements.Count == 0 ? " none yet" : ""));
			foreach (KeyValuePair<string, double> a in achievements)
				Debug.Log("  " + a.Key + ": " + (a.Value >= 100 ? "unlocked" : a.Value + "%"));
		}

		public void ShowLeaderboardUI()
		{
			Debug.Log(platform + " leaderboards:" + (scores.Count == 0 ? " no scores yet" : ""));
			foreach (string board in scores.Keys) ShowBoard(board);
		}

		protected void ShowBoard(string board)
		{
			long best;
			if (scores.TryGetValue(board, out best)) Debug.Log("  " + board + ": " + user.userName + " " + best);
			else Debug.Log("  " + board + ": no scores yet");
		}
	}
}
