/*
 * Signs in through Google Play Games, setting the platform up with saved games on first use. On
 * success it starts loading the cloud save through GPSavedGameUtil.Init; on failure it sets
 * GameModel.instance.SignedOut. A user who is already authenticated gets the callback with true
 * straight away.
 */
using System;
using UnityEngine;
using GooglePlayGames;

/// <summary>
/// Social util.
/// 
/// Central point for social login and cloud save setup.
/// </summary>
public class SocialUtil
{

    /// <summary>
    /// Ensures configuration and activation run only once per process.
    /// </summary>
    private static bool androidActive = false;

	public static void Login(Action<bool> callback = null)
	{
		if(Social.localUser.authenticated)
		{
			if (callback != null)
				callback(true);
			return;
		}
		LoginAndroid(callback);
	}

	/// <summary>
	/// Game Center login; on success it turns on the default achievement completion banner.
	/// </summary>
	static void LoginIOS(Action<bool> callback)
    {
        Social.localUser.Authenticate((bool success) =>
        {
            Debug.Log("GameCenter success: " + success);
            if (success)
            {
                UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
            }
            if (callback != null)
                callback(success);
        });
    }

    static void LoginAndroid(Action<bool> callback)
    {
        if(!androidActive)
        {
            var config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.DebugLogEnabled = true;
            PlayGamesPlatform.Activate();
            androidActive = true;
        }
        Debug.Log("GPGS authenticating...");
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                Debug.Log("GPGS authenticate success.");
                GPSavedGameUtil.Init();//cloud save
                
            }
            else
            {
                Debug.Log("GPGS authenticate failure.");
                GameModel.instance.SignedOut = true;
            }
            // Runs as soon as GPSavedGameUtil.Init returns, and Init only starts an asynchronous
            // open, so the cloud data may not be merged yet.
            if (callback != null)
            {
                callback(success);
            }
        });
    }
}
