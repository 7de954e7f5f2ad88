using UnityEngine;

public class TouchBehaviour :BaseBehaviour
{
	private Camera _viewCamera;

	public override void Start ()
	{
		// A collider is added only when none exists; it is made thin in z so the raycast hits a
		// flat plate.
		if (collider == null) {
			BoxCollider boxCollider = gameObject.AddComponent <BoxCollider>();
			Vector3 extents = boxCollider.extents;
			extents.z = 0.2f;
			boxCollider.extents = extents;
		}
	}

	public override void dealloc()
	{
		base.dealloc();
	}

	/// <summary>
	/// Gets a value indicating whether this touch is touched.
	/// </summary>
	/// <value><c>true</c> if this instance is touch; otherwise, <c>false</c>.</value>
	protected virtual bool isTouch {
		get {
			// Without touches, the left mouse button held down stands in for a touch, as in the
			// editor.
			if (Input.touchCount == 0) {
				if (!Input.GetMouseButton (0)) {
					return false;
				}
				return isTouchByPosition(Input.mousePosition);
			}
			// Only the first touch is tested; any further fingers are ignored.
			foreach (Touch t in Input.touches) {
				return isTouchByPosition(t.position);
			}
			return false;
		}
	}

	private bool isTouchByPosition (Vector3 location)
	{
		Ray ray = viewCamera.ScreenPointToRay (location);
		RaycastHit hit;
		// A ray length of 1e8 makes the distance limit irrelevant in practice.
		return this.collider.Raycast (ray, out hit, 1e8f);
	}

	/// <summary>
	/// Gets the view camera.
	/// </summary>
	/// <value>The view camera.</value>
	private Camera viewCamera {
		get {
			if (_viewCamera != null) {
				return _viewCamera;
			}
			Transform parent = transform;
			// Walks up the parents to the nearest camera and caches it; Camera.main is the
			// fallback when none is found.
			while (parent && parent.camera == null) {
				parent = parent.parent;
			}
			if (parent && parent.camera != null) {
				_viewCamera = parent.camera;
			}
			if (_viewCamera == null) {
				_viewCamera = Camera.main;
			}
			return _viewCamera;
		}
	}
}
