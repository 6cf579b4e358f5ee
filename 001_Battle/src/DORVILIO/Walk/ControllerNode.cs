/*
 * Records the current map node and keeps static sets of open UI panels, so other code can ask
 * whether any UI is open. Node objects not named scene_ register themselves on Awake and OnEnable.
 * On Awake they also leave the walk room and hide remote players, and NPCs too unless the object
 * is a tutorial one. When one is destroyed, or a keyed UI closes, and no non-tutorial panel
 * remains, the local role's movement is reset and remote players and NPCs are shown again.
 * onOpenUI and onCloseUI do the same bookkeeping for panels named by string keys.
 */
using DORVILIO.Walk.Net;
using System.Collections.Generic;
using UnityEngine;

namespace DORVILIO.Walk
{
	public class ControllerNode : MonoBehaviour
	{
		public enum nodes
		{
			NoNode,
			Town1,
			Town2,
			Fight1
		}

		public enum types
		{
			NoNode,
			Town,
			Farm,
			Fight
		}

		public nodes nodeID;

		public types nodeType;

		/// <summary>
		/// Static, so the last node object to wake sets the value that all code reads.
		/// </summary>
		public static nodes curNode;

		public static types curType;

		private static Dictionary<Object, Object> openMenus = new Dictionary<Object, Object>();

		/// <summary>
		/// Same as openMenus but without objects whose name starts with "Tutorial"; only this set
		/// decides when remotes and characters are shown again.
		/// </summary>
		private static Dictionary<Object, Object> openNonTutorialMenus = new Dictionary<Object, Object>();

		private static Dictionary<string, string> openMenuKeys = new Dictionary<string, string>();

		private void Awake()
		{
			curNode = nodeID;
			curType = nodeType;
			// Objects named scene_ only set the current node and are never registered as panels.
			if (base.gameObject.name.StartsWith("scene_"))
			{
				return;
			}
			WalkServerAPI.LeaveRoom(del: false);
			// Unity calls OnEnable right after Awake, so addUI runs twice on first activation; the
			// ContainsKey guard keeps a single entry.
			addUI();
			WalkServerAPI.HideRemotes();
			// GameObject.ToString begins with the object's name, so this tests whether the name
			// starts with Tutorial.
			if (!base.gameObject.ToString().StartsWith("Tutorial"))
			{
				NPCCreater.Hide();
			}
		}

		private void addUI()
		{
			Object @object = base.gameObject;
			if (!openMenus.ContainsKey(@object))
			{
				openMenus.Add(@object, @object);
				if (!@object.ToString().StartsWith("Tutorial"))
				{
					openNonTutorialMenus.Add(@object, @object);
				}
			}
		}

		private void removeUI()
		{
			Object @object = base.gameObject;
			if (openMenus.ContainsKey(@object))
			{
				openMenus.Remove(@object);
			}
			if (openNonTutorialMenus.ContainsKey(@object))
			{
				openNonTutorialMenus.Remove(@object);
			}
		}

		private void Start()
		{
		}

		private void Update()
		{
		}

		private void OnEnable()
		{
			if (!base.gameObject.name.StartsWith("scene_"))
			{
				addUI();
			}
		}

		private void OnDisable()
		{
			if (!base.gameObject.name.StartsWith("scene_"))
			{
				removeUI();
			}
		}

		private void OnDestroy()
		{
			removeUI();
			// OnDestroy skips the scene_ name check, so destroying any node can trigger the
			// show-again step when no non-tutorial panel is left.
			if (openNonTutorialMenus.Count <= 0)
			{
				if (LocalRoleCreater.singleton != null)
				{
					LocalRoleCreater.singleton.initNode();
				}
				WalkServerAPI.ShowRemotes();
				NPCCreater.Show();
			}
		}

		public static bool inUI()
		{
			// Tutorial panels and keyed UIs both count here, unlike the show-again checks.
			if (openMenus.Count > 0 || openMenuKeys.Count > 0)
			{
				return true;
			}
			return false;
		}

		public static void onOpenUI(string key)
		{
			if (!openMenuKeys.ContainsKey(key))
			{
				openMenuKeys.Add(key, key);
			}
			WalkServerAPI.LeaveRoom(del: false);
			WalkServerAPI.HideRemotes();
		}

		public static void onCloseUI(string key)
		{
			if (openMenuKeys.ContainsKey(key))
			{
				openMenuKeys.Remove(key);
			}
			// Only object panels are checked, so remotes and NPCs come back even while other
			// string keys remain open.
			if (openNonTutorialMenus.Count <= 0)
			{
				if (LocalRoleCreater.singleton != null)
				{
					LocalRoleCreater.singleton.initNode();
				}
				WalkServerAPI.ShowRemotes();
				NPCCreater.Show();
			}
		}
	}
}
