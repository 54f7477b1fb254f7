// Stand-in for the UnityEngine scripting API (engine not available): Social with its local user and default platform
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
		static Local s_Active;
		static bool s_SignInSucceeds;

		/// <summary>Achievement id to the last percentage reported (0..100).</summary>
		internal static readonly Dictionary<string, double> ReportedProgress = new Dictionary<string, double>();
		internal static int AchievementsUIShown;

		/// <summary>Stand-in setter (tests): whether the next sign-in attempts succeed. False by default.</summary>
		public static void SetSignInSucceeds(bool succeeds) { s_SignInSucceeds = succeeds; }
		internal static bool SignInSucceeds { get { return s_SignInSucceeds; } }

		/// <summary>Stand-in: signs the default platform's local user out.</summary>
		internal static void SignOut() { Local.user.authenticated = false; }

		/// <summary>Back to not signed in, nothing reported, the default platform (PlayerLoop.Reset).</summary>
		internal static void ResetStandIn()
		{
			s_Active = null;
			s_SignInSucceeds = false;
			Local.user.authenticated = false;
			ReportedProgress.Clear();
			AchievementsUIShown = 0;
		}

		static Local Active
		{
			get { if (s_Active == null) s_Active = new Local(); return s_Active; }
		}

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Active.ReportProgress(achievementID, progress, callback);
		}

		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	/// <summary>The default platform: records what is reported; sign-in follows Social.SignInSucceeds.</summary>
	internal class Local
	{
		internal class User : ILocalUser
		{
			public bool authenticated { get; set; }

			public void Authenticate(Action<bool> callback)
			{
				authenticated = Social.SignInSucceeds;
				if (callback != null) callback(authenticated);
			}
		}

		internal static readonly User user = new User();

		internal ILocalUser localUser { get { return user; } }

		internal void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Social.ReportedProgress[achievementID] = progress;
			if (callback != null) callback(user.authenticated);
		}

		internal void ShowAchievementsUI() { Social.AchievementsUIShown++; }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform
	{
		public static void ShowDefaultAchievementCompletionBanner(bool value) { }
	}
}
