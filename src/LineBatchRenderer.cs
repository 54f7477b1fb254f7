/*
 * Batches up to MAX_SEGMENTS line quads into one dynamic mesh, with four vertices and six indices
 * per segment. CopyLine writes a segment at the ring cursor currentSegment and stamps it with a
 * time, and SweepSegments collapses segments older than a cutoff and frees their slots. Neither
 * pushes data to the mesh, so UpdateMesh must follow for a change to show. Meshes are taken from
 * and returned to a global pool, while one index array and one UV array are built once and shared
 * by every instance.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class LineBatchRenderer : MonoBehaviour {

	public const int MAX_SEGMENTS = 75;

	protected Mesh mesh;
	protected Vector3[] vertices;
	protected Color32[] colors;
	/// <summary>
	/// Per-segment timestamp. float.MaxValue marks a free slot, because it is never below a finite
	/// sweep cutoff.
	/// </summary>
	protected float[] segmentTimes;
	
	public int currentSegment;
	public int sweepSegment;

	static int[] sharedIndices = null;
	static Vector2[] sharedUVs = null;
	/// <summary>
	/// Fixed, very large bounds keep the mesh from being culled by a stale box while its vertices
	/// move without recalculating bounds.
	/// </summary>
	static Bounds sharedBounds = new Bounds(Vector3.zero, Vector3.one * 100000);

	[HideInInspector] public float lastUpdateTime;

	[SerializeField] private int freeSlots;

	void Awake() {
		this.currentSegment = 0;
		this.sweepSegment = 0;
		this.freeSlots = MAX_SEGMENTS;

		this.mesh = this.GetMesh();

		// Reset active segments
		this.segmentTimes = new float[MAX_SEGMENTS];
		for (int i = 0; i < this.segmentTimes.Length; ++i) {
			this.segmentTimes[i] = float.MaxValue;
		}
		MeshFilter meshFilter = this.GetComponent<MeshFilter>();
		meshFilter.sharedMesh = this.mesh;
		
		// _enabled starts true, so this assignment takes the changed branch and switches the
		// renderer off.
		this.IsEnabled = false;
		this.UpdateMesh();
	}

	void OnDestroy() {
		this.ReturnMesh();
	}
	
	private bool _enabled = true;
	public bool IsEnabled {
		get {
			return _enabled;
		}
		set {
			if (_enabled != value) {
				_enabled = value;
				this.renderer.enabled = _enabled;
				lastUpdateTime = Time.time;
			}
		}
	}

	/// <summary>
	/// Two triangles per quad. For example, segment 1 uses vertices 4 to 7 and indices 4,5,6 and
	/// 5,7,6. The array is built lazily on the first call and then shared.
	/// </summary>
	protected virtual int[] GetIndexData () {
		if (sharedIndices == null) {
			sharedIndices = new int [MAX_SEGMENTS * 6];
			for (int i = 0; i < MAX_SEGMENTS; ++i) {
				int startVtx = i * 4;
				int startIdx = i * 6;
				sharedIndices[startIdx + 0] = startVtx + 0;
				sharedIndices[startIdx + 1] = startVtx + 1;
				sharedIndices[startIdx + 2] = startVtx + 2;
				sharedIndices[startIdx + 3] = startVtx + 1;
				sharedIndices[startIdx + 4] = startVtx + 3;
				sharedIndices[startIdx + 5] = startVtx + 2;
			}
		}
		return sharedIndices;
	}

	protected virtual Vector2[] GetUVData() {
		if (sharedUVs == null) {
			var template = SoundWaveLine.uvs;
			sharedUVs = new Vector2[MAX_SEGMENTS * 4];
			for (int i = 0; i < MAX_SEGMENTS; ++i) {
				int startIdx = i * 4;
				sharedUVs[startIdx + 0] = template[0];
				sharedUVs[startIdx + 1] = template[1];
				sharedUVs[startIdx + 2] = template[2];
				sharedUVs[startIdx + 3] = template[3];
			}
		}
		return sharedUVs;
	}

	protected virtual Mesh GetMesh() {
		if(GlobalPools.batcherMeshPool.Count > 0)
		{
			mesh = GlobalPools.batcherMeshPool.Dequeue();
			// Reading mesh.vertices and colors32 returns copies, which become this instance's
			// working arrays. Reset(false) zeroes them, and the UpdateMesh at the end of Awake
			// then clears old lines from the reused mesh.
			vertices = mesh.vertices;
			colors = mesh.colors32;
			Reset(false);

			return mesh;
		}

		return CreateMesh();
	}

	protected virtual void ReturnMesh() {
		// Only the mesh goes back to the pool. The next GetMesh recovers its vertex and colour
		// arrays from it.
		GlobalPools.batcherMeshPool.Enqueue(this.mesh);
	}

	protected Mesh CreateMesh () {
		// Create empty vertices for dynamic drawing
		vertices = new Vector3[MAX_SEGMENTS * 4];
		colors = new Color32[MAX_SEGMENTS * 4];

		Mesh mesh = new Mesh();
		mesh.MarkDynamic();
		// Marked DontDestroyOnLoad so a pooled mesh can outlive this component and its scene.
		DontDestroyOnLoad(mesh);
		mesh.vertices = vertices;
		mesh.colors32 = colors;
		mesh.uv = this.GetUVData();
		mesh.SetIndices(GetIndexData(), MeshTopology.Triangles, 0);
		mesh.bounds = sharedBounds;
		return mesh;
	}
	
	public bool SweepSegments (float cutoffTime) {
		int prevSlots = freeSlots;
		Vector3 zero = Vector3.zero;
		for (int i = 0; i < MAX_SEGMENTS; ++i) {
			if (segmentTimes[i] < cutoffTime) {
				int startIdx = i * 4;
				// Collapsing all four corners to one point makes the quad degenerate, so it draws
				// nothing.
				vertices[startIdx] = vertices[startIdx + 1] = vertices[startIdx + 2] = vertices[startIdx + 3] = zero;
				segmentTimes[i] = float.MaxValue;
				freeSlots ++;
			}
		}
		// True when at least one segment was freed.
		return freeSlots != prevSlots;
	}
	
	/// <summary>
	/// Zeroes every vertex and rewinds the cursor. Colours, segment times and freeSlots are left as
	/// they are.
	/// </summary>
	public void Reset(bool update = true) {
		var zero = Vector3.zero;
		for (var i = 0; i < this.vertices.Length; i++) {
			this.vertices[i] = zero;
		}
		
		if (update) {
			this.UpdateMesh();
		}

		this.currentSegment = 0;
	}
	
	public bool CopyLine (SoundWaveLine line) {
		int startIdx = currentSegment * 4;
		vertices[startIdx] = line.vtx0;
		vertices[startIdx + 1] = line.vtx1;
		vertices[startIdx + 2] = line.vtx2;
		vertices[startIdx + 3] = line.vtx3;
		colors[startIdx] = line.startColor;
		colors[startIdx + 1] = line.startColor;
		colors[startIdx + 2] = line.endColor;
		colors[startIdx + 3] = line.endColor;
		// vtx2.z doubles as the segment's timestamp, which SweepSegments compares against its
		// cutoff.
		segmentTimes[currentSegment] = line.vtx2.z;
		freeSlots --;
		// Returns true when this write filled the last slot and the cursor wrapped to 0. For
		// example, writing segment 74 returns true.
		return OnSegmentAdded();
	}
	
	protected bool OnSegmentAdded () {
		currentSegment ++;
		if (currentSegment >= MAX_SEGMENTS) {
			currentSegment = 0;
			return true;
		}
		return false;
	}

	public bool HasCapacity {
		get {
			return this.freeSlots > 0;
		}
	}

	public void UpdateMesh() {
		this.mesh.vertices = vertices;
		this.mesh.colors32 = colors;
		this.lastUpdateTime = Time.time;
	}
}
