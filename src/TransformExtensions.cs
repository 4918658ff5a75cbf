/*
 * Each method copies a Transform's Vector3 property, sets one axis and assigns the vector back,
 * since the getter returns a struct copy that alone would not change the Transform.
 */
using UnityEngine;

/// <summary>
/// Transform の座標・角度を1軸だけ変える
/// </summary>
public static class TransformExtensions {

	public static void SetLocalPositionX (this Transform t, float x) {
		Vector3 v = t.localPosition; v.x = x; t.localPosition = v;
	}
	public static void SetLocalPositionY (this Transform t, float y) {
		Vector3 v = t.localPosition; v.y = y; t.localPosition = v;
	}
	public static void SetLocalPositionZ (this Transform t, float z) {
		Vector3 v = t.localPosition; v.z = z; t.localPosition = v;
	}
	/// <summary>
	/// World space; the untouched axes are read back from the current rotation, so they may differ
	/// from values set earlier.
	/// </summary>
	public static void SetEulerAnglesY (this Transform t, float y) {
		Vector3 v = t.eulerAngles; v.y = y; t.eulerAngles = v;
	}
	public static void SetEulerAnglesZ (this Transform t, float z) {
		Vector3 v = t.eulerAngles; v.z = z; t.eulerAngles = v;
	}
	public static void SetLocalEulerAnglesY (this Transform t, float y) {
		Vector3 v = t.localEulerAngles; v.y = y; t.localEulerAngles = v;
	}
	public static void SetLocalEulerAnglesZ (this Transform t, float z) {
		Vector3 v = t.localEulerAngles; v.z = z; t.localEulerAngles = v;
	}
}
