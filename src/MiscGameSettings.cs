/*
 * Holds inspector-set audio ranges and clips for moving objects and default music.
 */
using UnityEngine;

public class MiscGameSettings : MonoBehaviour {

	public AudioRange movingObjectAudioRange;
	public AudioRange movingObjectPanRange;

	public AudioClip movingObjectSound;
    public AudioClip defaultMusic;
}
