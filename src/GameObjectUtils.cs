/*
 * Static helpers that find a direct child by name, attach box, sphere or capsule colliders on the
 * "Obstacle" layer, and delete children. The box and child-capsule variants create a new
 * GameObject under the tile, so the collider gets its own local position and z rotation. The other
 * variants add the collider to the tile itself and move the tile onto the Obstacle layer.
 */
using System;
using UnityEngine;

/*
 * Класс содержит полезные методы работы с GameObject
 */
public class GameObjectUtils
{
	public GameObjectUtils ()
	{
	}
	
	/// <summary>
	/// Searches only direct children, not deeper descendants. Returns the first child whose name
	/// matches exactly, or null when none does.
	/// </summary>
	public static GameObject childByName(GameObject parent, String name) {
	    foreach (Transform t in parent.transform) {
	        if (t.gameObject.name.Equals(name)) {
	            return t.gameObject;
	        }
	    }
	    return null;
	}
		
	/*
	 * Создает для объекта tile обстакл размера size с углом angle в позиции position
	*/
	public static void CreateBoxObstacle(GameObject tile, Vector3 position, Vector3 size, float angle) {
		// The collider lives on a new child object, so position and angle are in the tile's local
		// space, and only the child object joins the Obstacle layer.
		GameObject collider = new GameObject();
		collider.transform.parent = tile.transform;
		collider.transform.localPosition = position;
		collider.AddComponent<BoxCollider>().size = size;
		collider.transform.localEulerAngles = new Vector3(0, 0, angle);
		collider.layer = LayerMask.NameToLayer("Obstacle");
	}
	
	
	public static void CreateBoxObstacle(GameObject tile, Vector3 position, Vector3 size) {
		CreateBoxObstacle(tile, position, size, 0);	
	}
	
	public static void CreateSphereCollider(GameObject tile, Vector3 position, float radius) {
		// Returns without changes when the tile already has a collider.
		if(tile.collider != null) {
			return;
		}
		SphereCollider shpere = tile.AddComponent<SphereCollider>();
		shpere.center = position;
		shpere.radius = radius;
		shpere.gameObject.layer = LayerMask.NameToLayer("Obstacle");
	}

	public static void CreateCapsulColliderX(GameObject tile, Vector3 center, float radius, float hieght) {
		CreateCapsulCollider(tile, center, radius, hieght, 0);	
	}
	
	public static void CreateCapsulColliderY(GameObject tile, Vector3 center, float radius, float hieght) {
		CreateCapsulCollider(tile, center, radius, hieght, 1);
	}
	
	/// <summary>
	/// direction picks the capsule's axis in the collider's local space: 0 is X and 1 is Y.
	/// </summary>
	public static void CreateCapsulCollider(GameObject tile, Vector3 center, float radius, float hieght, int direction) {
		CapsuleCollider collider = tile.AddComponent<CapsuleCollider>();
		collider.direction = direction;
		collider.center = center;
		collider.radius = radius;		
		collider.height = hieght;
		collider.gameObject.layer = LayerMask.NameToLayer("Obstacle");
	}

	private static void CreateChildCapsulColliderY(GameObject tile, Vector3 center, float radius, float hieght, float angel) {
		GameObject colliderObject = new GameObject();
		colliderObject.transform.parent = tile.transform;
		colliderObject.transform.localPosition = Vector3.zero;
		// The child's z rotation tilts the Y-axis capsule, and its zero local position keeps
		// center relative to the tile.
		colliderObject.transform.localEulerAngles = new Vector3(0, 0, angel);
		CreateCapsulColliderY(colliderObject, center, radius, hieght);
	}
	
	public static void CreateCapsulColliderChildY(GameObject tile, Vector3 center, float radius, float hieght, float angel) {
		CreateChildCapsulColliderY(tile, center, radius, hieght, angel);		
	}
	
	public static void CreateCapsulColliderChildY(GameObject tile, Vector3 center, float radius, float hieght) {
		CreateChildCapsulColliderY(tile, center, radius, hieght, 0);		
	}

	public static void DeleteAllChildren( GameObject parent ) {
		// Walks backwards because DestroyImmediate removes each child at once, which would shift
		// the indices of the children after it.
		for( int a = parent.transform.childCount - 1; a >= 0; a-- ) {
			Transform child = parent.transform.GetChild(a);
			GameObject.DestroyImmediate(child.gameObject);
		}
	}
}
