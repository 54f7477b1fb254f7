// Stand-in for 2D Toolkit's cameras (2D Toolkit not available): tk2dCamera zooms the Camera beside it; tk2dCameraAnchor marks anchored UI.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
	[SerializeField] float zoomFactor = 1f;
	float unzoomedSize;

	// Divides the Camera's orthographic size (as it was at zoom 1) by the factor.
	public float ZoomFactor
	{
		get { return zoomFactor; }
		set
		{
			Camera cam = GetComponent<Camera>();
			if (unzoomedSize <= 0f) unzoomedSize = cam.orthographicSize * zoomFactor;
			zoomFactor = value;
			cam.orthographicSize = unzoomedSize / zoomFactor;
		}
	}

	// Screen pixels per world unit.
	public Vector3 GetCurrentScale()
	{
		float pixelsPerUnit = Screen.height / (2f * GetComponent<Camera>().orthographicSize);
		return new Vector3(pixelsPerUnit, pixelsPerUnit, pixelsPerUnit);
	}
}

public class tk2dCameraAnchor : MonoBehaviour
{
}
