/*
 * Small static math helpers: a sign function and conversions between 2D direction vectors and
 * angles in degrees.
 */
using UnityEngine;

public class MathUtil
{
	public MathUtil ()
	{
	}
	
	/// <summary>
	/// Zero counts as positive and returns 1.
	/// </summary>
	public static int sign( double value ) {
		return value >= 0 ? 1 : -1;
	}
	
	// нормаль в угол 
	public static float noramlAngle( Vector2 normal ) {
	    // Returns degrees in [0, 360), counterclockwise from +x, for a unit normal; (-0.71, -0.71) gives 225.
	    if( normal.y <= 0 && normal.x >= 1) {
			// The axis checks return exact angles for unit vectors lying on an axis, before the
			// quadrant formulas below would divide by a zero component.
			return 0;
		}
		if( normal.y >= 1 && normal.x <= 0) {
			return 90;
		}
		if( normal.y <= 0 && normal.x <= -1) {
			return 180;
		}
		if( normal.y <= -1 && normal.x <= 0) {
			return 270;
		}

		// Each quadrant measures atan from the axis it starts at, then adds that axis's base
		// angle: (-0.5, 0.87) gives atan(0.5/0.87) ≈ 30, plus 90, for 120.
		if( normal.y > 0) {
			if( normal.x > 0 ) {
				return Mathf.Atan( normal.y / normal.x ) * 180 / Mathf.PI;
			} else {
				return Mathf.Atan( Mathf.Abs(normal.x) / normal.y ) * 180 / Mathf.PI + 90;
			}
		} else {
			if( normal.x > 0 ) {
				return Mathf.Atan( normal.x / Mathf.Abs(normal.y) ) * 180 / Mathf.PI + 270;
			} else {
				return Mathf.Atan( normal.y / normal.x ) * 180 / Mathf.PI + 180;
			}
		}
	}
	
	// угол в нормаль
	public static Vector2 normalVector( float angle ) {
		// Converts degrees to radians before taking cos and sin, so 90 gives approximately (0, 1).
		return new Vector2( Mathf.Cos( angle*Mathf.PI/180 ), Mathf.Sin( angle*Mathf.PI/180 ) );	
	}
}
