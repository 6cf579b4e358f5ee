/*
 * Drives the loading and opening of a normal battle. OnEnter starts StartFight, a coroutine that
 * spawns player roles, early enemies, traps and own-side buildings while raising the load
 * progress. It then plays the opening in a fixed order of tips, warnings, scene and camera intros,
 * spawns the remaining enemies and starts every role. Last, it switches the owner's state machine
 * to START. The helpers share no fields and pass data through static GameInfo lists and
 * singletons; each wait polls a flag once per frame, so a flag that never clears stalls the
 * opening.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Battle
{
	public class State_InGame_NormalBattle : State<InGameManager>
	{
		float curTime;

		public State_InGame_NormalBattle() { }

		/// <summary>
		/// These read through InGameManager.I on every access, so they always follow the manager's
		/// current fightEntrance rather than one captured on entry.
		/// </summary>
		FightEntrance fightEntrance { get { return InGameManager.I.fightEntrance; } }
		FightUI fightUI { get { return fightEntrance.fightUI; } }
		CameraManager cameraManager { get { return fightEntrance.cameraManager; } }

		/// <summary>
		/// OnEnter returns at once; the opening runs over later frames inside the coroutine, which
		/// ends by changing the state itself.
		/// </summary>
		public override void OnEnter()
		{
			base.OnEnter();
			StartCoroutine(StartFight());
		}

		void LogTime(string info)
		{
		}

		IEnumerator StartFight()
		{
			LogTime("StartFight");
			// Waiting on each nested coroutine keeps the steps in order; player roles take 10
			// points of load progress, and AfterAddRole runs only after all of them exist.
			yield return StartCoroutine(InitRole(GameInfo.listRole, 10));
			Owner.AfterAddRole();
			LogTime("listRole");
			// Only enemies marked isInitBeforeWarning are spawned here, taking 10 progress points;
			// the rest are spawned after the opening tips.
			if (GameInfo.fightSType.config.defaultFirstEnemy)
			{
				yield return StartCoroutine(InitEnemy(GameInfo.listEnemy, 10, true));
				LogTime("listEnemy");
			}
			yield return StartCoroutine(InitTrap(GameInfo.listTrap, 5));
			LogTime("listTrap");
			yield return StartCoroutine(InitSelfBuildings(GameInfo.listSelfBuildings, 5));
			LogTime("listSelfBuildings");
			// Wave and part start at 0 unless a tower fight resumes from its saved position; wave
			// is reused later when recording the tower's current wave.
			int wave = 0;
			int part = 0;
			if (GameInfo.fightSType.isTower)
			{
				wave = GameInfo.fightSType.fightStartTower.wave;
				part = GameInfo.fightSType.fightStartTower.part;
			}
			FightWaveManager.I.InitWavePart(wave, part);

			if (GameInfo.fightSType.isPve && FightCopyTopUI.IsValid())
			{
				FightCopyTopUI.I.ViewInfo();
			}
			// Loading counts as finished from here: music starts, the progress bar closes and the
			// tutorial receives EndLoadUI.
			FightSoundManager.PlayBgm(true);
			ChangePlay.FightChangePlay.I.EndLoadProgress();
			if(LayerM.LayerManager.valid)
			{
				LayerM.LayerManager.I.UpdateLayer();
			}
			FightTeachManager.OnTarget(FightTeachType.EndLoadUI);
			LogTime("EndLoadUI");
			LogTime("GetRolePreb");
			// Holds the loading UI until RoleEffPreb reports it may end; isLoadingFight stays true
			// until then.
			while (!RoleEffPreb.I.canEndLoadUI)
			{
				yield return null;
			}
			LogTime("GetRolePreb2");
			GameInfo.isLoadingFight = false;
			InGameManager.I.EndLoadUI();

			RoleEffPreb.I.endLoadUI = true;
			// Without a login, outside demo fights, the scene closes and the coroutine stops, so
			// the state never reaches START.
			if (!VelvaRaSDK.isLogin && !GameInfo.fightSType.isDemo)
			{
				GameInfo.CloseBattleScene(true);
				VelvaRaSDK.Instance.logout(true);
				yield break;
			}

			cameraManager.SetCamera(CameraType.FightStart);

			// A fight resumed from saved data first shows the scene-over tip and waits for it to
			// finish.
			if (GameInfo.isUseLastData)
			{
				FightWaveTip.I.View(new WaveTipVo_sceneOver(false), null);
				while (!FightWaveTip.I.isEnd)
				{
					yield return null;
				}
			}

			if (GameInfo.fightSType.isTower)
			{
				// The layer shown comes from the base_copyActivity_tower row whose id is the
				// current tower id.
				WaveTipVo_layer fwv = FightWaveTip.Json2Vo(WaveTipType.Layer) as WaveTipVo_layer;
				Base_copyActivityTower tower = DB.DBManager.I.DBH.SelectFirstDB<Base_copyActivityTower>(
						 "base_copyActivity_tower", "id=" + GameInfo.fightSType.fightStartTower.towerid);
				fwv.layer = tower.layer;
				FightWaveTip.I.View(fwv, null);
				while (!FightWaveTip.I.isEnd)
				{
					yield return null;
				}
			}

			// First-boss fights play the warning effect here and wait for it.
			if (isWarningInStart)
			{
				Warning.Init(fightUI.transform);
				while (Warning.playing)
				{
					yield return null;
				}
			}
			if (GameInfo.fightSType.isPve)
			{
				FightStartPve fs = GameInfo.fightSType.fightStartType as FightStartPve;
				if (fs.curFight.sceneAppearVo != null)
				{
					// The camera animator and the scene clip are each optional. The camera tween
					// is waited out first, then the loop below waits for whichever of the two was
					// started.
					bool isCameraAnimator = !string.IsNullOrEmpty(fs.curFight.sceneAppearVo.cameraAnimator);
					if (isCameraAnimator)
					{
						CameraManager.I.CameraAnimatorInAppear(fs.curFight.sceneAppearVo.cameraAnimator,fs.curFight.sceneAppearVo.pos);
						while (CameraManager.I.isTweenToAnimator)
						{
							yield return null;
						}
					}

					bool isSceneAppear = !string.IsNullOrEmpty(fs.curFight.sceneAppearVo.sceneAppear);
					if (isSceneAppear)
					{
						FightScene.I.Play(fs.curFight.sceneAppearVo.sceneAppear);
					}
					while ((isSceneAppear && !FightScene.I.isEnd) || (isCameraAnimator && CameraManager.I.usingCameraAnimator))
					{
						yield return null;
					}
				}
			}

			// This call is not awaited. With percent 0, InitEnemy never yields between adds, and
			// the tower path adds all enemies before its one yield. So every remaining enemy
			// exists before EndInitEnemy, whose tutorial step moves the opponents.
			StartCoroutine(InitEnemy(GameInfo.listEnemy, 0));
			FightTeachManager.OnTarget(FightTeachType.EndInitEnemy);

			if (GameInfo.fightSType.isTower)
			{
				FightTypeTower.SetCurWaveRoleVo(true, wave, GameInfo.listEnemy);
			}
			// Waits for as long as BoarUITip reports IsFightStart.
			BoarUITip.Init(fightUI.transform);
			while (BoarUITip.IsFightStart)
			{
				yield return null;
			}

			if (GameInfo.fightSType.isTowerDefense)
			{
				FightMissionTip.Init(fightUI.transform);
			}
			GameInfo.resraint.SetRestraint2();
			// The normal zoom frames up to four flagged opponents for 1.5 s, then the flagged
			// own-side roles for 1.5 s, 3 s in all, before the restraint delay.
			if (isCommonZoom)
			{
				CameraForEnemys();
				yield return new WaitForSeconds(1.5f);
				CameraForRole();
				yield return new WaitForSeconds(1.5f);
			}
			yield return new WaitForSeconds(GameInfo.resraint.GetDelayTime());
			// A queued role change runs before roles start, so replaced roles are already removed
			// when RolesStart runs.
			if (FightChangeManage.IsChange)
			{
				yield return StartCoroutine(ChangeRole());
			}
			yield return StartCoroutine(AutoTip());
			// Without a first-boss warning, roles start here, before the boss intro; the
			// RolesStart call below runs in every case, so this branch starts them twice.
			if(!isWarningInStart)
			{
				RolesStart();
			}
			// Only the first opponent whose data is a boss gets the intro: it becomes a camera
			// target, plays its start animation, and the loop waits for that before stopping.
			for (int i = 0; i < GameInfo.OpponentStageObjects.All.Count; i++)
			{
				RoleBase _role = GameInfo.OpponentStageObjects.All[i];
				if (_role.Data.IsBoss)
				{
					cameraManager.AddShowTarget(_role);
					_role.StartSelet(true);
					while (_role.isInStartAnimation)
					{
						yield return null;
					}
					break;
				}
			}
			RolesStart();
			if (GameInfo.fightSType.isTowerRune)
			{
				GameInfo.fightSType.fightStartTowerRune.typeData.OnFightStart();
			}
			// isStartFight, the onStartControl callback and the switch to START come last, after
			// every role has started.
			FightEndManager.I.InitData();
			GameInfo.isStartFight = true;
			if (GameInfo.onStartControl != null)
			{
				GameInfo.onStartControl();
			}
			Owner.m_StateManager.Change(InGameManager.State.START);
		}

		/// <summary>
		/// True for first-boss fights, which get the warning opening instead of the normal zoom.
		/// </summary>
		bool isWarningInStart
		{
			get
			{
				return GameInfo.IsFristBoss;
			}
		}

		/// <summary>
		/// Needs startZoom and excludes first-boss fights, so the zoom never combines with the
		/// warning.
		/// </summary>
		bool isCommonZoom
		{
			get
			{
				return !GameInfo.IsFristBoss && GameInfo.startZoom;
			}
		}

		/// <summary>
		/// Spreads percent evenly over the roles, one role per frame: 10 points over 4 roles adds
		/// 2.5 per role. A null or empty list adds the whole share at once. Only the first role is
		/// added with the true flag.
		/// </summary>
		IEnumerator InitRole(List<FightRoleVo> list, float percent)
		{
			if (list == null || list.Count == 0)
			{
				if (InGameManager.loadProgressInfo != null) InGameManager.loadProgressInfo.SetCustomProgress(InGameManager.loadProgressInfo.CurrentProcress + percent);
				yield break;
			}
			float everyP = percent / list.Count;
			for (int i = 0; i < list.Count; i++)
			{
				Owner.AddRole(list[i], i == 0);
				if (InGameManager.loadProgressInfo != null) InGameManager.loadProgressInfo.SetCustomProgress(InGameManager.loadProgressInfo.CurrentProcress + everyP);
				yield return null;
			}
		}

		/// <summary>
		/// Adds either the enemies marked for the early pass (isInitInStart true) or the others,
		/// never both. Tower fights that are not new rebuild their enemies from the save instead,
		/// and only in the later pass.
		/// </summary>
		IEnumerator InitEnemy(List<FightRoleVo> list, float percent, bool isInitInStart = false)
		{
			if (GameInfo.fightSType.isTower && !GameInfo.fightSType.fightStartTower.isNew)
			{
				if (!isInitInStart)
					yield return StartCoroutine(InitEnemyTower());
			}
			else
			{
				if (list == null || list.Count == 0)
				{
					if (InGameManager.loadProgressInfo != null) InGameManager.loadProgressInfo.SetCustomProgress(InGameManager.loadProgressInfo.CustomProgress + percent);
					yield break;
				}

				// index first counts the matching entries, then numbers each spawned one among
				// them. For A, B, C with A and C marked early, the early pass adds A at 0 and C at
				// 1.
				int index = 0;
				for (int a = 0; a < list.Count; a++)
				{
					if (list[a].isInitBeforeWarning == isInitInStart)
					{
						index++;
					}
				}

				float everyP = percent / index;
				index = 0;
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i].isInitBeforeWarning != isInitInStart)
						continue;

					// The last argument is false only for bosses spawned in the later pass.
					Owner.AddEnemy(list[i], index, false, true, !list[i].IsBoss || list[i].isInitBeforeWarning);
					index++;
					// A zero share spawns the whole batch without yielding.
					if (percent != 0)
						yield return null;
				}
			}
		}

		/// <summary>
		/// Restores a saved tower wave. Each saved entry takes the first enemy of the saved wave
		/// with the same partWave and part, and that enemy is kept as a clone. The clone carries
		/// the saved hp ratio times maxHp (0.5 of 2000 gives 1000), posId 2 and isAppear false.
		/// </summary>
		IEnumerator InitEnemyTower()
		{
			int wave = GameInfo.fightSType.fightStartTower.wave;
			int part = 0;
			List<FightRoleVo> roles = new List<FightRoleVo>();
			for (int a = 0, b = GameInfo.fightSType.fightStartTower.enemys.Count; a < b; a++)
			{
				FightTTEnemyVo item = GameInfo.fightSType.fightStartTower.enemys[a];
				List<FightRoleVo> enemies = FightWaveManager.I.GetPartData(wave, item.part).fightRoleVo;
				part = Mathf.Max(part, item.part);
				for (int c = 0, d = enemies.Count; c < d; c++)
				{
					if (enemies[c].partWave == item.partWave && enemies[c].part == item.part)
					{
						// These fields are set on the wave data's own entry before it is cloned.
						enemies[c].hp = item.hp * enemies[c].maxHp;
						enemies[c].posId = 2;
						enemies[c].isAppear = false;
						roles.Add(enemies[c].Clone(true));
						break;
					}
				}
			}

			// The rebuilt list replaces GameInfo.listEnemy, so the tower wave record made after
			// spawning gets the restored enemies.
			GameInfo.listEnemy = roles;
			for (int a = 0; a < roles.Count; a++)
			{
				Owner.AddEnemy(roles[a], a, false, true, true);
			}

			yield return null;
		}

		/// <summary>
		/// Traps are numbered from 1 because index is raised before each add; progress is shared
		/// evenly, one trap per frame.
		/// </summary>
		IEnumerator InitTrap(List<FightRoleVo> list, float percent)
		{
			if (list == null || list.Count == 0)
			{
				if (InGameManager.loadProgressInfo != null) InGameManager.loadProgressInfo.SetCustomProgress(InGameManager.loadProgressInfo.CustomProgress + percent);
				yield break;
			}

			int index = 0;
			float everyP = percent / list.Count;
			for (int i = 0; i < list.Count; i++)
			{
				index++;
				Owner.AddTrap(list[i], index);
				if (InGameManager.loadProgressInfo != null) InGameManager.loadProgressInfo.SetCustomProgress(InGameManager.loadProgressInfo.CurrentProcress + everyP);
				yield return null;
			}
		}

		/// <summary>
		/// Same per-frame pattern as InitTrap, but each entry is added with its zero-based list
		/// position.
		/// </summary>
		IEnumerator InitFriendEnemys(List<FightRoleVo> list, float percent)
		{
			if (list == null || list.Count == 0)
			{
				if (InGameManager.loadProgressInfo != null) InGameManager.loadProgressInfo.SetCustomProgress(InGameManager.loadProgressInfo.CurrentProcress + percent);
				yield break;
			}

			int index = 0;
			float everyP = percent / list.Count;
			for (int i = 0; i < list.Count; i++)
			{
				index++;
				Owner.AddFriendEnemys(list[i], i);
				if (InGameManager.loadProgressInfo != null) InGameManager.loadProgressInfo.SetCustomProgress(InGameManager.loadProgressInfo.CustomProgress + everyP);
				yield return null;
			}
		}

		/// <summary>
		/// Adds own-side buildings through AddFriendEnemys with zero-based positions, one per
		/// frame, sharing percent evenly.
		/// </summary>
		IEnumerator InitSelfBuildings(List<FightRoleVo> list, float percent)
		{
			if (list == null || list.Count == 0)
			{
				if (InGameManager.loadProgressInfo != null) InGameManager.loadProgressInfo.SetCustomProgress(InGameManager.loadProgressInfo.CustomProgress + percent);
				yield break;
			}

			int index = 0;
			float everyP = percent / list.Count;
			for (int i = 0; i < list.Count; i++)
			{
				index++;
				Owner.AddFriendEnemys(list[i], i);
				if (InGameManager.loadProgressInfo != null) InGameManager.loadProgressInfo.SetCustomProgress(InGameManager.loadProgressInfo.CustomProgress + everyP);
				yield return null;
			}
		}
		/// <summary>
		/// Replaces the camera targets with at most four opponents flagged zoomInFirstWave, taken
		/// in list order.
		/// </summary>
		void CameraForEnemys()
		{
			int maxShow = 4;
			cameraManager.CleanShowTarget();
			for (int i = 0; i < GameInfo.OpponentStageObjects.All.Count; i++)
			{
				if (maxShow == 0)
				{
					break;
				}
				RoleBase _role = GameInfo.OpponentStageObjects.All[i];
				if (_role.Data.zoomInFirstWave)
				{
					cameraManager.AddShowTarget(_role);
					maxShow--;
				}
			}
		}
		/// <summary>
		/// Replaces the camera targets with every own-side role flagged zoomInFirstWave, with no
		/// cap.
		/// </summary>
		void CameraForRole()
		{
			cameraManager.CleanShowTarget();
			for (int i = 0; i < GameInfo.SelfSideStageObjects.All.Count; i++)
			{
				RoleBase _role = GameInfo.SelfSideStageObjects.All[i];
				if (_role.Data.zoomInFirstWave)
				{
					cameraManager.AddShowTarget(_role);
				}
			}
		}

		/// <summary>
		/// helpList is read at the same index as listMyChange. After the effect and a 1 s wait,
		/// each change builds role data and spawns a new role at the chosen position. It then
		/// records which role was replaced, keyed by the new object's hash code. AfterAddRole runs
		/// once at the end.
		/// </summary>
		IEnumerator ChangeRole()
		{
			List<GameInfo.HelpRole> helpList = GameInfo.ChangeLowstRole(FightChangeManage.listMyChange);
			GameObject gobj = LoadManager.GetBundleAsset<GameObject>("fight/eff", "ChangeRole");
			FightChangeManage.ShowChangeEff(true, helpList);
			yield return new WaitForSeconds(1f);

			for (int i = 0, imax = FightChangeManage.listMyChange.Count; i < imax; i++)
			{
				RoleBase _role = null;
				// The default is a copy of the main player's data with its own propertyOrg copy;
				// it is kept when keepPro is 2 or when no role is replaced.
				FightRoleVo fvo = FightEntrance.MainPlayer.Data.Clone(false);
				fvo.propertyOrg = FightEntrance.MainPlayer.Data.propertyOrg.Copy();
				bool isLeader = false;
				Vector3 pos = Vector3.zero;
				// A targeted change with no role r is a leader change: nothing is replaced.
				// keepPro 0 or 1 takes the target role's data, while 2 keeps the main player's
				// copy but still replaces the target.
				if (helpList[i].c.IsTraget)
				{
					if (helpList[i].r == null)
					{
						isLeader = true;
					}
					switch (helpList[i].c.keepPro)
					{
						case 0:
						case 1:
							if (!isLeader)
							{
								_role = helpList[i].r;
								fvo = _role.Data.Clone(false);
								fvo.propertyOrg = _role.Data.propertyOrg.Copy();
							}
							break;
						case 2:
							_role = helpList[i].r;
							break;
					}
					fvo.controlRole = fvo.mainRole = fvo.leader = false;
				}
				else
				{
					// An untargeted change replaces the main player using its own data object, not
					// a copy.
					_role = FightEntrance.MainPlayer;
					fvo = _role.Data;
				}

				// The UI skill list is reset to the three skill slots on every change.
				GameInfo.uiSkills = new List<string>();
				GameInfo.uiSkills.Add("Skill1");
				GameInfo.uiSkills.Add("Skill2");
				GameInfo.uiSkills.Add("Skill3");

				if (isLeader)
				{
					pos = helpList[i].pos;
					// A leader change spawns at helpList's position and forces keepPro to 0 on the
					// queued change before conversion.
					FightChangeManage.listMyChange[i].keepPro = 0;
				}
				else
				{
					pos = _role.m_transform.position;
				}
				FightRoleVo newFvo = FightChangeManage.Change2FightRoleVo(fvo, FightChangeManage.listMyChange[i]);

				//当前武将使用此因子
				RoleBase player = InGameManager.I.AddCommonRole(newFvo, 0 == i ? "Player" : "Friend", false, pos, false);
				if (!isLeader)
				{
					// The replaced role is ended, invalidated, and removed from the camera targets
					// and the own-side list; a leader change records null.
					FightChangeManage.listBeforeChange.Add(player.gameObject.GetHashCode(), _role);
					_role.FightEnd();
					_role.Invalid();

					for (int j = 0; j < GameInfo.SelfSideStageObjects.RoleList.Count; j++)
					{
						if (GameInfo.SelfSideStageObjects.RoleList[j] == _role)
						{
							cameraManager.SubShowTarget(_role.m_transform);
							GameInfo.SelfSideStageObjects.Remove(_role);
							break;
						}
					}
				}
				else
				{
					FightChangeManage.listBeforeChange.Add(player.gameObject.GetHashCode(), null);
				}
			}

			InGameManager.I.AfterAddRole();
			helpList.Clear();
		}

		/// <summary>
		/// Waits for the auto-button tip when that UI exists; otherwise finishes at once.
		/// </summary>
		IEnumerator AutoTip()
		{
			if (UIAutoButton.IsValid())
			{
				yield return StartCoroutine(UIAutoButton.I.ViewTip());
			}
			else
			{
				yield break;
			}
		}

		/// <summary>
		/// Resets the camera targets to the own-side roles that may lock the camera. It calls
		/// StartSelet on every own-side role, opponent role and opponent trap, then turns on the
		/// camera border limit.
		/// </summary>
		void RolesStart()
		{
			cameraManager.CleanShowTarget();
			float minX = 99999;
			for (int i = 0; i < GameInfo.SelfSideStageObjects.RoleList.Count; i++)
			{
				RoleBase _role = GameInfo.SelfSideStageObjects.RoleList[i];
				if (_role.canLockCameraAfterStart)
				{
					cameraManager.AddShowTarget(_role);
				}
				_role.StartSelet();
				minX = Mathf.Min(minX, _role.m_transform.position.x);
			}
			for (int i = 0; i < GameInfo.OpponentStageObjects.RoleList.Count; i++)
			{
				RoleBase _role = GameInfo.OpponentStageObjects.RoleList[i];
				_role.StartSelet();
			}
			for (int i = 0; i < GameInfo.OpponentStageObjects.TrapList.Count; i++)
			{
				RoleBase _role = GameInfo.OpponentStageObjects.TrapList[i];
				_role.StartSelet();
			}
			cameraManager.isLimitBorder = true;
		}

		void WildBoar()
		{
		}
	}
}
