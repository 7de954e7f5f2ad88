using UnityEngine;

public static class VectorUtils
{
    /// <summary>
    /// Angle in degrees, as MathUtil.noramlAngle gives it, of the direction from "to" towards
    /// "from": calculateAngle(player, enemy) points the enemy at the player.
    /// </summary>
    public static float calculateAngle(Vector3 from, Vector3 to)
    {
        return MathUtil.noramlAngle(new Vector2(from.x - to.x, from.y - to.y).normalized);
    }

    public static Vector3 SetX(this Vector3 vector, float x)
    {
        return new Vector3(x, vector.y, vector.z);
    }

    public static Vector3 SetY(this Vector3 vector, float y)
    {
        return new Vector3(vector.x, y, vector.z);
    }

    public static Vector3 SetZ(this Vector3 vector, float z)
    {
        return new Vector3(vector.x, vector.y, z);
    }
}
