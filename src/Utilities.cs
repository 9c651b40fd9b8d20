using UnityEngine;

/// <summary>
/// extra methods that help with utility type tasks 
/// </summary>
public class Utilities : MonoBehaviour
{
	/// <summary>
	/// Rotate vector3 by a given degree across a given axis.
	/// </summary>
	/// <returns>
	/// The vector3.
	/// </returns>
	/// <param name='vector'>
	/// Given vector3.
	/// </param>
	/// <param name='degrees'>
	/// Given a degree amount to rotate. (positive for clockwise, negative for counterclockwise)
	/// </param>
	/// <param name='axis'>
	/// Given a vector3 for the x,y,z arguements to assign it a pivot point.
	/// </param>
	public static Vector3 RotateVector3(Vector3 vector, float degrees, Vector3 axis)
	{
		Quaternion rotation = Quaternion.AngleAxis(degrees, axis);
		return rotation * vector;
	}
	
	/// <summary>
	/// Determines if num1 is approximate to num2
	/// </summary>
	/// <param name='num1'>
	/// Num1.
	/// </param>
	/// <param name='num2'>
	/// Num2.
	/// </param>
	public static bool IsApproximate(float num1, float num2)
	{
		// The margin is open on both ends: with num2 = 1, any num1 strictly between 0.999 and
		// 1.001 passes.
		return (num1 > num2-0.001 && num1 < num2+0.001);
	}
	
	/// <summary>
	/// Determines if v1 is approximate to v2.
	/// </summary>
	/// <param name='v1'>
	/// V1.
	/// </param>
	/// <param name='v2'>
	/// V2.
	/// </param>
	public static bool IsApproximateVec3(Vector3 v1, Vector3 v2)
	{
		// Each axis is checked on its own, so the match region is a box, not a sphere.
		return (IsApproximate(v1.x, v2.x) && 
		IsApproximate(v1.y, v2.y) && 
		IsApproximate(v1.z, v2.z));
	}
	
	/// <summary>
	/// Converts the screen coordinates of a vector2 to a normalized vector2.
	/// </summary>
	/// <returns>
	/// The screen point.
	/// </returns>
	/// <param name='v'>
	/// V.
	/// </param>
	public static Vector2 NormalizeScreenPoint(Vector2 v)
	{
		// This maps pixels to the 0..1 range, e.g. x = 480 on a 960-wide screen gives 0.5.
		v.x /= Screen.width;
		v.y /= Screen.height;
		return v;
	}
}
