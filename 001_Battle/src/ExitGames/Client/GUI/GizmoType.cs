/*
 * Four gizmo shapes, as wire or solid spheres and cubes.
 */
namespace ExitGames.Client.GUI
{
	public enum GizmoType{
		WireSphere,
		Sphere,
		WireCube,
		Cube
	}
}
