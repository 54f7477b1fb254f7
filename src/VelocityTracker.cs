/// <summary>
/// Keeps the last few values added (a drag's per-frame movement) and gives their mean.
/// </summary>
public class VelocityTracker
{
	private float[] values;
	private int nextIndex;

	public static VelocityTracker Create(int numValues)
	{
		VelocityTracker tracker = new VelocityTracker();
		tracker.values = new float[numValues];
		return tracker;
	}

	public void AddValue(float value)
	{
		this.values[this.nextIndex] = value;
		this.nextIndex = (this.nextIndex + 1) % this.values.Length;
	}

	/// <summary>
	/// The mean of the last values; slots not yet filled since Zero count as zero.
	/// </summary>
	public float Get
	{
		get
		{
			float sum = 0f;
			foreach (float value in this.values)
			{
				sum += value;
			}
			return sum / this.values.Length;
		}
	}

	public void Zero()
	{
		System.Array.Clear(this.values, 0, this.values.Length);
	}
}
