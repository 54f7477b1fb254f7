using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Copies the waves' segments into LineBatchRenderers, sweeps the expired ones and uploads the
/// meshes each frame. A batch is filled until it wraps, then left until all its segments expire.
/// </summary>
public class SoundRenderManager : MonoBehaviour {

	public Material lineMaterial;

	private List<LineBatchRenderer> batches = new List<LineBatchRenderer>();
	// The end time of the newest segment in each batch; once passed, the batch is empty.
	private List<float> batchEndTimes = new List<float>();
	private int currentBatch = -1;
	private Queue<float> segmentEndTimes = new Queue<float>();

	/// <summary>
	/// Segments drawn now (copied and not yet expired).
	/// </summary>
	public int LineCount {
		get {
			return this.segmentEndTimes.Count;
		}
	}

	public void AddLine(SoundWaveLine line) {
		if (this.currentBatch < 0) {
			this.currentBatch = this.batchEndTimes.FindIndex(endTime => endTime < Time.time);
			if (this.currentBatch < 0) {
				this.currentBatch = this.batches.Count;
				this.batches.Add(this.CreateBatch());
				this.batchEndTimes.Add(0f);
			}
		}

		LineBatchRenderer batch = this.batches[this.currentBatch];
		batch.IsEnabled = true;
		this.batchEndTimes[this.currentBatch] = line.vtx2.z;
		this.segmentEndTimes.Enqueue(line.vtx2.z);
		if (batch.CopyLine(line)) {
			this.currentBatch = -1;
		}
		GlobalPools.soundWaveLinePool.ReturnObject(line);
	}

	LineBatchRenderer CreateBatch() {
		GameObject batchObject = new GameObject("SoundLineBatch " + this.batches.Count);
		batchObject.AddComponent<MeshFilter>();
		batchObject.AddComponent<MeshRenderer>().sharedMaterial = this.lineMaterial;
		return batchObject.AddComponent<LineBatchRenderer>();
	}

	void LateUpdate() {
		float now = Time.time;
		while (this.segmentEndTimes.Count > 0 && this.segmentEndTimes.Peek() < now) {
			this.segmentEndTimes.Dequeue();
		}

		for (int i = 0; i < this.batches.Count; i++) {
			LineBatchRenderer batch = this.batches[i];
			if (batch.IsEnabled) {
				batch.SweepSegments(now);
				batch.UpdateMesh();
				batch.IsEnabled = this.batchEndTimes[i] >= now;
			}
		}
	}

	/// <summary>
	/// Destroys every batch (their meshes go back to GlobalPools.batcherMeshPool).
	/// </summary>
	public void Cleanup() {
		foreach (LineBatchRenderer batch in this.batches) {
			Destroy(batch.gameObject);
		}
		this.batches.Clear();
		this.batchEndTimes.Clear();
		this.segmentEndTimes.Clear();
		this.currentBatch = -1;
	}
}
