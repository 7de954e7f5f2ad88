using UnityEngine;

public class Trail : MonoBehaviour
{
	/// <summary>
	/// A new vertex is added once the heading turns more than this many degrees from the newest
	/// stored point.
	/// </summary>
	const float maxAngle = 20;
	const float minVertexDistance = 1f;
	const float maxVertexDistance = 3f;
	public float minWidth = 0.7f;
	public float maxWidth = 3f;
	public Material material;

	/// <summary>
	/// Distance travelled in total, wrapped at 1000 together with the stored points; it drives the
	/// u coordinate so the texture scrolls along the trail.
	/// </summary>
	float path = 0;
	Vector3 prevousPosition;

	GameObject trailObj;
	Mesh mesh;
	Transform _transform;
	Transform trailTransform;


	/// <summary>
	/// Singly linked list node running from the newest point to the oldest; life falls from 1, and
	/// the node is trimmed once life goes below -0.2.
	/// </summary>
	class Point
	{
		public float life = 1f;
		public Vector3 position = Vector3.zero;
		public float path;
		public Vector3 right;
		public Point next;

		public Point (Transform trans, float aPath, Point next)
		{
			this.next = next;
			position = trans.position;
			// Raised slightly so the trail strip sits just above the ground it is drawn on.
			position.y += 0.01f;
			right = trans.right;
			life = 1f;
			path = aPath;
		}

		/// <summary>
		/// Update the specified trans and aPath.
		/// </summary>
		/// <param name="trans">Trans.</param>
		/// <param name="aPath">A path.</param>
		public void update (Transform trans, float aPath)
		{
			position = trans.position;
			position.y += 0.01f;
			life = 1f;
			path = aPath;
		}
	}

	/// <summary>
	/// Free list shared by every Trail, so nodes released by one trail can be reused by another.
	/// </summary>
	static Point frees = null;

	/// <summary>
	/// Creates the point.
	/// </summary>
	/// <returns>The point.</returns>
	/// <param name="trans">Trans.</param>
	/// <param name="path">Path.</param>
	/// <param name="next">Next.</param>
	static Point createPoint(Transform trans, float path, Point next)
	{
		Point p = null;
		if (frees != null) {
			p = frees;
			// Takes the head of the free list, then resets every field so no stale state is
			// carried over.
			frees = p.next;
			p.update (trans, path);
			p.next = next;
			p.right = trans.right;
			return p;
		}
		return new Point (trans, path, next);
	}

	/// <summary>
	/// Clears the next.
	/// </summary>
	/// <param name="point">Point.</param>
	static void clearNext (Point point)
	{
		// Moves only the first node after the given point onto the free list; the rest of the
		// chain stays linked behind it and goes along with it.
		if (point.next != null) {
			Point free = frees;
			frees = point.next;
			frees.next = free;
			point.next = null;
		}
	}

	Point start;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{
		_transform = transform;
		trailObj = new GameObject("Trail");

		trailTransform = trailObj.transform;
		trailTransform.parent = _transform;
		trailTransform.localPosition = Vector3.zero;
		trailTransform.localRotation = Quaternion.identity;
		trailTransform.localScale = Vector3.one;

		MeshFilter filter = trailObj.AddComponent (typeof(MeshFilter)) as MeshFilter;
		mesh = filter.mesh;
		trailObj.AddComponent (typeof(MeshRenderer));
		trailObj.renderer.sharedMaterial = material;

		prevousPosition = _transform.position;

		// A delta of 100 ages the first points far past the cut-off, so the trail starts empty
		// rather than fading in.
		UpdateTrail (100f, true);
	}

	protected void OnDestroy ()
	{
		if (mesh) {
			Destroy (mesh);
		}
	}

	/// <summary>
	/// Updates the trail.
	/// </summary>
	/// <param name="deltaTime">Delta time.</param>
	/// <param name="isVisible">If set to <c>true</c> is visible.</param>
	public void UpdateTrail (float deltaTime, bool isVisible)
	{
		if (_transform == null) {
			return;
		}

		path += (_transform.position - prevousPosition).magnitude;
		if (path > 1000) {
			// Wrapping shifts u by 250, a whole number, so tiling textures show no seam; the stored
			// points shift with it, so neighbours stay close in u.
			path -= 1000;
			for (Point p = start; p != null; p = p.next) {
				p.path -= 1000;
			}
		}
		prevousPosition = _transform.position;
		if (start == null) {
			start = createPoint (_transform, path, start);
		}
		// Makes sure there are always two points, so start.next below is never null.
		if (start.next == null) {
			start = createPoint (_transform, path, start);
		}

		bool direct = false;
		float dis = (start.next.position - _transform.position).sqrMagnitude;
		// This is a squared distance, so the threshold is 1 unit of distance, while the upper
		// limit is squared to match: 3 units.
		if (dis > minVertexDistance) {
			// distance more than 3m
			if (dis > maxVertexDistance * maxVertexDistance) {
				direct = true;
			} else if (Vector3.Angle (_transform.right, start.right) > maxAngle) {
				direct = true;
			}
		}
		if (direct) {
			start = createPoint (_transform, path, start);
		} else { // update first point
			// The head point follows the object until a new vertex is needed, so the trail end
			// stays attached.
			start.update (_transform, path);
		}

		int count = 0;
		for (Point p = start; p != null; p = p.next) {
			// Life drops by 0.5 per second, so a point fades out fully in 2 seconds.
			p.life -= deltaTime * 0.5f;
			if (p.life < -0.2f) {
				clearNext (p);
			}
			count++;
		}
		// One point cannot form a quad, so the previous mesh is left as it was.
		if (count < 2) {
			return;
		}

		// An invisible trail is still aged but only cleared, so the mesh stays empty while off
		// screen.
		mesh.Clear();
		if (isVisible) {
			updateMesh(count);
		}
	}

	/// <summary>
	/// Updates the mesh.
	/// </summary>
	/// <param name="pointsCount">Points count.</param>
	private void updateMesh (int pointsCount)
	{
		Vector3[] verts = new Vector3[pointsCount * 2];
		Vector2[] uvs = new Vector2[pointsCount * 2];
		// Each pair of neighbouring points forms a quad of two triangles, so 6 indices per
		// segment.
		int[] indices = new int[(pointsCount - 1) * 6];
		Color[] clrs = new Color[pointsCount * 2];
		Point start = this.start;
		int i = 0;
		Matrix4x4 w2l = trailTransform.worldToLocalMatrix;
		while (start != null) {
			// Fades from opaque white to clear, and widens from minWidth to maxWidth as the point
			// ages.
			Color color = Color.Lerp (Color.white, Color.clear, 1 - start.life);
			clrs [i * 2] = color;
			clrs [i * 2 + 1] = color;
			float width = Mathf.Lerp (minWidth, maxWidth, 1 - start.life);
			Vector3 half = start.right * 0.5f * width;
			verts [i * 2] = w2l.MultiplyPoint(start.position - half);
			verts [i * 2 + 1] = w2l.MultiplyPoint(start.position + half);
			// One texture repeat covers 4 units of travelled path.
			float x = start.path * 0.25f;
			uvs [i * 2] = new Vector2 (x, 0);
			uvs [i * 2 + 1] = new Vector2 (x, 1);
			if (i > 0) {
				int t = (i - 1) * 6, v = i * 2;
				indices [t] = v - 2;
				indices [t + 1] = v - 1;
				indices [t + 2] = v;
				indices [t + 3] = v + 1;
				indices [t + 4] = v;
				indices [t + 5] = v - 1;
			}
			start = start.next;
			i++;
		}
		mesh.vertices = verts;
		mesh.colors = clrs;
		mesh.uv = uvs;
		mesh.triangles = indices;
	}
}
