using UnityEngine;

/// <summary>
/// Deep water: the player wades slowly through rect and cannot walk quietly in it.
/// </summary>
public class DeepWater : MonoBehaviour, ISoundArea {

	public Rect rect;

	public uint AreaType {
		get {
			return (uint) SoundAreaType.DeepWater;
		}
	}
}
