using UnityEngine;

/// <summary>
/// The level's exit; the player wins when it stands inside rect.
/// </summary>
public class ExitPoint : MonoBehaviour, ISoundArea {

	public Rect rect;

	public uint AreaType {
		get {
			return (uint) SoundAreaType.Exits;
		}
	}
}
