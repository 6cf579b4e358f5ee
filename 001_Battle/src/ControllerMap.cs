/// <summary>
/// Which town map the player stands in; the town scene is loaded as "scene_" + curSence.
/// </summary>
public static class ControllerMap
{
	/// <summary>
	/// Set by ControllerScene, FirstInSceneRole and LocalRoleCreater, sent as "town" by WalkServerAPI.
	/// Starts at 1, the first town.
	/// </summary>
	public static int curSence = 1;
}
