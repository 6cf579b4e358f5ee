/*
 * Creates and manages the local player's character in a walk scene and keeps it in step with
 * player data. Awake stores the static singleton, subscribes to dress, ride, title, name and pet
 * changes, and indexes the scene's NPC controllers by name. During the tutorial it also spawns the
 * scene animation manager. Start sets up the spawn points and calls CreateRole, whose callback
 * runs setRolePro to place the role, wire camera and navigation, enter the walk room and resume
 * any pending NPC trip. gotoNpc walks the role to an NPC in this scene, or flags the trip and
 * loads the NPC's scene so setRolePro finishes it after reload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DB;
using DORVILIO.Walk.Net;
using UnityEngine;

namespace DORVILIO.Walk
{
	public class LocalRoleCreater : BaseRoleCreater
	{
		/// <summary>
		/// Set in Awake and cleared in OnDestroy, so it is null between scenes.
		/// </summary>
		public static LocalRoleCreater singleton;

		public static bool isActiveSceneTwo;

		public static System.Action<object> callBack;

		private static NpcMissionVO npcMissionVo;

		public static string npcCopy;

		public CameraFollow cameraController;

		public Camera mainCamera;

		public RoleBorn defaultPos;

		public GameObject novicePos;

		public RemoteRoleCreater remoteCreater;

		public string sceneAnimationManagerUrl;

		public NPCCtrl[] npcCtrl;

		private Dictionary<string, NPCCtrl> npcCtrlAll = new Dictionary<string, NPCCtrl>();

		private string userName = string.Empty;

		private RoleBorn[] bornPosList;

		public GameObject copyInPos;

		private static string baseNpcId = string.Empty;

		[HideInInspector]
		public string TargetBornPosName;

		private bool isClear;

		private System.Action noviceCallBack;

		private PersonModel userRole;

		private Base_title baseTitle;

		private NavMove navMove;

		public bool isNpcCopy;

		public bool isInitRoleCopyPos;

		private FirstInScene firstInScene;

		private FirstInSceneTwo firstInSceneTwo;

		private SceneAnimationManager sceneAnimationManager;

		private static System.Action drg;

		private WalkServerAPI walkServerAPI = new WalkServerAPI();

		private void Awake()
		{
			singleton = this;
			DataPort.dress.onValueChanged += changeDress;
			DataPort.ride.OnRidedChange += ChangeRided;
			DataPort.title.onEquipChange += changeTitle;
			DataPort.user.onValueChanged += changeUserName;
			DataPort.pet.onValueChanged += changeRoleUp;
			InitNpcCtrl();
			if (TeachStepManage.IsTeach())
			{
				GameObject gameObject = LoadManager.GetBundleAsset<GameObject>("town/scene", sceneAnimationManagerUrl);
				if (gameObject != null)
				{
					gameObject = UnityEngine.Object.Instantiate(gameObject);
					sceneAnimationManager = gameObject.GetComponent<SceneAnimationManager>();
					firstInScene = sceneAnimationManager.GetFirstInScene();
					firstInSceneTwo = sceneAnimationManager.GetFirstInSceneTwo();
				}
			}
		}

		/// <summary>
		/// Dictionary.Add throws if two controllers share an npc_name.
		/// </summary>
		protected virtual void InitNpcCtrl()
		{
			if (npcCtrl == null)
			{
				return;
			}
			int num = npcCtrl.Length;
			for (int i = 0; i < num; i++)
			{
				npcCtrlAll.Add(npcCtrl[i].npc_name, npcCtrl[i]);
			}
		}

		private void changeRoleUp(User_pet obj)
		{
			// Acts only when the pet counts as the role and its phase is above 1. The URL is
			// urlSwf, an underscore and the phase, so phase 2 gives urlSwf_2, and it is applied
			// only when it differs from the current one.
			if (!(userRole == null) && obj.BGrow.GetPhaseUI > 1 && obj.IsRole() && obj.BasePet.urlSwf + "_" + obj.BGrow.GetPhaseUI != userRole.GetBodyPartEquipUrl())
			{
				userRole.SetBodyPartEquipUrl(obj.BasePet.urlSwf + "_" + obj.BGrow.GetPhaseUI);
				userRole.SetBodyDress(null);
			}
		}

		private void changeUserName(User obj)
		{
			if (!(userRole == null) && obj.name != userName)
			{
				userName = obj.name;
				userRole.SetPersonTopProperty(userName);
			}
		}

		private void changeTitle(Base_title obj = null)
		{
			if (!(userRole == null))
			{
				setTtile();
			}
		}

		private void ChangeRided()
		{
			changeRide(null);
		}

		private void changeRide(User_ride obj)
		{
			// Rapid changes are merged: while a changeRideT call is pending, further changes queue
			// nothing, and one refresh runs 0.1 s after the first change.
			if (!(userRole == null) && !IsInvoking("changeRideT"))
			{
				Invoke("changeRideT", 0.1f);
			}
		}

		private void changeRideT()
		{
			if (!(userRole == null))
			{
				if (DataPort.user.Role.UserRide == null)
				{
					userRole.ChangeRideModel(string.Empty);
				}
				else
				{
					userRole.ChangeRideModel(DataPort.user.Role.UserRide.BaseRide.urlSwf);
				}
				CancelInvoke("changeRideT");
			}
		}

		private void changeDress(User_dress obj)
		{
			// Same merging as the ride: one changeDressT runs 0.1 s after the first dress change.
			if (!(userRole == null) && !IsInvoking("changeDressT"))
			{
				Invoke("changeDressT", 0.1f);
			}
		}

		private void changeDressT()
		{
			if (!(userRole == null))
			{
				userRole.SetBodyDress();
				CancelInvoke("changeDressT");
			}
		}

		private void Start()
		{
			bornPosList = GetComponentsInChildren<RoleBorn>();
			for (int i = 0; i < bornPosList.Length; i++)
			{
				// All child spawn points are set to Transform first, so defaultPos ends as Born
				// even if it is one of the children.
				bornPosList[i].type = BornPosType.Transform;
			}
			defaultPos.type = BornPosType.Born;
			walkServerAPI.InitEventListener();
			CreateRole();
		}

		public void CreateRole()
		{
			// setRolePro runs from the creation callback once the model exists; a later call
			// reuses the existing role and only redoes setRolePro.
			if (userRole == null)
			{
				PersonModel.CreatePersonModelWalk(DataPort.user.Role, base.transform, _isUI: false, delegate(PersonModel pm)
				{
					userRole = pm;
					setRolePro();
				});
			}
			else
			{
				setRolePro();
			}
		}

		public void sceneMorning(System.Action _noviceCallBack = null)
		{
			noviceCallBack = _noviceCallBack;
			StartCoroutine(SceneMorning());
		}

		private IEnumerator SceneMorning()
		{
			// Polls once per frame until CreateRole's callback has set userRole, so tutorial steps
			// may be called before the role exists.
			while (userRole == null)
			{
				yield return null;
			}
			userRole.transform.position = novicePos.transform.position;
			userRole.transform.rotation = novicePos.transform.rotation;
			userRole.gameObject.SetActive(value: false);
			mainCamera.enabled = false;
			NPCCreater.Hide();
		}

		public void sceneChange()
		{
			StartCoroutine(SceneChange());
		}

		private IEnumerator SceneChange()
		{
			while (userRole == null)
			{
				yield return null;
			}
			if (ControllerScene.curSceneType == "scene_1")
			{
				userRole.gameObject.SetActive(value: false);
				mainCamera.enabled = false;
				firstInScene.ChangeScene();
				UIController.instance.SetUICameraActive(active: false);
				isActiveSceneTwo = true;
				remoteCreater.gameObject.SetActive(value: false);
			}
		}

		public void sceneTwo(System.Action _noviceCallBack = null)
		{
			noviceCallBack = _noviceCallBack;
			StartCoroutine(SceneTwo());
		}

		private IEnumerator SceneTwo()
		{
			while (userRole == null)
			{
				yield return null;
			}
			if (ControllerScene.curSceneType == "scene_2")
			{
				userRole.transform.position = novicePos.transform.position;
				userRole.transform.rotation = novicePos.transform.rotation;
				userRole.gameObject.SetActive(value: false);
				mainCamera.enabled = false;
				firstInSceneTwo.InScene();
				NPCCreater.Hide();
			}
		}

		public void setNoviceRole()
		{
			mainCamera.enabled = true;
			userRole.gameObject.SetActive(value: true);
			// The callback is cleared after one call, so a later setNoviceRole does not repeat it.
			if (noviceCallBack != null)
			{
				noviceCallBack();
				noviceCallBack = null;
			}
			UIController.instance.SetUICameraActive(active: true);
			NPCCreater.Show();
		}

		public void setNoviceRoleSceneT()
		{
			mainCamera.enabled = true;
			userRole.gameObject.SetActive(value: true);
			Vector3 localScale = userRole.transform.localScale;
			// Negating the x scale mirrors the role to face the other way after the second
			// tutorial scene.
			localScale.x *= -1f;
			userRole.transform.localScale = localScale;
			userRole.SetTopProDir();
			UIController.instance.SetUICameraActive(active: true);
			isActiveSceneTwo = false;
			if (noviceCallBack != null)
			{
				noviceCallBack();
				noviceCallBack = null;
			}
			NPCCreater.Show();
		}

		public void UpdateBornPos()
		{
			int num = bornPosList.Length;
			for (int i = 0; i < num; i++)
			{
				bornPosList[i].UpdateRole();
			}
		}

		private void setRolePro()
		{
			navMove = userRole.GetComponent<NavMove>();
			navMove.creater = this;
			navMove.remoteCreater = remoteCreater;
			foreach (RoleBorn roleBorn in bornPosList)
			{
				roleBorn.IsLeave = true;
			}
			// After a fight the role goes to the copy entry point instead; inCityType is reset to
			// NORMAL so the next creation uses the usual spawn.
			if (MainController.inCityType == InCityType.FIGHT)
			{
				if (copyInPos == null)
				{
					copyInPos.transform.position = bornPosList[1].transform.position;
				}
				setRolePos();
				MainController.inCityType = InCityType.NORMAL;
			}
			else if (ControllerScene.curSceneType == "scene_2" || ControllerScene.curSceneType == "scene_3")
			{
				// Spreads arrivals along world x: a roll of 5 plus a defaultPos x scale of 1 puts
				// the role 6 units right of the spawn.
				float num = UnityEngine.Random.Range(1f, 13.5f);
				Debug.Log(num);
				Vector3 vector = new Vector3(num + defaultPos.transform.localScale.x, 0f, 0f);
				userRole.transform.position = defaultPos.transform.position + vector;
			}
			else
			{
				userRole.transform.position = defaultPos.transform.position;
			}
			RoleBorn[] array2 = bornPosList;
			for (int i = 0; i < array2.Length; i++)
			{
				array2[i].Init(userRole);
				array2[i].creater = this;
			}
			cameraController.targetObject = userRole;
			navMove.screenCamera = mainCamera;
			userRole.SetPersonTopProperty(DataPort.user.data.name);
			setTtile();
			// isActiveSceneTwo is set by SceneChange in scene_1, so arriving in scene_2 from there
			// continues the tutorial with the main mission.
			if (ControllerScene.curSceneType == "scene_2" && isActiveSceneTwo)
			{
				sceneTwo(delegate
				{
					MainController.instance.OnClickMainMission(null);
				});
			}
			userRole.SetAgent();
			// The room is entered with the start position, which is then broadcast so other
			// players see the role where it spawned.
			WalkData walkData = new WalkData { position = userRole.transform.position };
			WalkServerAPI.EnterRoom(walkData, new EquieData());
			WalkServerAPI.BroadcastMoveData(walkData);
			// A trip flagged by gotoNpc before a scene load resumes here, once the new scene's
			// role and NPC index exist.
			if (isChangeSceneGotoNpc)
			{
				gotoNpcT();
				isChangeSceneGotoNpc = false;
			}
		}

		public void setRolePos()
		{
			if (!(singleton == null) && !(singleton.userRole == null) && !isInitRoleCopyPos)
			{
				// The 1 to 5.5 offset is multiplied by copyInPos's x scale, so a roll of 2 with
				// scale -1 puts the role 2 units to the left.
				Vector3 vector = new Vector3(UnityEngine.Random.Range(1f, 5.5f) * copyInPos.transform.localScale.x, 0f, 0f);
				if (userRole != null)
				{
					userRole.transform.position = copyInPos.transform.position + vector;
				}
				isInitRoleCopyPos = true;
			}
		}

		public void SetStopMove()
		{
			userRole.SetAction("Idle", isAction: false);
			userRole.SetStopMove();
		}

		private void setTtile()
		{
			baseTitle = DataPort.title.GetUserSpecialEquipTitle();
			// The title is sent as its id in text, or 0 when no special title is equipped.
			int num = ((baseTitle == null) ? 0 : baseTitle.id);
			userRole.SetPersonTtile(string.Empty + num);
		}

		/// <summary>
		/// Static, so the flag survives the scene reload that gotoNpc triggers.
		/// </summary>
		public static bool isChangeSceneGotoNpc;

		public void gotoNpc(string _baseNpcId, NpcMissionVO _npcMissionVo = null, System.Action<object> _callBack = null)
		{
			baseNpcId = _baseNpcId;
			npcMissionVo = _npcMissionVo;
			callBack = _callBack;
			// Doubling single quotes keeps the id inside one SQL string literal.
			Base_npc base_npc = M.BaseISingleton<DBManager>.I.DBH.SelectFirstDB<Base_npc>("base_npc", "nid = '" + (baseNpcId ?? string.Empty).Replace("'", "''") + "'");
			if (!(base_npc == null))
			{
				// An NPC that is not in this scene sends the player to the NPC's scene; the trip
				// resumes in setRolePro.
				if (npcCtrlAll == null || !npcCtrlAll.ContainsKey(baseNpcId))
				{
					isChangeSceneGotoNpc = true;
					ControllerMap.curSence = base_npc.scene;
					MainController.loadMainScene();
				}
				else if (userRole != null)
				{
					// While the RideDressUp panel is open the walk starts after a 0.5 s delay
					// rather than at once.
					UIView uIView = UIViewManager.FindPanel("RideDressUp");
					if (uIView != null)
					{
						gotoNpc();
					}
					else
					{
						gotoNpcT();
					}
				}
			}
		}

		public void gotoNpc()
		{
			if (!IsInvoking("gotoNpcT"))
			{
				Invoke("gotoNpcT", 0.5f);
			}
		}

		private void gotoNpcT()
		{
			navMove.isTargetNPC = true;
			Vector3 vector = Vector3.zero;
			vector = npcCtrlAll[baseNpcId].talkTarget.position;
			navMove.target_npc = npcCtrlAll[baseNpcId];
			// isClear allows clearNpcData to run once for this trip.
			singleton.isClear = true;
			// A role already within limitMinDistance of the talk point finishes the trip at once
			// and fires the callback without moving.
			if (Vector3.Distance(vector, navMove.agent.transform.position) < navMove.limitMinDistance)
			{
				clearNpcData();
			}
			else
			{
				userRole.SetShowAutoMove(_type: true);
				navMove.agent.SetDestination(vector);
			}
			navMove.isWalking = false;
		}

		public void initNode()
		{
			if (!(singleton == null) && !(singleton.userRole == null))
			{
				navMove.InitMoveData();
			}
		}

		public void clearNpcData(bool isInterrupt = false)
		{
			// Runs at most once per trip, because isClear is reset, and never while isNpcCopy is
			// set.
			if (!(singleton == null) && isClear && !isNpcCopy)
			{
				isClear = false;
				if (isInterrupt)
				{
					callBack = null;
					baseNpcId = string.Empty;
					npcMissionVo = null;
					return;
				}
				if (callBack != null)
				{
					// The callback receives the mission data, which is null when gotoNpc got none.
					callBack(npcMissionVo);
					callBack = null;
				}
				if (baseNpcId != string.Empty)
				{
					baseNpcId = string.Empty;
				}
				if (npcMissionVo != null)
				{
					npcMissionVo = null;
				}
			}
		}

		public void stopUserRole()
		{
			if (!(singleton == null) && !(singleton.userRole == null))
			{
				clearNpcData(isInterrupt: true);
				// SetDestination requires an active agent on the navmesh; aiming it at the role's
				// own position halts the current walk.
				if (!(navMove == null) && !(navMove.agent == null) && navMove.agent.isActiveAndEnabled && navMove.agent.isOnNavMesh)
				{
					navMove.agent.SetDestination(userRole.transform.position);
				}
			}
		}

		public void SetShowHidePlayer(bool _type)
		{
			remoteCreater.gameObject.SetActive(_type);
		}

		private void OnDestroy()
		{
			DataPort.dress.onValueChanged -= changeDress;
			DataPort.ride.OnRidedChange -= ChangeRided;
			DataPort.title.onEquipChange -= changeTitle;
			DataPort.user.onValueChanged -= changeUserName;
			DataPort.pet.onValueChanged -= changeRoleUp;
			walkServerAPI.CleanEventListener();
			// Nulling the index makes gotoNpc take its scene-load branch if called on this object
			// after destruction.
			npcCtrlAll = null;
			singleton = null;
		}
	}
}
