/*
 * Keeps one Google Play Games saved game in step with the local user profile. Init opens the save
 * from the network, resolving conflicts in favour of the longest playtime. CompleteCallback caches
 * the opened metadata and reads the bytes. OnReadBinaryData then either force-saves for an empty
 * save or merges the cloud data into the live profile and force-saves the result. Save commits
 * through _Save, reusing the cached metadata while it is still open or reopening the save first.
 * All state is static and shared process-wide.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;
using System;
using System.Collections.Generic;
using MiniJSON;
using GooglePlayGames.BasicApi;

public class GPSavedGameUtil : MonoBehaviour {
    private const string SAVE_NAME = "darkecho_save.png";
    /// <summary>
    /// Holds realtimeSinceStartup at the last commit; because it starts at 0, the first commit
    /// counts all time since launch.
    /// </summary>
    private static float lastSaveTime;
    /// <summary>
    /// Only CompleteCallback sets this; Save reuses it while IsOpen is true and skips reopening.
    /// </summary>
    private static ISavedGameMetadata currentSaveMetadata = null;
    /// <summary>
    /// Encoded once by SetSaveTexture; when set, it becomes the cover image in _Save.
    /// </summary>
    private static byte[] saveTexturePNGBytes;

    public static void Init()
    {
        try
        {
            Debug.Log("Checking GPGS cloud save data...");
            // Failures reported asynchronously arrive at CompleteCallback; the catch below only
            // sees exceptions thrown by this call itself.
            PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(SAVE_NAME,
                DataSource.ReadNetworkOnly, ConflictResolutionStrategy.UseLongestPlaytime, CompleteCallback);
        }
        catch(Exception e)
        {
            Debug.LogError("Error opening GPGS save: " + e.ToString());
        }
    }

    public static void SetSaveTexture(Texture2D tex)
    {
        if(saveTexturePNGBytes != null)
        {
            return;
        }
        saveTexturePNGBytes = tex.EncodeToPNG();//NOTE: cached because screenshots at this point in the game are just of a blank square.
    }

    public static void Save(byte[] bytes)
    {
        // Without an authenticated user, the bytes are logged as unsaved and dropped, and the
        // caller gets no failure signal.
        if (!Social.localUser.authenticated)
        {
            Debug.LogError("GPGS cannot save to cloud. user not authenticated.");
            return;
        }
        if (currentSaveMetadata != null && currentSaveMetadata.IsOpen)
        {
            _Save(currentSaveMetadata, bytes);
        }
        else
        {
            try
            {
                // The metadata opened here goes straight to _Save and is not stored, so later
                // saves without cached metadata open the save again.
                PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(SAVE_NAME,
                DataSource.ReadNetworkOnly, ConflictResolutionStrategy.UseLongestPlaytime, (SavedGameRequestStatus status, ISavedGameMetadata metadata) =>
                    {
                        if (status == SavedGameRequestStatus.Success)
                        {

                            _Save(metadata, bytes);
                        }
                        else
                        {
                            Debug.LogError("Error opening GPGS save: " + status);
                        }
                    });
            }
            catch (Exception e)
            {
                Debug.LogError("Error opening GPGS save: " + e.ToString());
            }
        }
    }

    private static void _Save(ISavedGameMetadata saveMeta, byte[] bytes)
    {
        // Adds wall-clock time since the last commit to the total already in the save: a stored
        // 3600 s, a last commit at 100 s and now 160 s gives 3660 s. realtimeSinceStartup keeps
        // counting while Time.timeScale is 0.
        double secondsElapsed = Time.realtimeSinceStartup - lastSaveTime;
        lastSaveTime = Time.realtimeSinceStartup;//update total elapsed playtime
        Debug.Log("adding " + secondsElapsed + " seconds of playtime. total playtime=" + (secondsElapsed + saveMeta.TotalTimePlayed.TotalSeconds));
        TimeSpan ts = TimeSpan.FromSeconds(secondsElapsed + saveMeta.TotalTimePlayed.TotalSeconds);
        byte[] png = bytes;
        if(saveTexturePNGBytes != null)
        {
            png = saveTexturePNGBytes;
        }
        SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
        builder.WithUpdatedDescription("Dark Echo Progress");
        builder.WithUpdatedPlayedTime(ts);
        builder.WithUpdatedPngCoverImage(png);
        // bytes is the save payload; OnSaveCallback only logs the outcome.
        PlayGamesPlatform.Instance.SavedGame.CommitUpdate(saveMeta, builder.Build(), bytes, OnSaveCallback);
    }

    private static void OnSaveCallback(SavedGameRequestStatus status, ISavedGameMetadata metadata)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            Debug.Log("GPGS cloud save success.");
        }
        else
        {
            Debug.LogError("GPGS could not save: " + status.ToString());
        }
    }

    private static void CompleteCallback(SavedGameRequestStatus status, ISavedGameMetadata metadata)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            Debug.Log("GPGS open success.  total playtime=" + metadata.TotalTimePlayed);
            // Cached so that Save can commit straight to this open save.
            currentSaveMetadata = metadata;
            //open success, let's read saved data
            PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(metadata, OnReadBinaryData);
        }
        else
        {
            Debug.LogError("GPGS could not load saved game: " + status.ToString());
        }
    }

    private static void OnReadBinaryData(SavedGameRequestStatus status, byte[] data)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            Debug.Log("GPGS read success. ");
            //read success!
            if (data == null || data.Length == 0)
            {
                Debug.Log("Empty or corrupt save detected - starting fresh.");
                GameModel.instance.ForceSave();
            }
            else
            {
                Debug.Log("size=" + data.Length);
                // The cloud bytes are unwrapped into a JSON string and parsed into a dictionary
                // before being merged into the live profile dictionary.
                string dataAsString = UserProfileWrapper.Unwrap(data);
                var dict = Json.Deserialize(dataAsString) as Dictionary<string, object>;
                var masterDict = GameModel.instance.UserProfile.data.dictionary;
                bool didMerge = UserProfile.MergeData(masterDict, dict);//order here is important - cloud data is the base, while more progress in the local save is merged ON TOP.
                // When MergeData returns false, nothing is written.
                if (didMerge)
                {
                    Debug.Log("Successfully merged progress from GPGS cloud save.");
                    GameModel.instance.ForceSave();//save this new master user profile to both player prefs and GPGS.
                }
            }
        }
        else
        {
            Debug.LogError("GPGS could not read: " + status.ToString());
        }
    }
}
