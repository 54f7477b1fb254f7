// Stand-in for the UnityEngine scripting API (engine not available): Resources, answering Load with the assets that
// the host registered under their paths.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static void Register(string path, Object asset) { assets[path] = asset; }

		public static Object Load(string path)
		{
			Object asset;
			return assets.TryGetValue(path, out asset) && asset ? asset : null;
		}

		internal static Object Load(string path, Type systemTypeInstance)
		{
			Object asset = Load(path);
			if (asset is GameObject prefab && typeof(Component).IsAssignableFrom(systemTypeInstance)) return prefab.GetComponent(systemTypeInstance);
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		internal static void Reset() { assets.Clear(); }
	}
}
