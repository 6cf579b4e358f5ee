using UnityEngine;

/// <summary>
/// The Live2D scene's game controller: the camera its buttons hit-test touches with.
/// </summary>
public static class MyGameController
{
	public static Camera mainCamera
	{
		get { return Camera.main; }
	}
}
