using UnityEngine;

/// <summary>
/// Comparisons with a tolerance, and a random pick from an array.
/// </summary>
public static class ValueExtend
{
	public static bool AlmostEquals(this float a, float b, float precision)
	{
		return Mathf.Abs(a - b) <= precision;
	}

	public static bool AlmostEquals(this Vector2 a, Vector2 b, float precision)
	{
		return (a - b).sqrMagnitude <= precision * precision;
	}

	public static bool AlmostEquals(this Vector3 a, Vector3 b, float precision)
	{
		return (a - b).sqrMagnitude <= precision * precision;
	}

	public static bool Equals(this Vector3 v, float x, float y, float z)
	{
		return v.x == x && v.y == y && v.z == z;
	}

	/// <summary>
	/// precision is the angle in degrees.
	/// </summary>
	public static bool AlmostEquals(this Quaternion a, Quaternion b, float precision)
	{
		return Quaternion.Angle(a, b) <= precision;
	}

	public static T GetRandom<T>(this T[] array)
	{
		return M.Common.Util.Random.GetRandom<T>(array);
	}
}
