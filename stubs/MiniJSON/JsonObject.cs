// Stand-in for MiniJSON's JsonObject helper (not available): typed reads and writes on a deserialized JSON dictionary.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace MiniJSON
{
	public class JsonObject
	{
		public Dictionary<string, object> dictionary;

		public JsonObject()
		{
			dictionary = new Dictionary<string, object>();
		}

		// Anything that is not a dictionary gives a null dictionary.
		public JsonObject(object obj)
		{
			dictionary = obj as Dictionary<string, object>;
		}

		public bool Contains(string key)
		{
			return dictionary.ContainsKey(key);
		}

		public string GetString(string key, string defaultValue = null)
		{
			object value;
			if (!dictionary.TryGetValue(key, out value) || value == null) return defaultValue;
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		public int GetInt(string key, int defaultValue = 0)
		{
			object value;
			if (!dictionary.TryGetValue(key, out value) || value == null) return defaultValue;
			return Convert.ToInt32(value, CultureInfo.InvariantCulture);
		}

		public float GetFloat(string key, float defaultValue = 0f)
		{
			object value;
			if (!dictionary.TryGetValue(key, out value) || value == null) return defaultValue;
			return Convert.ToSingle(value, CultureInfo.InvariantCulture);
		}

		public bool GetBool(string key, bool defaultValue = false)
		{
			object value;
			if (!dictionary.TryGetValue(key, out value) || value == null) return defaultValue;
			return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
		}

		// Null when the key is missing or not a list.
		public List<object> GetList(string key)
		{
			object value;
			dictionary.TryGetValue(key, out value);
			return value as List<object>;
		}

		// Null when the key is missing; the result shares the stored dictionary.
		public JsonObject GetObject(string key)
		{
			object value;
			if (!dictionary.TryGetValue(key, out value) || value == null) return null;
			return new JsonObject(value);
		}

		// A new list of wrappers around the list's elements.
		public List<JsonObject> GetObjectListAlloc(string key)
		{
			List<JsonObject> result = new List<JsonObject>();
			List<object> list = GetList(key);
			if (list != null)
				foreach (object element in list)
					result.Add(new JsonObject(element));
			return result;
		}

		public void SetInt(string key, int value)
		{
			dictionary[key] = value;
		}

		public void SetBool(string key, bool value)
		{
			dictionary[key] = value;
		}

		// Stores the object's dictionary itself, so later changes through it show in this one.
		public void SetObject(string key, JsonObject value)
		{
			dictionary[key] = value == null ? null : value.dictionary;
		}
	}
}
