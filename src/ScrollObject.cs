/*
 * Moves a block upward by itself and lets the user drag it vertically after clicking on it. Once
 * its local y passes maxY, updating stops and ScrollEnd is raised.
 */
using UnityEngine;

public class ScrollObject : MonoBehaviour {

    private bool isScrolling;

    public Transform _moveBlock;

    public float maxY;

    public float startY;

	public event System.Action<ScrollObject> ScrollEnd;

	public Camera screenCamera;

	private Vector3 lastMousePos = Vector3.zero;

	private Vector3 touchDelta = new Vector3(0f, 0f, 0f);

    private bool _work;

    private void Start()
    {
        init();
        _work = true;   
    }

    public void init()
    {
        // localPosition returns a copy, so the moved copy is set back.
        _moveBlock.localPosition = _moveBlock.localPosition.SetY(startY);
    }

	private void Update () {
        
        if (!_work)
        {
            return;
        }

    	if (Input.GetMouseButtonDown (0)) {
			Ray ray = screenCamera.ScreenPointToRay(Input.mousePosition);
    	     RaycastHit hitInfo;
    	     if (Physics.Raycast(ray, out hitInfo, 100f) && hitInfo.transform == _moveBlock) {
				this.isScrolling = true;
				lastMousePos = screenCamera.ScreenToWorldPoint(Input.mousePosition);
				this.touchDelta = Vector3.zero;
    	     }
		}
    	if (Input.GetMouseButtonUp (0)) {
    	      this.isScrolling = false;
    	      this.touchDelta = Vector3.zero;
			  this.lastMousePos = Vector3.zero;
		}

		var worldPoint = screenCamera.ScreenToWorldPoint(Input.mousePosition);

		if (this.isScrolling) {
			// Pointer movement since the last frame in world units; on the press frame
			// lastMousePos already equals worldPoint, so the first delta is zero.
			this.touchDelta = worldPoint - this.lastMousePos;
			this.lastMousePos = worldPoint;
		} else {
            _moveBlock.Translate(Vector3.up / 3f * 0.01f);
		}
		// Subtracting a negated y adds the drag delta, so the block follows the pointer; after
		// release the delta is zero.
		_moveBlock.position -= new Vector3(0f, -this.touchDelta.y, 0f);

        // _work stays false afterwards and init does not reset it, so ScrollEnd fires once per
        // component.
        if (_moveBlock.localPosition.y > maxY)
        {

            _work = false;

            if (this.ScrollEnd != null)
            {
                this.ScrollEnd(this);
            }
        }
	}
}
