using UnityEngine;

/// <summary>
/// One drawn quad of a wave's path, copied into a LineBatchRenderer; every vertex's z carries the
/// time the segment expires.
/// </summary>
public class SoundWaveLine {

	// Along the line in u, across it in v; shared by every segment of every batch.
	public static Vector2[] uvs = new Vector2[] { new Vector2(0f, 1f), new Vector2(0f, 0f), new Vector2(1f, 1f), new Vector2(1f, 0f) };

	public Vector3 vtx0;
	public Vector3 vtx1;
	public Vector3 vtx2;
	public Vector3 vtx3;

	public Color32 startColor;
	public Color32 endColor;

	public void Set(Vector2 start, Vector2 end, float width, float endTime, Color startColor, Color endColor) {
		Vector2 side = end - start;
		side = new Vector2(-side.y, side.x).normalized * (width * 0.5f);
		this.vtx0 = new Vector3(start.x + side.x, start.y + side.y, endTime);
		this.vtx1 = new Vector3(start.x - side.x, start.y - side.y, endTime);
		this.vtx2 = new Vector3(end.x + side.x, end.y + side.y, endTime);
		this.vtx3 = new Vector3(end.x - side.x, end.y - side.y, endTime);
		this.startColor = startColor;
		this.endColor = endColor;
	}
}
