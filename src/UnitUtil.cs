using UnityEngine;
using System.Collections.Generic;

public class UnitUtil 
{
	/// <summary>
	/// Deletes the childs.
	/// </summary>
	/// <param name="parent">Parent.</param>
	public static void deleteChilds (Transform parent)
	{
		// Children are collected first and destroyed afterwards, so the transform being enumerated
		// is not changed during the loop.
		List <GameObject> childs = new List <GameObject> ();
		foreach (Transform child in parent) {
			 if (null != child.gameObject.animation) {
				  child.gameObject.animation.Stop ();
			 }
			childs.Add (child.gameObject);
		}
		foreach (GameObject go in childs) {
			GameObject.DestroyImmediate (go);
		}
	}

	/// <summary>
	/// Firsts the child by object.
	/// </summary>
	/// <returns>The child by object.</returns>
	/// <param name="gameObject">Game object.</param>
	public static GameObject firstChildByObject (GameObject gameObject)
	{
		// Returns the first child in transform order, or null when there are no children.
		foreach (Transform child in gameObject.transform) {
			return child.gameObject;
		}
		return null;
	}

	/// <summary>
	/// Sets the texture.
	/// </summary>
	/// <param name="gameObject">Game object.</param>
	/// <param name="texture">Texture.</param>
	public static void setTexture (GameObject gameObject, Texture texture)
	{
		// Every object in the hierarchy needs a renderer here, because this line has no null
		// check, unlike setAlpha.
		gameObject.renderer.material.mainTexture = texture;
		foreach (Transform child in gameObject.transform) {
			setTexture (child.gameObject, texture);
		}
	}

	/// <summary>
	/// Sets the alpha.
	/// </summary>
	/// <param name="gameObject">Game object.</param>
	/// <param name="alpha">Alpha.</param>
	public static void setAlpha (GameObject gameObject, float alpha)
	{
		// Objects without a renderer are skipped, but their children are still visited.
		if (null != gameObject.renderer) {
			Color color = gameObject.renderer.material.color;
			color.a = alpha;
			gameObject.renderer.material.color = color;
		}
		foreach (Transform child in gameObject.transform) {
			setAlpha (child.gameObject, alpha);
		}
	}
}
