/*
 * Holds two scene references assigned in the inspector and hands them out through getters.
 */
using UnityEngine;

public class SceneAnimationManager : MonoBehaviour {
	[SerializeField]
	private FirstInScene firstInScene;

	[SerializeField]
	private FirstInSceneTwo firstInSceneTwo;
	
	public FirstInScene GetFirstInScene() {
		return this.firstInScene;
	}

	public FirstInSceneTwo GetFirstInSceneTwo() {
		return this.firstInSceneTwo;
	}
}
