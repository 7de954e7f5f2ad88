/*
 * Static helpers for immediate-mode GUI: one fills a texture with a single color and draws it as a
 * box, and the other computes the smallest rectangle that encloses the screen rects of a set of
 * GUIElements.
 */
using System;
using UnityEngine;

public class GUIUtils
{
	
	public GUIUtils ()
	{
	}

	public static void RenderColoredRectangle(Rect rect, Color color) {
		// A new texture is built on every call and destroyed once drawn.
		Texture2D t = new Texture2D((int)rect.width, (int)rect.height);
		
		for (int i = 0; i < rect.width; i++) {
			for (int j = 0; j < rect.height; j++) {
				t.SetPixel(i, j, color);
			}
		}
		
		t.Apply ();
		
		GUIStyle gs = new GUIStyle();
		// A blank style on GUI.skin.box drops the default box frame and padding, so only the
		// texture shows; the assignment stays in the current skin for later GUI.Box calls.
		GUI.skin.box = gs;
		
		// Flips y from bottom-up to GUI's top-down coordinates: with a screen height of 600, y 100
		// and height 50, the box is drawn at y 450.
		Rect r = new Rect(rect.x, Screen.height- rect.y-rect.height, rect.width, rect.height);
		GUI.Box(r, t);
		UnityEngine.Object.Destroy(t);
	}
	
	public static Rect GetRectByGUIElements( GUIElement[] elements ) {
		// An empty array yields a zero rect; a null array throws here.
		if( elements.Length == 0 ) {
			return new Rect(0,0,0,0);	
		}
		
		Rect firstRect = elements[0].GetScreenRect();
		Vector2 min = new Vector2(firstRect.x, firstRect.y);
		Vector2 max = new Vector2(firstRect.x, firstRect.y);
		
		for (int i = 0; i < elements.Length; i++) {
			Rect bounds = elements[i].GetScreenRect();
			
			min.x = Math.Min(min.x, bounds.x);
			min.y = Math.Min(min.y, bounds.y);
	        max.x = Math.Max(max.x, bounds.x + bounds.width);
	        max.y = Math.Max(max.y, bounds.y + bounds.height);
		}
		
		return new Rect(min.x, min.y, max.x-min.x, max.y-min.y);
	}
	
}
