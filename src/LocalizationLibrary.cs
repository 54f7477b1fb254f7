/*
 * Stores translations as nested lookups in a ScriptableObject asset, from key to language to text.
 * Before Unity saves the asset, the lookups are flattened into a serializable list of Item rows.
 * After loading, the dictionaries are rebuilt from that list. SetValue is the only write path and
 * is reused during the rebuild, so duplicate key/language rows resolve to the last row.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Global dictionary
/// </summary>
public class LocalizationLibrary : ScriptableObject, ISerializationCallbackReceiver 
{
	Dictionary<string, Dictionary<SystemLanguage, string>> itemLookup = new Dictionary<string, Dictionary<SystemLanguage, string>>();
	public List<Item> _itemList = new List<Item>();

	public int ItemCount
	{
		get 
		{
			// Counts distinct keys, not key/language pairs.
			return itemLookup.Count;
		}
	}

	public void SetValue(string key, SystemLanguage language, string value)
	{
		Dictionary<SystemLanguage, string> langDict;
		if (!itemLookup.ContainsKey(key)) 
		{
			itemLookup[key] = langDict = new Dictionary<SystemLanguage, string>();
		} 
		else 
		{
			langDict = itemLookup[key];
		}

		langDict[language] = value;
	}

	public string GetValue(string key, SystemLanguage language)
	{
		// A missing key returns the key itself, while a known key with no entry for this language
		// returns an empty string.
		if (!itemLookup.ContainsKey(key)) 
		{
			Debug.LogWarning("Localization key '" + key + "' not found!");
			return key;
		}

		Dictionary<SystemLanguage, string> langDict = itemLookup[key];
		if (!langDict.ContainsKey(language)) 
		{
			Debug.LogWarning("Localization key '" + key + "' does not have an entry for '" + language.ToString() + "'!");
			return string.Empty;
		}
		return langDict[language];
	}

	public bool ContainsKey(string key) 
	{
		return itemLookup.ContainsKey(key);
	}

	public void OnBeforeSerialize() 
	{
		_itemList.Clear();
		foreach (var itemDict in itemLookup)
		{
			foreach (var keyValuePair in itemDict.Value)
			{
				Item item = new Item();
				item.key = itemDict.Key;
				item.language = keyValuePair.Key;
				item.value = keyValuePair.Value;
				_itemList.Add(item);
			}
		}
	}

	public void OnAfterDeserialize() 
	{
		// Starts from an empty lookup so that the loaded list alone defines the contents.
		itemLookup = new Dictionary<string, Dictionary<SystemLanguage, string>>();

		for (int i = 0; i < _itemList.Count; i++)
		{
			Item item = _itemList[i];
			this.SetValue(item.key, item.language, item.value);
		}
	}

	[System.Serializable]
	public class Item
	{
		public string key;
		public SystemLanguage language;
		public string value;
	}
}
