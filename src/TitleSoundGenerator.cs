/*
 * Emits sound waves through the level builder from each assigned spawn point, and plays a clip if
 * one is set. Awake sets a randomized first delay. Update counts it down and, after each burst,
 * adds the base period plus random jitter.
 */
using UnityEngine;
using System.Collections.Generic;



public class TitleSoundGenerator : MonoBehaviour
{
	public LevelBuilder level;
	public string prefix;
	
	public int numWaves = 20;
	public int maxBounces = 4;
	public Color color = Color.white;
	public float lifetime = 1.0f;
	public float frequency = 2.0f;
	
	public float minLineSize = 1f;
	public float maxLineSize = 1f;
	
	public float frequencyRandomness = 0.0f;
	public float initialDelay = 0.0f;
	public float initialRandomDelay = 0.0f;
	
	public AudioClip clipToPlay;
	
	[HideInInspector]
	public float timeUntilBurst = 0;
	
	List<Transform> spawnPoints = new List<Transform>();
	public List<Transform> SpawnPoints
	{
		get
		{
			return spawnPoints;
		}
	}
	
	void Awake()
	{
		timeUntilBurst = initialDelay + (Random.value * initialRandomDelay);
	}
	
	public void GenerateSound()
	{
		foreach(Transform p in spawnPoints)
		{
			Vector3 pos = p.position;
			level.MakeSound(pos, numWaves, lifetime, color, maxBounces, SoundType.FOOTSTEP, Random.Range(minLineSize, maxLineSize));
		}
		
		if (clipToPlay != null)
		{
			SoundKit.instance.playSound(clipToPlay);
		}
	}
	
	[ContextMenu("Generate Sound")]
	void TestSound()
	{
		GenerateSound();
	}
	
	void Update()
	{
		// A frequency of zero or less stops automatic bursts; GenerateSound can still be called
		// directly or from the context menu.
		if (frequency > 0)
		{
			timeUntilBurst -= Time.deltaTime;
			if (timeUntilBurst < 0)
			{
				GenerateSound();
				// Adding instead of assigning carries the overshoot into the next wait; at -0.05
				// with frequency 2 and no jitter, the next burst comes 1.95 s later.
				timeUntilBurst += frequency + (Random.value * frequencyRandomness);
			}
		}
	}
}
