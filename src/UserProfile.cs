using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using MiniJSON;

public class UserProfile
{
	
	public const int VERSION = 1;
	const string DEFAULT_FILENAME = "useless.junk";
	
	static UserProfile _instance;

	public string savePath;
	public JsonObject data;

	public UserProfile(string filename)
	{
		savePath = GetFilename(filename);

	}
	
	/*
	 * If you're wondering why this singleton jazz is here
	 * the reason is two-fold. First, GameModel has a static reference, which means it
	 * *IS* a singleton for C# purposes. So this is a workaround for that.
	 * And, future proofing, if this object is sharing state between game models,
	 * or other design choices that make sense to be a singleton
	 */
	public static UserProfile instance
	{
		get
		{
			return _instance;
		}
		set
		{
			if(_instance == null)
			{
				_instance = new UserProfile(UserProfile.DEFAULT_FILENAME);
				_instance.Load();
			}
		}
	
	}

	public string GetFilename(string filename)
	{
		return Application.persistentDataPath+Path.DirectorySeparatorChar+filename;
	}

	/// <summary>
	/// A missing, empty or unreadable save leaves an empty data object rather than null.
	/// </summary>
	public void Load(string backupFile = null)
	{
		string s = LoadFromDisk(backupFile);

		try
		{
			if(string.IsNullOrEmpty(s)){
				data = new JsonObject(new Dictionary<string, object>());
			}else{
				// A top level that is not a JSON object gives null here; JsonObject then gets a
				// null dictionary.
				Dictionary<string, object> objs = Json.Deserialize(s) as Dictionary<string, object>;
				data = new JsonObject(objs);
			}
		}
		catch(Exception e)
		{
			Debug.LogError("An error occured while deserializing from "+savePath+". Error="+e+"   data="+s);
			data = new JsonObject(new Dictionary<string, object>());
		}
		

		//update data...
		if(data.Contains("VERSION"))
		{
			int savedVersion = data.GetInt("VERSION");
			if(savedVersion != UserProfile.VERSION)
			{
				// Migrations run only when a saved VERSION exists and differs from the current
				// one.
				ApplyMigrations(savedVersion, UserProfile.VERSION);
			}
		}
	}

	public string LoadFromDisk(string backupFile)
	{
		byte[] bytes = null;
		
		try {
			if(File.Exists(savePath))
			{
			   bytes = File.ReadAllBytes(savePath);
			}else if(!string.IsNullOrEmpty(backupFile)){
				backupFile = GetFilename(backupFile);
				if(File.Exists(backupFile))
				{
					Debug.LogWarning("Using old save file: "+backupFile);
					bytes = File.ReadAllBytes(backupFile);
				}
			}
		}catch(Exception e)
		{
			Debug.LogError("An error occured while loading from "+savePath+". Error="+e);
		}

		// No file means "{}", which parses to an empty profile.
		string s = "{}";
		if(bytes != null)
		{
			//strip the image wrapper so people can't cheat using a text editor
			s = UserProfileWrapper.Unwrap(bytes);
		}

		return s;
	}

	public void Save()
	{
		//we always must update the version before saving
		data.SetInt("VERSION", VERSION);

		//serialize it
		string serialized = Json.Serialize(data.dictionary);

		SaveToDisk(serialized);
	}

	void SaveToDisk(string data)
	{
		// File.Create truncates the existing file, so an exception before Close can leave it
		// partly written.
		byte[] saveFileData = UserProfileWrapper.Wrap(data);

		using (FileStream fs = File.Create(savePath))
		{
			fs.Write(saveFileData, 0, saveFileData.Length);
		}

		// The same wrapped bytes are passed to GPSavedGameUtil.Save after the local write.
		GPSavedGameUtil.Save(saveFileData);
	}

	void ApplyMigrations(int oldVersion, int newVersion)
	{
	}


	/// <summary>
	/// Merges theirData into myData in place and returns whether anything changed; nested
	/// dictionaries merge recursively, integers keep the larger value, and other kinds of value
	/// already in myData stay as they are.
	/// </summary>
	public static bool MergeData(Dictionary<string, object> myData, Dictionary<string, object> theirData)
	{
		bool didChange = false;
		
		foreach(KeyValuePair<string, object> kvp in theirData)
		{
			string key = kvp.Key;
			
			if(myData.ContainsKey(key))
			{
				//there's a difference! We need to unify
				if(kvp.Value is Dictionary<string, object>)
				{
					//it's a dictionary, merge that shit
					bool dictChanged = MergeData(myData[key] as Dictionary<string, object>, kvp.Value as Dictionary<string, object>);
					if(dictChanged)
						didChange = true;
				}
				else if(kvp.Value is int || kvp.Value is long)
				{
					//it's an int, take the bigger one
					if(Convert.ToInt32(myData[key]) != Convert.ToInt32(kvp.Value))
						didChange = true;
					// Stored as int, so a long above int range makes Convert.ToInt32 throw.
					myData[key] = Math.Max(Convert.ToInt32(myData[key]), Convert.ToInt32(kvp.Value));
				}
			}else{
				myData[key] = kvp.Value;
				didChange = true;
			}
		}
		
		return didChange;
	}
}
