/*
 * Hides its debug text object as soon as the component wakes.
 */
using UnityEngine;

public class WebLevelLoader : MonoBehaviour {

	public tk2dTextMesh debugText;
	
	private void Awake()
	{
		debugText.gameObject.SetActive(false);
	}

	public static bool _inited = false;
}
