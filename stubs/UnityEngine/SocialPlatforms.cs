// Stands in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms): the default
// platform is local, no one is ever signed in, reports fail and lists come back empty.
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active { get; set; } = new Local();
		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void LoadAchievements(Action<IAchievement[]> callback) { Active.LoadAchievements(callback); }
		public static IAchievement CreateAchievement() { return Active.CreateAchievement(); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		IAchievement CreateAchievement();
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		bool authenticated { get; }
	}

	public interface IScore
	{
		string userID { get; }
		int rank { get; }
		string formattedValue { get; }
	}

	public interface IAchievement
	{
		string id { get; }
		double percentCompleted { get; }
		bool completed { get; }
		bool hidden { get; }
	}

	public interface ILeaderboard
	{
	}

	public class Local : ISocialPlatform
	{
		public ILocalUser localUser { get; } = new LocalUser();

		public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback?.Invoke(false); }
		public void LoadAchievements(Action<IAchievement[]> callback) { callback?.Invoke(new IAchievement[0]); }
		public IAchievement CreateAchievement() { return new Achievement(); }
		public void ShowAchievementsUI() { }
		public void ShowLeaderboardUI() { }
	}
}

namespace UnityEngine.SocialPlatforms.Impl
{
	public class LocalUser : ILocalUser
	{
		public string userName { get { return string.Empty; } }
		public string id { get { return string.Empty; } }
		public bool authenticated { get { return false; } }
	}

	/// <summary>
	/// All fields are fixed here (empty id, 0 percent, not completed, not hidden), unlike Unity's
	/// Achievement, whose id and percentCompleted can be set.
	/// </summary>
	public class Achievement : IAchievement
	{
		public string id { get { return string.Empty; } }
		public double percentCompleted { get { return 0.0; } }
		public bool completed { get { return false; } }
		public bool hidden { get { return false; } }
	}

	public class Leaderboard : ILeaderboard
	{
	}
}
