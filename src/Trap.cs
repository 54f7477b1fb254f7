/*
 * Marks a trap rectangle with a plain on/off flag and reports the Traps sound-area type. It is
 * drawn as a red box when selected.
 */
using UnityEngine;

public class Trap : MonoBehaviour, ISwitchable, ISoundArea {

	public Rect rect;

    private bool _isActive = true;
    public bool IsActive {
    	get {
    		return this._isActive;
    	}
    	set {
    		this._isActive = value;
    	}
    }

	public uint AreaType {
		get {
			return (uint) SoundAreaType.Traps;
		}
	}

	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireCube(rect.center, rect.size);
	}
}
