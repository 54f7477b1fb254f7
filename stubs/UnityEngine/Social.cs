// Stand-in for the UnityEngine scripting API (engine not available): Social with its platform interfaces
// (UnityEngine.SocialPlatforms) and GameCenterPlatform. The default platform stands for a sign-in service that is not
// there: the local user is not signed in and Authenticate answers false, unless a test's own call to
// Social.SetSignInSucceeds(true) lets it succeed. Reported achievement progress is recorded.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		static ISocialPlatform s_Active;
		static bool s_SignInSucceeds;

		/// <summary>Achievement id to the last percentage reported (0..100), by any platform.</summary>
		public static readonly Dictionary<string, double> ReportedProgress = new Dictionary<string, double>();
		public static int AchievementsUIShown;
		public static int LeaderboardUIShown;

		/// <summary>Stand-in setter (tests): whether the next sign-in attempts succeed. False by default.</summary>
		public static void SetSignInSucceeds(bool succeeds) { s_SignInSucceeds = succeeds; }
		public static bool SignInSucceeds { get { return s_SignInSucceeds; } }

		/// <summary>Stand-in: signs the default platform's local user out.</summary>
		public static void SignOut() { Local.user.authenticated = false; }

		/// <summary>Back to not signed in, nothing reported, the default platform (PlayerLoop.Reset).</summary>
		internal static void ResetStandIn()
		{
			s_Active = null;
			s_SignInSucceeds = false;
			Local.user.authenticated = false;
			ReportedProgress.Clear();
			AchievementsUIShown = 0;
			LeaderboardUIShown = 0;
		}

		public static ISocialPlatform Active
		{
			get { if (s_Active == null) s_Active = new Local(); return s_Active; }
			set { s_Active = value; }
		}

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Active.ReportProgress(achievementID, progress, callback);
		}

		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		string userName { get; }
		string id { get; }
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void Authenticate(ILocalUser user, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	/// <summary>The default platform: records what is reported; sign-in follows Social.SignInSucceeds.</summary>
	public class Local : ISocialPlatform
	{
		internal class User : ILocalUser
		{
			public bool authenticated { get; set; }
			public string userName { get { return authenticated ? "Player" : ""; } }
			public string id { get { return authenticated ? "1000" : "0"; } }

			public void Authenticate(Action<bool> callback)
			{
				authenticated = Social.SignInSucceeds;
				if (callback != null) callback(authenticated);
			}
		}

		internal static readonly User user = new User();

		public ILocalUser localUser { get { return user; } }

		public void Authenticate(ILocalUser user, Action<bool> callback) { user.Authenticate(callback); }

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Social.ReportedProgress[achievementID] = progress;
			if (callback != null) callback(user.authenticated);
		}

		public void ShowAchievementsUI() { Social.AchievementsUIShown++; }
		public void ShowLeaderboardUI() { Social.LeaderboardUIShown++; }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform : Local
	{
		public static bool DefaultAchievementCompletionBanner;

		public static void ShowDefaultAchievementCompletionBanner(bool value) { DefaultAchievementCompletionBanner = value; }
	}
}
