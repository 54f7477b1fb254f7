/*
 * Lazily created singleton that holds the player's saved progress and moves between scenes. On
 * construction it loads a UserProfile and keeps the starred-level object from it. Dark-world and
 * light-world progress are read from the profile data as counts of levels completed, clamped to
 * LevelDatabase.LevelCount. The progress setters change only the in-memory data, while
 * CompleteLevel, CollectTreasure, SignedOut and ForceSave write the file. Scene changes go through
 * LoadScene, which stores a SceneModel in a public field before loading the named scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON;

public class GameModel
{
	public const string PROFILE_FILENAME = "lock_icon.png";
	public const string PROFILE_OLD_FILENAME = "useless_junk.txt";

	private static GameModel _instance;

	private UserProfile userProfile;
	private JsonObject starredLevels;
	public bool startedFromTitle = false;

	public SceneModel sceneModel;
	private WorldType _currentWorldType;

	public static GameModel instance
	{
		get
		{
			if( _instance == null ) 
			{
				_instance = new GameModel();
			}

			return _instance;
		}
	}
	
	public GameModel() 
	{
		userProfile = new UserProfile(GameModel.PROFILE_FILENAME);
		// UserProfile.Load reads PROFILE_OLD_FILENAME only when the main file does not exist; if
		// neither exists, data starts as an empty object.
		userProfile.Load(PROFILE_OLD_FILENAME);
		if(!userProfile.data.Contains("starred_levels"))
		{
			starredLevels = new JsonObject(new Dictionary<string, object>());
			userProfile.data.SetObject("starred_levels", starredLevels);
		}
		else
		{
			starredLevels = userProfile.data.GetObject("starred_levels");
		}
	}
	
	public UserProfile UserProfile
	{
		get
		{
			return userProfile;
		}
	}

	/// <summary>
	/// Setting this raises OnWorldChange; CurrentWorldTypeNoEvent changes the world without
	/// notifying listeners.
	/// </summary>
	public WorldType CurrentWorldType{
		get{
			return _currentWorldType;
		}
		set{
			_currentWorldType = value;

			if(OnWorldChange != null)
				OnWorldChange();
		}
	}

	public WorldType CurrentWorldTypeNoEvent{
		set{
			_currentWorldType = value;
		}
	}

	public event System.Action OnWorldChange;

	public void ForceSave()
	{
		userProfile.Save();
	}

	/// <summary>
	/// UnlockedLevel counts dark-world levels completed in order, so the next index is also
	/// playable: with UnlockedLevel 3, indices 0 to 3 are unlocked and 0 to 2 are completed.
	/// </summary>
	public bool HasUnlockedLevel(int index)
	{
		return index <= UnlockedLevel;
	}

	public bool HasUnlockedLightLevel(int index)
	{
		return index <= UnlockedLightLevel && HasUnlockedLightLevels;
	}

	public bool HasStarredLevel(int index)
	{
		return starredLevels.GetBool(index.ToString(), false);
	}
	
	public bool HasUnlockedLightLevels
	{
		get
		{
			return HasCompletedDarkWorld;
		}
	}
	
	public bool HasCompletedDarkWorld
	{
		get
		{
			return UnlockedLevel > LevelDatabase.LastLevelIndex;
		}
	}
	
	public bool HasCompletedLightWorld
	{
		get
		{
			return UnlockedLightLevel > LevelDatabase.LastLevelIndex;
		}
	}
	
	public int UnlockedLevel
	{
		get
		{
			// Clamped on read as well as on write, so a stored value above LevelCount still
			// reports LevelCount.
			return Mathf.Min(LevelDatabase.LevelCount, userProfile.data.GetInt("unlocked_level", 0));
		}
		set
		{
			userProfile.data.SetInt("unlocked_level", Mathf.Min(value, LevelDatabase.LevelCount));
			
			Achievements.BEAT_ALL_DARKWORLD_LEVELS.Progress(UnlockedLevel, LevelDatabase.LevelCount);
		}
	}
	
	public int UnlockedLightLevel
	{
		get
		{
			return Mathf.Min(LevelDatabase.LevelCount, userProfile.data.GetInt("unlocked_light_level", 0));
		}
		set
		{
			userProfile.data.SetInt("unlocked_light_level", Mathf.Min(value, LevelDatabase.LevelCount));
			
			Achievements.BEAT_ALL_LIGHTWORLD_LEVELS.Progress(UnlockedLightLevel, LevelDatabase.LevelCount);
		}
	}
	
	public bool SignedOut
	{
		get
		{
			return userProfile.data.GetBool("signed_out", false);
		}
		set
		{
			userProfile.data.SetBool("signed_out", value);
			userProfile.Save();
		}
	}

	public bool HasCompletedLevel(int levelIndex)
	{
		return levelIndex < UnlockedLevel;
	}
	
	public bool HasCompletedLightLevel(int levelIndex)
	{
		return levelIndex < UnlockedLightLevel;
	}
	
	public bool HasUnlockedRocks
	{
		get
		{
			// RockUnlockIndex stays int.MaxValue when no level unlocks rocks, so in that case this
			// never becomes true.
			return UnlockedLevel > LevelDatabase.RockUnlockIndex;
		}
	}

	public int TreasuresCollected
	{
		get
		{
			// Counts every key in the starred object, capped at TreasureCount: 17 keys with 15
			// treasures reports 15.
			return Mathf.Clamp(starredLevels.dictionary.Count, 0, LevelDatabase.TreasureCount);
		}
	}
	
	public void CollectTreasure(int levelIndex)
	{
		starredLevels.SetBool(levelIndex.ToString(), true);
		userProfile.Save();
		
		//achievements
		Achievements.COLLECT_5_TREASURES.Progress(TreasuresCollected, 5);
		Achievements.COLLECT_10_TREASURES.Progress(TreasuresCollected, 10);
		Achievements.COLLECT_ALL_TREASURES.Progress(TreasuresCollected, 15);

		RAC7Analytics.CollectTreasure();
	}
	
	public void CompleteLevel(int levelIndex)
	{
		int oldLevel = 0;
		
		if(CurrentWorldType == WorldType.Darkworld)
		{
			oldLevel = UnlockedLevel;
			// Max keeps replays from lowering progress. With UnlockedLevel 4, completing level 4
			// sets it to 5 and reports unlocking 4; completing level 2 leaves it at 4 and reports
			// nothing.
			UnlockedLevel = Mathf.Max(levelIndex+1, UnlockedLevel);
			
			if(UnlockedLevel == oldLevel+1)
				RAC7Analytics.UnlockLevel(oldLevel, false);
		}
		else if(CurrentWorldType == WorldType.Lightworld)
		{
			oldLevel = UnlockedLightLevel;
			UnlockedLightLevel = Mathf.Max(levelIndex+1, UnlockedLightLevel);
			
			if(UnlockedLightLevel == oldLevel+1)
				RAC7Analytics.UnlockLevel(oldLevel, true);
		}
		
		userProfile.Save();
	}
	
	public void GotoGame(int levelIndex, bool skipIntro = false)
	{
		GameSceneModel m = new GameSceneModel();
		m.levelIndex = levelIndex;
		m.worldType = _currentWorldType;
		m.skipIntro = skipIntro;
		
		LoadScene("Game", m);
	}
	
	public void GotoGame(GameSceneModel sceneModel)
	{
		LoadScene("Game", sceneModel);
	}
	
	public void GotoTitle()
	{
		LoadScene("Title");
	}
	
	public void GotoLevelSelect(LevelSelectMode mode, int fromLevel, int toLevel)
	{
		LevelSelectSceneModel m = new LevelSelectSceneModel();
		m.mode = mode;
		m.fromLevel = fromLevel;
		m.toLevel = toLevel;
		
		LoadScene("LevelSelect", m);
	}
	
	public void GotoCredits(bool wonGame)
	{
		CreditsSceneModel m = new CreditsSceneModel();
		m.wonGame = wonGame;
		
		LoadScene("Credits", m);
	}
	
	public void LoadScene(string sceneName, SceneModel sceneModel = null)
	{
		// The model is set before the load so it can be read through GameModel.instance.sceneModel
		// afterwards; a load without a model clears it to null.
		this.sceneModel = sceneModel;
		Application.LoadLevel(sceneName);
	}
}

/// <summary>
/// Empty base type for the per-scene parameter objects passed to LoadScene.
/// </summary>
public class SceneModel
{
}
