/*
 * MonoBehaviour whose Start and Update methods are empty.
 */
using UnityEngine;

public class LevelInfoUtil : MonoBehaviour {

	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
}
