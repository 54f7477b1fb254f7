/*
 * Level list that outlives scene changes. It is loaded from a Resources prefab on first use and
 * kept across scene loads. Every static helper goes through Get, so the first access creates and
 * initializes it.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelDatabase : MonoBehaviour
{
	public List<BaseLevelController> levels;
	public int testLevelIndex = 0;
	
	//cached generated values, readonly properties
	private int rockUnlockIndex;
	private int lastLevelIndex = 0;
	private int treasureCount = 0;

	public WorldType testWorldType = WorldType.Darkworld;

	private static LevelDatabase _instance;
	private bool _inited = false;
	
	public static LevelDatabase Get
	{
		get
		{
			if(_instance == null)
			{
				GameObject levelDatabasePrefab = Resources.Load("LevelDatabase") as GameObject;
				GameObject levelDatabaseObj = Instantiate(levelDatabasePrefab) as GameObject;
				DontDestroyOnLoad(levelDatabaseObj);

				_instance = levelDatabaseObj.GetComponent<LevelDatabase>();
				_instance.Init();
			}

			return _instance;
		}
	}
	
	//helpers
	public static int LevelCount
	{
		get
		{
			return Get.levels.Count;
		}
	}
	
	public static int RockUnlockIndex
	{
		get
		{
			return Get.rockUnlockIndex;
		}
	}
	
	public static int LastLevelIndex
	{
		get
		{
			return Get.lastLevelIndex;
		}
	}
	
	public static int TreasureCount
	{
		get
		{
			return Get.treasureCount;
		}
	}

	public static bool IsTestLevel(int index)
	{
		if(index < 0 || index >= Get.levels.Count)
			return false;

		return Get.levels[index].isTestLevel;
	}

	public void Init(){
		//don't load levels more than once
		if(_inited) return;
		_inited = true;
		
		//cache some things
		rockUnlockIndex = int.MaxValue;
		
		int count = 1;
		
		// Test levels are removed in place, and i steps back so that the level shifted into slot i
		// is not skipped. Each kept level therefore gets an index equal to its list position.
		for(int i = 0; i < levels.Count; i++)
		{
			var level = levels[i];
			if(level.isTestLevel)
			{
				levels.RemoveAt(i);
				i--;
				continue;
			}

			//give a name, if it hasn't got one already
			if(!level.HasGivenName)
				level.LevelName = count.ToRoman();
			
			//cache stuff
			if(level.unlocksRocks && rockUnlockIndex == int.MaxValue)
				rockUnlockIndex = i;
			
			// If several levels are marked last, the final one wins; with none, lastLevelIndex
			// stays 0. rockUnlockIndex keeps the first rock-unlocking level and stays int.MaxValue
			// when there is none.
			if(level.isLastLevel)
				lastLevelIndex = i;
			
			if(level.HasTreasure && !level.isTestLevel)
				treasureCount++;

			//testing levels don't count, and don't have to be unlocked sequentially
			level.index = count-1;
			count++;
		}
	}
}
