/*
 * Chooses where battle roles spawn and whether they play an entrance action, and runs the
 * pause-and-camera step for a boss entrance. IsAppear and AppearPos only compute results from a
 * FightRoleVo and an AppearVo. They branch on the wave (isFirst), summon state (isCall), side,
 * boss flag, posId and the role's index i in its group. AppearPos reads the live camera and scene
 * borders from CameraManager.I on every call. BossAppear and BossAppearEnd are a pair: the first
 * pauses the fight and registers the boss object with AnimatorUnScaledTime, and the second resumes
 * the fight and unregisters it.
 */
using Battle;
using UnityEngine;

namespace Battle
{

	//出场位置管理
	public class AppearManager
	{
		//远近判定的数量
		private const int JUDGE_NUM = 2;
		//是否播放过出场动作的比例(0 - 1)
		private const float RATIO_APPEAR_ACTION = 0.65f;

		public const float POS_Y = 0;                   //出场位置y

		public const float DIS_X = 2.5f;                //相邻单侧出场位置x差
        public const float DIS2_X = 0.5f;				//相邻单侧出场位置x差
        public const float DIS_Z = 5f;					//相邻单侧出场位置z差
		public const float RANDOM_X = 0.5f;				//随机偏移量

        public static float leftSideZ;                  //左侧首个角色的z坐标
        public static float rightSideZ;                 //右侧首个角色的z坐标
        public static float thingSideZ;                 //陷阱首个角色的z坐标

        /// <summary>
        /// Init and Destroy write the same starting values, so the three side z values are
        /// identical before and after a battle.
        /// </summary>
        public static void Init()
        {
            leftSideZ = -100;
            rightSideZ = 10;
            thingSideZ = 500;
        }

        public static void Destroy()
        {
            leftSideZ = -100;
            rightSideZ = 10;
            thingSideZ = 500;
        }

        #region 出场

        /// <summary>
        /// 角色是否播放出场动作
        /// </summary>
        public static bool IsAppear(FightRoleVo roleVo, AppearVo vo, int id, int numInTeam)
        {
            // Roles that no branch below catches keep this default and play the action: a later
            // wave, not a boss, AI other than Common.
            bool result = true;

            // In the first wave only bosses play the action.
            if (vo.isFirst)
            {
                if (roleVo.IsBoss)
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            else if (roleVo.IsBoss)
            {
                result = true;
            }
            else if (roleVo.ai == AIAtkType.Common)
            {
                // Common AI needs at least three in the team, an even id and a roll under 0.65.
                // For example, numInTeam 4, id 2 and roll 0.4 give true, while id 3 or numInTeam 2
                // give false whatever the roll.
                if (numInTeam < 3)//出场数小于3不播放动作
                {
                    result = false;
                }

                float rate = Random.Range(0, 1.0f);
                if (result && id%2==0 && rate < RATIO_APPEAR_ACTION)//每个符合条件的角色有65%几率播放动作
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }

            return result;
        }
		#endregion

		#region 出场点
        /// <summary>
        /// Each read goes through CameraManager.I, so these follow the current borders rather than
        /// a cached value.
        /// </summary>
        private static float cameraLeftX { get { return CameraManager.I.leftXBorder; } }
        private static float cameraRightX { get { return CameraManager.I.rightXBorder; } }
        private static float sceneLeftX { get { return CameraManager.I.leftXScene; } }
        private static float sceneRightX { get { return CameraManager.I.rightXScene; } }

        /// <summary>
        /// 获取出场点
        /// </summary>
        public static Vector3 AppearPos(FightRoleVo roleVo, AppearVo vo, int i = 0)
        {
            SideType sideType = roleVo.type == Belong.ROLE ? SideType.Ally : SideType.Enemy;
            // flag turns on the small random x jitter at the end; the first wave and summon posId
            // 9 turn it off.
            bool flag = true; 
            // Positive infinity in y marks it as unset; any branch that never assigns y falls back
            // to 0 further down.
            Vector3 pos = new Vector3(float.PositiveInfinity, float.PositiveInfinity, 0);

			// Vector3 is a value type, so mirroring this copy for summons leaves roleVo.posOffsets
			// unchanged.
			Vector3 offsetsAdd = roleVo.posOffsets;

            // A preset RP (any x other than positive infinity) overrides every wave and summon
            // rule, and still gets the jitter.
            if (!float.IsPositiveInfinity(roleVo.RP.x))
            {
                pos.y = roleVo.RP.y;
                pos.x = roleVo.RP.x;
            }
			else if (vo.isFirst)//第一波
			{
                flag = false;
			    if (sideType == SideType.Ally)
			    {
			        #region 我方默认首次出场点
			        if (roleVo.name == "Mota_0")
			        {
			            pos = new Vector3(0, 0, -15);
			        }
			        else
			        if (GameInfo.rolePos == RoleAppearPos.Right)
			        {
			            // Allies line up 2 units apart going left. With Right, i = 2 gives
			            // sceneLeftX + 4. Otherwise i = 0, 1, 2 give 0, -2, -4, and PvP moves each
			            // one a further 7 to the left.
			            pos.x = -(i * 2) + sceneLeftX + 8f;
			        }
			        else
			        {
			            pos.x = -(i * 2);
			        }

			        //pvp战
			        if (GameInfo.fightSType.isPvp  && sideType == SideType.Ally)
			        {
			            pos.x -= 7;
			        }
			        #endregion
			    }
				else if (roleVo.IsBoss)
				{
				    switch (roleVo.posId)
				    {
				        case 0:
				            //中
				            pos.x = 0;
				            break;
				        case 1:
				            //左
				            pos.x = cameraLeftX;
				            break;
				        case 2:
				            //右
				            pos.x = cameraRightX;
				            break;
				        case 3:
				            pos.x = 0;
				            break;
				    }

				    if(roleVo.name == "B_King")
				        pos.x = 0; 
				}
			    //pvp战
			    else if (GameInfo.fightSType.isPvp)
			    {
			        // PvP enemies mirror the allies on the right: i = 0 gives 7 and i = 2 gives
			        // 12.
			        pos.x =  i * DIS_X + 7;
			    }
                //右侧敌人 横版跑酷
                else if (GameInfo.rolePos == RoleAppearPos.Right)
                {
                    // Starts half a camera width past the allies' Right start (sceneLeftX + 8) and
                    // steps DIS_X per index.
                    pos.x = sceneLeftX + 8f + (cameraRightX - cameraLeftX) / 2 + i * DIS_X;
                }
                else if (roleVo.name == "Boom_Car")
                {
                    // From index 4 up, the index is pulled back by two (posId 1 pushes it forward
                    // by two instead). posId 2 counts in from the scene's right edge at half
                    // spacing; other values count out from the left. With i = 5: posId 0 gives i =
                    // 3 and x = sceneLeftX + 13.5; posId 2 gives x = sceneRightX - 1.25; posId 1
                    // gives i = 7 and x = sceneLeftX + 23.5.
                    int s = 1;                      //按数量顺序
                    if (roleVo.posId == 1)
                        s = -1;                     //按数量倒序
                    if (i >= 4) //转换索引
                        i -= (2 * s);
                    if (roleVo.posId == 2)
                    {
                        pos.x = sceneRightX - (i * DIS_X - 5f) / 2;
                    }
                    else
                    {
                        pos.x = sceneLeftX + (i * DIS_X + 6f);
                    }
                }
                else
				{
				    switch (roleVo.posId)
				    {
				        case 1:
				            //左
				            pos.x = cameraLeftX - i * DIS_X;
				            break;
				        default:
				            //右
				            pos.x = cameraRightX + i * DIS_X;
				            break;
				    }
                }
			}
			#region 召唤相关
			else if (!vo.isCall)//非召唤
			{
				// posId -1 means no slot and places the role at x = 0, which also skips the
				// jitter.
				if (roleVo.posId != -1)
				{
				    if (roleVo.IsBoss)
				    {
				        switch (roleVo.posId)
				        {
				            case 1:
				                pos.x = cameraLeftX;
				                break;
				            case 2:
				                pos.x = cameraRightX;
				                break;
				            case 0:
				            case 3:
				                pos.x = 0;
				                break;
				        }
				    }
				    else
				    {
				        // Later-wave regular roles gather at a screen edge only 0.5 apart per
				        // index. Cases 3, 5 and 6 set y = 15, and cases 3 and 4 pick a random x at
				        // least 4 units inside the camera.
				        switch (roleVo.posId)
				        {
				            case 1:
				                //左
				                pos.x = cameraLeftX - i*0.5f;
				                break;
				            case 2:
				                //右
				                pos.x = cameraRightX + i*0.5f;
				                break;
				            case 3:
				                //上屏
				                pos.x = Random.Range(cameraLeftX + 4, cameraRightX - 4);
				                pos.y = 15f;
				                break;
				            case 4:
				                //下屏
				                pos.x = Random.Range(cameraLeftX + 4, cameraRightX - 4);
				                break;
				            case 5:
				                //上屏左
				                pos.x = cameraLeftX + 0.5f;
				                pos.y = 15f;
				                break;
				            case 6:
				                //上屏右
				                pos.x = cameraRightX - 0.5f;
				                pos.y = 15f;
				                break;
				            case 11:
				                //右侧敌人 横版跑酷
				                //左
				                pos.x = sceneLeftX + 1;
				                break;
				            case 12:
				                //右侧敌人 横版跑酷
				                //右
				                pos.x = sceneRightX - 1;
				                break;
				            default:
				                //中
				                pos.x = 0;
				                break;
                        }

				        // Boom_Car replaces the posId-based x with the same index arithmetic as in
				        // the first wave.
				        if (roleVo.name == "Boom_Car")
				        {
				            int s = 1;                      //按数量顺序
				            if (roleVo.posId == 1)
				                s = -1;                     //按数量倒序
				            if (i >= 4) //转换索引
				                i -= (2 * s);

				            if (roleVo.posId == 2)
				            {
				                pos.x = sceneRightX - (i * DIS_X - 5f)/2;
				            }
				            else
				            {
				                pos.x = sceneLeftX + (i * DIS_X + 6f);
				            }
				        }
				    }
				}
			    else
			    {
					pos.x = 0;
				}
			}
			else
			{
				// Summons are placed at their summoner (vo.creatorPos), at its arm point
				// (vo.armPos), or at fixed scene or camera edges; case 7 picks either camera edge
				// with even odds.
				switch(roleVo.posId)
				{
					case 1:
						//召唤物第一坐标，召唤点
						pos.x = vo.armPos.x;
						break;
					case 2:
						//召唤物第二坐标，屏幕外
						pos.x = vo.creatorPos.x;
						pos.y = 0;
						break;
                    case 3:
                        //召唤物第一坐标，固定左侧边界点
                        pos.x = sceneLeftX + 1;
                        break;
                    case 4:
                        //召唤物第一坐标，固定右侧边界点
                        pos.x = sceneRightX - 1;
                        break;
                    case 5:
                        //召唤物第一坐标，固定左侧屏幕点
                        pos.x = cameraLeftX;
                        break;
                    case 6:
                        //召唤物第一坐标，固定右侧屏幕点
                        pos.x = cameraRightX;
                        break;
                    case 7:
                        //召唤物第一坐标，二选一侧屏幕点
                        RandomFloat r = new RandomFloat(0.0f, 100.0f);
                        if (r.data < 50.0f)
						{
							pos.x = cameraLeftX;
						}
						else{
							pos.x = cameraRightX;
						}
                        break;
                    case 8:
                        //召唤物第一坐标, 扭曲时空左
  				        break;
					case 9:
						//改变召唤者的方向后逻辑
						pos.x = vo.creatorPos.x;
						flag = false;
						break;
					case 0:
					//		召唤方点
					default:
						pos.x = vo.creatorPos.x;
				break;
				}
				//改变朝向
				if (vo.creatorPace == "left")
				{
					offsetsAdd.x = -offsetsAdd.x;
				}
			}
		    #endregion 召唤相关

            //偏移点
            if (flag && pos.x != 0)
            {
                float range = 0.25f;
                pos.x += Random.Range(-range, range);
            }

			if (float.IsPositiveInfinity(pos.y))
			{
				pos.y = 0;
			}

            // Offsets are added last, so they apply on top of every branch, including a preset RP.
            pos += offsetsAdd;

            return pos;
        }
	    #endregion

        #region Boss刷新

        /// <summary>
        /// 开启boss出场
        /// </summary>
        public static void BossAppear(RoleBase role)
        {
            //暂停战斗
            FightPause.Pause(true, PauseType.BossAppear);
            //执行相机逻辑
            CameraManager.I.SetCamera(CameraType.BossAppear, role);

            // BossAppearEnd releases both the BossAppear pause and this registration, so each call
            // needs its matching end call.
            AnimatorUnScaledTime.Add(role.gameObject);
        }

        /// <summary>
        /// 结束boss出场
        /// </summary>
        public static void BossAppearEnd(RoleBase role)
        {
            //恢复战斗
            FightPause.Pause(false, PauseType.BossAppear);
            var cameraManager = role.cameraManager;
            // Uses the role's own cameraManager, while BossAppear went through CameraManager.I.
            cameraManager.SetCamera(CameraType.BossFight, role);

            AnimatorUnScaledTime.Remove(role.gameObject);
        }
        #endregion

    }

}
