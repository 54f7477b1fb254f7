/*
 * Jitters _transform's local x and y randomly, scaled by the remaining falloff time, until
 * falloffValue counts down past zero; Shake(0.2, 0.5) starts with offsets of up to about ±0.1.
 */
using UnityEngine;

public class Shaker : MonoBehaviour 
{
	public Vector2 shakeMagnitude = Vector2.zero;
	public float falloffValue;
	public Transform _transform;
	
	public void Shake(float magnitude, float falloffValue)
	{
		shakeMagnitude = new Vector2(magnitude,magnitude);
		this.falloffValue = falloffValue;
	}
	
	void Update()
	{
		if(falloffValue>0)
		{
			falloffValue -= Time.deltaTime;
			Vector3 newLoc = _transform.localPosition;
			newLoc.x = UnityEngine.Random.Range (-shakeMagnitude.x, shakeMagnitude.x) * falloffValue;
			newLoc.y = UnityEngine.Random.Range (-shakeMagnitude.y, shakeMagnitude.y) * falloffValue;
			_transform.localPosition = newLoc;
			
		}
	}
}
