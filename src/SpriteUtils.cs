/*
 * Sets the tk2dSprite on an object to the sprite with the given name.
 */
using System;
using UnityEngine;

public class SpriteUtils
{
	public SpriteUtils ()
	{
	}
	
	public static void setSpriteByName( GameObject sprObject, String name ) {
		tk2dSprite spr = sprObject.GetComponent<tk2dSprite>();
		spr.spriteId = spr.GetSpriteIdByName(name);
	}
}
