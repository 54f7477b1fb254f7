// Stand-in for the UnityEngine scripting API (engine not available): LayerMask, with the engine's built-in layers and the
// game's layers (the names in src/Layers.cs) from layer 8 on, as a project's tag manager would list them.
namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly string[] s_Names = {
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"Player", "Exit", "Enemy", "Trap", "SoundWave", "SingleObject", "", "",
			"", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };

		/// <summary>-1 for an unknown name.</summary>
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			return System.Array.IndexOf(s_Names, layerName);
		}

	}
}
