// Stand-in for the Play Games plug-in's platform and client configuration (plug-in not available).
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration();

			public Builder EnableSavedGames()
			{
				return this;
			}

			public PlayGamesClientConfiguration Build()
			{
				return configuration;
			}
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		static PlayGamesPlatform instance;
		public static bool DebugLogEnabled;
		InMemorySavedGameClient savedGameClient = new InMemorySavedGameClient();

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (instance == null) instance = new PlayGamesPlatform();
				return instance;
			}
		}

		public static void InitializeInstance(PlayGamesClientConfiguration configuration) { }

		public static void Activate() { }

		public ISavedGameClient SavedGame
		{
			get { return savedGameClient; }
		}

		// Signs the engine stand-in's local user (Social.localUser) out.
		public void SignOut()
		{
			Social.SignOut();
		}

		// Stand-in hook (PlayerLoop.Reset): a fresh platform with an empty cloud slot.
		internal static void ResetStandIn()
		{
			instance = null;
		}
	}
}
