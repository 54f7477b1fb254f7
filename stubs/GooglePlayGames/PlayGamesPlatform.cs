// Stand-in for the Play Games plug-in's platform and client configuration (plug-in not available).
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public bool SavedGamesEnabled;

		public class Builder
		{
			PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration();

			public Builder EnableSavedGames()
			{
				configuration.SavedGamesEnabled = true;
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
		public PlayGamesClientConfiguration configuration;
		public bool activated;
		InMemorySavedGameClient savedGameClient = new InMemorySavedGameClient();

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (instance == null) instance = new PlayGamesPlatform();
				return instance;
			}
		}

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			Instance.configuration = configuration;
		}

		public static void Activate()
		{
			Instance.activated = true;
		}

		public ISavedGameClient SavedGame
		{
			get { return savedGameClient; }
		}

		// Signs the engine stand-in's local user (Social.localUser) out.
		public void SignOut()
		{
			Social.SignOut();
		}

		// Stand-in hook (tests): a fresh platform with an empty cloud slot.
		public static void ResetStandIn()
		{
			instance = null;
		}
	}
}
