using UnityEngine;

/// <summary>
/// Short setters for single axes of Transform, RectTransform and GameObject, so a caller does not
/// have to copy a vector out, change one value and write it back.
/// </summary>
public static class TransformExtend
{
	/// <summary>
	/// The RectTransform of a UI component (null when its transform is a plain Transform).
	/// </summary>
	public static RectTransform rectTransform(this Component self)
	{
		return self.transform as RectTransform;
	}

	public static void SetPositionX(this Transform t, float x)
	{
		Vector3 v = t.position;
		v.x = x;
		t.position = v;
	}

	public static void SetPositionY(this Transform t, float y)
	{
		Vector3 v = t.position;
		v.y = y;
		t.position = v;
	}

	public static void SetPositionZ(this Transform t, float z)
	{
		Vector3 v = t.position;
		v.z = z;
		t.position = v;
	}

	public static void SetLocalPositionX(this Transform t, float x)
	{
		Vector3 v = t.localPosition;
		v.x = x;
		t.localPosition = v;
	}

	public static void SetLocalPositionY(this Transform t, float y)
	{
		Vector3 v = t.localPosition;
		v.y = y;
		t.localPosition = v;
	}

	public static void SetLocalPositionZ(this Transform t, float z)
	{
		Vector3 v = t.localPosition;
		v.z = z;
		t.localPosition = v;
	}

	/// <summary>
	/// Scale 0 on x is how the UI hides a node while keeping its layout.
	/// </summary>
	public static void SetLocalScaleX(this Transform t, float x)
	{
		Vector3 v = t.localScale;
		v.x = x;
		t.localScale = v;
	}

	public static void SetEulerAnglesY(this Transform t, float y)
	{
		Vector3 v = t.eulerAngles;
		v.y = y;
		t.eulerAngles = v;
	}

	public static void SetEulerAnglesZ(this Transform t, float z)
	{
		Vector3 v = t.eulerAngles;
		v.z = z;
		t.eulerAngles = v;
	}

	public static void AddEulerAnglesY(this Transform t, float y)
	{
		Vector3 v = t.eulerAngles;
		v.y += y;
		t.eulerAngles = v;
	}

	/// <summary>
	/// A rotation given in the space of a 2D body: a body mirrored on x (negative lossy scale)
	/// turns it around y, so "forward" follows the side the body faces.
	/// </summary>
	public static Quaternion TransformRotateVector2D(this Transform t, Vector3 eulerAngles)
	{
		Quaternion q = Quaternion.Euler(eulerAngles);
		if (t.lossyScale.x < 0)
		{
			q = Quaternion.Euler(0, 180, 0) * q;
		}
		return t.rotation * q;
	}

	/// <summary>
	/// The position of t in the local space of the canvas (its anchored UI coordinates).
	/// </summary>
	public static Vector2 TransformToCanvasLocalPosition(this Transform t, Canvas canvas)
	{
		return canvas.transform.InverseTransformPoint(t.position);
	}

	/// <summary>
	/// Destroys every child.
	/// </summary>
	public static void Clear(this Transform t)
	{
		for (int i = t.childCount - 1; i >= 0; i--)
		{
			Object.Destroy(t.GetChild(i).gameObject);
		}
	}

	public static void SetAnchorPositionX(this RectTransform rt, float x)
	{
		Vector2 v = rt.anchoredPosition;
		v.x = x;
		rt.anchoredPosition = v;
	}

	public static void SetAnchorPositionY(this RectTransform rt, float y)
	{
		Vector2 v = rt.anchoredPosition;
		v.y = y;
		rt.anchoredPosition = v;
	}

	public static void AddAnchorPositionY(this RectTransform rt, float y)
	{
		Vector2 v = rt.anchoredPosition;
		v.y += y;
		rt.anchoredPosition = v;
	}

	public static void SetWdith(this RectTransform rt, float width)
	{
		rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
	}

	public static void SetHeight(this RectTransform rt, float height)
	{
		rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
	}

	public static void AddHeight(this RectTransform rt, float height)
	{
		rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rt.rect.height + height);
	}

	public static void SetSize(this RectTransform rt, float width, float height)
	{
		rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
		rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
	}

	/// <summary>
	/// Distance of the top edge below the top of the parent, for a node stretched between anchors.
	/// </summary>
	public static void SetTop(this RectTransform rt, float top)
	{
		Vector2 v = rt.offsetMax;
		v.y = -top;
		rt.offsetMax = v;
	}

	/// <summary>
	/// Master Audio name of a sound group of this object: dynamic groups carry the key of the
	/// object's DynamicGroupMasterAudioKey (here or above) after their name.
	/// </summary>
	public static string GetMasterAudioKeySound(this Transform t, string soundName)
	{
		DarkTonic.MasterAudio.DynamicGroupMasterAudioKey masterAudioKey = t.GetComponentInParent<DarkTonic.MasterAudio.DynamicGroupMasterAudioKey>();
		if (masterAudioKey == null || string.IsNullOrEmpty(masterAudioKey.key))
		{
			return soundName;
		}
		return soundName + masterAudioKey.key;
	}
}
