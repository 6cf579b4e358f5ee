// The side places the town takes the player to, as the start registers them beside the towns (Town.cs): the farm
// (scene_farm: FarmScene with its plots, each with the plant shown while a seed grows in it) and the treasure bay
// (scene_gulftreasure: the player's role walking as in a town, GulfTreasureChestContorller with the chest it copies
// for each chest of the bay, and the ground the chests stand on); both load with the town's UI scene "Main", whose
// farm button and farm menu ("Farm.Menu", a view of the town's containers shown over the farm with the top bar) are
// made here too; and the progress screens LoadManager shows while a place or a battle loads. Art is blank.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Places
{
	/// <summary>The farm's plots (farmid 1 to Plots).</summary>
	const int Plots = 6;

	public static void Register()
	{
		EngineHost.RegisterScene("scene_farm", 14, Farm);
		EngineHost.RegisterScene("scene_gulftreasure", 15, Bay);
	}

	/// <summary>The bundle loadmanager/resources: the progress screens LoadManager shows while a scene (a place, a
	/// battle) loads and while resources load.</summary>
	public static void LoadScreens()
	{
		EngineHost.RegisterAssetBundle("loadmanager/resources", new[] { "LoadScene", "LoadResources" }.ToDictionary(name => name, name => (Object)Progress(name)));
	}

	static GameObject Progress(string name)
	{
		var go = Kit.Prefab(name);
		Kit.Add(go, "UISliderController");
		Kit.Add(go, "LoadProgressUI", ("Progress", go), ("loadingObj", new Sprite[0]), ("defaultImgUrl", new string[0]));
		return go;
	}

	/// <summary>The farm: FarmScene with its plots and their plants.</summary>
	static void Farm()
	{
		var scene = Kit.Obj("FarmScene");
		Kit.Add(scene, "FarmScene", ("lands", Enumerable.Range(0, Plots).Select(i => Kit.Obj("Land" + i, scene).transform).ToArray()),
			("plants", Enumerable.Range(0, Plots).Select(i => Kit.Obj("Plant" + i, scene)).ToArray()));
	}

	/// <summary>The treasure bay: the player's walk as a town's (Town.Walk: camera, ControllerScene with the bay's room,
	/// the player's role), the camera over the bay looking down on it, and the chest controller with the chest it copies
	/// (a model for each of the four kinds of chest, the mark of a chest being fought over, its nav agent, the box a tap
	/// hits, the points on its right and left the role opens it from), the progress bar over the role as a chest opens,
	/// and the ground of the bay, which a tap hits too.</summary>
	static void Bay()
	{
		var camera = Town.Walk("gulftreasure", new Component[0]).transform;
		camera.position = new Vector3(0f, 8f, -10f);
		camera.LookAt(new Vector3(0f, 0f, 5f));
		var bay = Kit.Obj("GulfTreasureChestContorller");
		var chest = Kit.Obj("Chest", bay, false);
		chest.AddComponent<BoxCollider>().center = new Vector3(0f, 0.5f, 0f);
		var right = Kit.Obj("openPos", chest).transform;
		right.localPosition = new Vector3(1.5f, 0f, 0f);
		var left = Kit.Obj("openPosLeft", chest).transform;
		left.localPosition = new Vector3(-1.5f, 0f, 0f);
		Kit.Add(chest, "GulfTreasureChest", ("navMeshAgent", chest.AddComponent<UnityEngine.AI.NavMeshAgent>()), ("openPos", right), ("openPosLeft", left),
			("chests", Enumerable.Range(1, 4).Select(i => Kit.Obj("Chest" + i, chest)).ToArray()));
		var progress = Kit.Obj("RoleTopProgress", bay);
		var walk = Kit.Obj("walk", bay);
		var ground = walk.AddComponent<BoxCollider>();
		ground.center = new Vector3(0f, -0.05f, 0f);
		ground.size = new Vector3(60f, 0.1f, 60f);
		Kit.Add(bay, "GulfTreasureChestContorller", ("gulfTreasureChest", chest), ("roleTopProgress", progress),
			("uisliderController", Kit.Add(progress, "UISliderController")), ("mer", walk.AddComponent<MeshRenderer>()));
	}

	/// <summary>The farm's part of the town's UI: the farm button, and the farm menu (its seed, wish and leave buttons)
	/// in the top bar that the town shows over the farm, among the town's views (the normal container's).</summary>
	public static void TownUI(Component town)
	{
		var main = (MonoBehaviour)town;
		Kit.Tie(Kit.Obj("BtnFarm", town.gameObject), main, "OnClickEnterFarm");
		var top = (GameObject)Kit.Get(town, "m_TopBarPanel");
		top.transform.SetParent(((GameObject)Kit.Get(town, "m_ContainerNormal")).transform, false);
		var menu = Kit.Obj("Farm.Menu", top);
		menu.AddComponent<RectTransform>();
		menu.AddComponent<UIView>();
		Kit.Tie(Kit.Obj("BtnSeed", menu), main, "OnClickGotoFarmSeeds");
		Kit.Tie(Kit.Obj("BtnWish", menu), main, "OnClickGotoFarmWish");
		Kit.Tie(Kit.Obj("BtnLeave", menu), main, "OnClickLeaveFarm");
	}
}
