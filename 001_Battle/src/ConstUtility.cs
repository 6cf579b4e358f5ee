using System;
using UnityEngine;
/// <summary>
/// Fixed names shared across the game. Except for the two sentinel values, every member is a const,
/// so its value is copied into each caller when it compiles. After changing a value, rebuild
/// everything that uses it, or old copies stay in place. Tag and layer names here must match the
/// project's tag and layer settings exactly, and LayerMask.NameToLayer returns -1 for a name that
/// does not exist.
/// </summary>
public class ConstUtility
{
    #region Pool
    /// <summary>
    /// 游戏中对象池的名称
    /// </summary>
    public const string POOLINGAMEPOOL = "InGamePool";
    /// <summary>
    /// 游戏中敌人对象池的名称
    /// </summary>
    public const string POOLENEMYPOOL = "SpawnEnemy";
    #endregion

    #region Tags
    /// <summary>
    /// "Untagged", "Player" and "GameController" are Unity's built-in tags and exist in every
    /// project. The other tag names here must be added to the tag list before use.
    /// </summary>
    public const string TagUntagged = "Untagged";
    /// <summary>
    /// A built-in Unity tag.
    /// </summary>
    public const string TagPlayer = "Player";
    /// <summary>
    /// tag:Friend
    /// </summary>
    public const string TagFriend = "Friend";
    /// <summary>
    /// Same text as the "Enemy" tag. The animation-state constant Enemy uses lowercase "enemy".
    /// </summary>
    public const string TagEnemy = "Enemy";
    /// <summary>
    /// A custom tag that must exist in the project's tag list.
    /// </summary>
    public const string TagBoss = "Boss";
    /// <summary>
    /// tag:Trap
    /// </summary>
    public const string TagTrap = "Trap";
    /// <summary>
    /// 对立阵营的交互物体
    /// </summary>
    public const string TagOppSObject = "OppSObject";
    /// <summary>
    /// 自身阵营的交互物体
    /// </summary>
    public const string TagPlayerSObject = "PlayerSObject";
    /// <summary>
    /// This member has no "Tag" prefix, and its value "ThirdSObject" differs from its name. Search
    /// by the value to find where it is assigned in scenes.
    /// </summary>
    public const string ThirdPartSObject = "ThirdSObject";
    /// <summary>
    /// tag:Ground
    /// </summary>
    public const string TagGround = "Ground";
    /// <summary>
    /// A built-in Unity tag.
    /// </summary>
    public const string TagGameController = "GameController";
    /// <summary>
    /// Custom tags. Each must be defined in the project's tag settings before anything compares
    /// against it.
    /// </summary>
    public const string TagCameraInitializeTr = "CameraInitializeTr";
    public const string TagPlayerInitializeTr = "PlayerInitializeTr";
    public const string TagDialogueParent = "DialogueParent";
    public const string TagEnvironment = "Environment";
    public const string TagNPCParent = "NPCParent";
    /// <summary>
    /// 角色容器
    /// </summary>
    public const string TagPlayerParent = "PlayerParent";
    /// <summary>
    /// 远程角色容器
    /// </summary>
    public const string TagRemoteParent = "RemoteParent";

    /// <summary>
    /// A custom tag that must exist in the project's tag list.
    /// </summary>
    public const string TagHideObj = "HideObj";
    /// <summary>
    /// 小地图迷你锚点
    /// </summary>
    public const string TagMiniAnchor = "MiniAnchor";
    #endregion

    #region Layers
    /// <summary>
    /// 地面层 layer:Ground
    /// </summary>
    public const string LayerGround = "Ground";
    /// <summary>
    /// 角色脚下的采样点碰撞器层 layer:CharacterController
    /// </summary>
    public const string LayerCharacterController = "CharacterController";
    /// <summary>
    /// 受击碰撞器层 layer:LayerHurtCollider
    /// </summary>
    public const string LayerHurtCollider = "LayerHurtCollider";
    /// <summary>
    /// 屏蔽区域碰撞框 layer:LayerBlockAreaCollider
    /// </summary>
    public const string LayerBlockAreaCollider = "LayerBlockAreaCollider";
    /// <summary>
    /// 打击碰撞器层 layer:LayerHitCollider
    /// </summary>
    public const string LayerHitCollider = "LayerHitCollider";
    /// <summary>
    /// 角色身体碰撞 layer:LayerBodyCollider
    /// </summary>
    public const string LayerBodyCollider = "LayerBodyCollider";
    /// <summary>
    /// layer:TopFX
    /// </summary>
    public const string LayerTopFX = "TopFX";
    /// <summary>
    /// layer:Hit
    /// </summary>
    public const string LayerHit = "Hit";
    /// <summary>
    /// Same value as LayerHit, so projectiles and hit colliders share one layer. Any
    /// collision-matrix setting for that layer applies to both.
    /// </summary>
    public const string LayerProjectile = "Hit";
    /// <summary>
    /// layer:Hurt
    /// </summary>
    public const string LayerHurt = "Hurt";
    /// <summary>
    /// layer:TargetTrigger
    /// </summary>
    public const string LayerTargetTrigger = "TargetTrigger";
    /// <summary>
    /// 游戏物件的layer:StageObject
    /// </summary>
    public const string LayerStageObject = "StageObject";

    /// <summary>
    /// 主城使用的layer
    /// </summary>
    public const string LayerTownStageObject = "TownStageObject";
    /// <summary>
    /// 游戏内事件可触发的layer
    /// </summary>
    public const string LayerGameEventTrigger = "GameEventTrigger";
    #endregion      
    #region BundleKeys
    /// <summary>
    /// Bundle group keys. Battle groups 1 and 2 differ only in their trailing digit.
    /// </summary>
    public const string BUNDLEKEY_BATTLE1 = "Group_Battle1";
    /// <summary>
    /// See BUNDLEKEY_BATTLE1.
    /// </summary>
    public const string BUNDLEKEY_BATTLE2 = "Group_Battle2";
    #endregion
    /// <summary>
    /// Same text as MoveRollStartsWith. Keep both in step if a roll move name is tested against
    /// either one.
    /// </summary>
    public const string MOVEROLL = "Roll";
    /// <summary>
    /// A move-type value used next to MOVEROLL.
    /// </summary>
    public const string MOVEFORCE = "Force";
    /// <summary>
    /// Unity's Object.Instantiate adds this suffix to the copy's name. Removing the last 7
    /// characters gets back the prefab name, e.g. "Enemy01(Clone)" gives "Enemy01".
    /// </summary>
    public const string CLONEENDSTR = "(Clone)";

    #region 事件
    /// <summary>
    /// 刷新道具：
    /// prefab,Transform 位置 Quaternion 角度 
    /// 可在 ui/main   EventManager 中监听响应
    /// </summary>
    public const string MESSAGESPAWNITEM = "m_0";
    /// <summary>
    /// 主角结束死亡
    /// </summary>
    public const string MESSAGECHARACTERENDDIED = "m_1";
    /// <summary>
    /// 告警
    /// type 告警类型 枚举在 GameConst
    /// bool 状态 0终止 1开始告警
    /// </summary>
    public const string MESSAGEALARM = "m_2";
    /// <summary>
    /// 显示伤害数值 
    /// Transform 挂载在角色身上的数字生成点
    /// int 伤害数值
    /// MovementDirData 角色伤害数值
    /// </summary>
    public const string MESSAGEHITNUMBER = "m_3";
    /// <summary>
    /// 血液创建
    /// </summary>
    public const string MESSAGEBLOODCREATE = "m_4";
    /// <summary>
    /// UI主菜单通知UIInGameEvent中对话事件
    /// </summary>
    public const string MESSAGEINGAMEEVENT = "m_5";
    /// <summary>
    /// 显示对话框
    /// bool 显示或关闭对话框
    /// </summary>
    public const string MESSAGETCINEMAUI = "m_6";
    /// <summary>
    /// 触发游戏事件
    /// 参数收 GameConst.GameEventID 决定
    /// </summary>
    public const string MESSAGEGAMEEVENT = "m_7";
    /// <summary>
    /// 战斗内角色死亡
    /// Transform 云丹
    /// PlayerState  Defenders BeenHit
    /// BattleGround
    /// </summary>
    public const string MESSAGECHARACTERDIED = "m_8";
    /// <summary>
    /// 所有怪物死亡开始永久死亡事件
    /// </summary>
    public const string MESSAGECHARACTERSTARTDIED = "m_9";
    /// <summary>
    /// 敌人AI的参数AIEvent调用给战斗场景处理
    /// </summary>
    public const string MESSAGEAIEVENT = "m_10";
    /// <summary>
    /// 是否全灭
    /// </summary>
    public const string MESSAGEEXTERMINATE = "m_11";
    /// <summary>
    /// 角色销毁
    /// float 销毁延时
    /// </summary>
    public const string MESSAGEONCHARACTERDESTROY = "m_12";
    /// <summary>
    /// 播放场景背景音乐
    /// </summary>
    public const string MESSAGEPLAYSCENEBG = "m_13";
    /// <summary>
    /// 变更了一些游戏设置需要更新
    /// GameSettingTpye
    /// </summary>
    public const string MESSAGEGAMESETTING = "m_14";
    /// <summary>
    /// 缩放镜头动力,并且修改滤镜
    /// 0 控制缩放的points 1 0 scale 控制scale值越大景深越浅 默认3
    /// </summary>
    public const string MESSAGEEEVENTLIGHT = "m_15";
    /// <summary>
    /// 角色受伤
    /// PlayerState Aggressor,攻击角色 Defenders，防守角色 BeenHit 
    /// GameConst.HITEFFECTTYPE 
    /// AttackInfo  攻呗攻击角色攻击打击信息，为空
    /// Vector3 打击位置
    /// Quaternion 光效朝向
    /// </summary>
    public const string MESSAGECHARACTERHIT = "m_16";
    /// <summary>
    /// 显示杀人的角色
    /// eg：“攻击你导致你死亡的是[速卷]！”
    /// </summary>
    public const string MESSAGESHOWKILLERINFO = "m_17";
    /// <summary>
    /// 显示角色复活时间
    /// eg：“[速卷]正在复活，请等待”
    /// </summary>
    public const string MESSAGESHOWRESURRECTIONTIME = "m_18";
    /// <summary>
    /// 显示连击数
    /// int  连击数 0 为重置
    /// </summary>
    public const string MESSAGECOMBO = "m_19";
    /// <summary>
    /// 显示连击数
    /// bool  是否冷却
    /// </summary>
    public const string MESSAGERESETCOMBO = "m_20";
    /// <summary>
    /// 击杀增加分数
    /// int 分数
    /// </summary>
    public const string MESSAGEHITSCORE = "m_21";
    /// <summary>
    /// 显示cd和气槽提示
    /// MESSAGEGAUGETIPTIP
    /// gameObject
    /// bool 增加还是减少 
    /// </summary>
    public const string MESSAGEGAUGETIPTIP = "m_22";

    /// <summary>
    /// 显示主UI
    /// bool   显示还是隐藏
    /// </summary>
    public const string MESSAGESHOWMAINUI = "m_23";
    /// <summary>
    /// 执行 UIIPEvent StartWarning方法
    /// </summary>
    public const string MESSAGEWARNINGIP = "m_24";
    /// <summary>
    /// Listeners match messages by string value, so every message id must stay unique. "m_0" to
    /// "m_27" are taken and MESSAGEDBINIT uses its own text, so a new message starts at "m_28". The
    /// RenderFeature ids use the separate "r_" prefix.
    /// </summary>
    public const string MESSAGENEWENEMY = "m_25"; 
    /// <summary>
    /// 连线数量
    /// </summary>
    public const string MESSAGENETWORKSETTING = "m_26";
    /// <summary>
    /// 数据库初始化完成
    /// </summary>
    public const string MESSAGEDBINIT = "db_init";

    /// <summary>
    /// 剧情播放完成 开始参数
    /// </summary>
    public const string MESSAGESCENEOPENING = "m_27";
    #endregion

    #region RenderFeature
    /// <summary>
    /// 改变虚化大小
    /// float 大小 
    /// </summary>
    public const string MESSAGEFILTERSETFOGSCALE = "r_1";
    #endregion

    #region 相机挂载目标
    /// <summary>
    /// 相机挂载目标
    /// </summary>
    public const string OVERRIDEORBITRIGANCHOR = "overrideOrbitRigAnchor";
    #endregion

    #region 寅时服务器对话常量定义
    /// <summary>
    /// These Chinese text values are lookup keys and must match the data character for character,
    /// so do not translate or reformat them.
    /// </summary>
    public const string MILITARYRANKZHONGJIANG = "中将"; //注：确保该服在在军衔表中
    public const string CONVERSATIONBASEDIALOGUE = "Base_Dialogue"; //注：确保该服在在军衔表中
    public const string CONVERSATIONJZ = "进军";
    public const string CONVERSATIONSZJ = "杀中将";
    public const string CONVERSATIONGXMJ = "感谢盟军";
    #endregion
    /// <summary>
    /// "AoYi" here differs in case from AO_YI ("Aoyi"). C# string equality is case-sensitive, so
    /// the two never match.
    /// </summary>
    public const string SKILLAOYIREADY = "AoYiReady";
    /// <summary>
    /// Differs in case from AO_YI ("Aoyi").
    /// </summary>
    public const string SKILLAOYI = "AoYi";
    /// <summary>
    /// 角色重量
    /// </summary>
    public const string MCGRAVITYWEIGHT = "GW";
    /// <summary>
    /// 角色速度
    /// </summary>
    public const string MCSPEED = "Speed";
    #region 公共包路径
    /// <summary>
    /// bundle资源中的场景完整路径
    /// </summary>
    public const string BUNDLEPATHNAMES = "bundlePathNames";
    /// <summary>
    /// Keys for bundle groups. These are not the bundle paths themselves.
    /// </summary>
    public const string BUNDLEKEY_BATTLEASSET = "BundleKey_BattleAsset";
    /// <summary>
    /// "UNUnload" is the key spelling and must be kept as is.
    /// </summary>
    public const string BUNDLEKEYUNUNLOAD = "BundleKeyUNUnload";
    /// <summary>
    /// Key for the battle preload group.
    /// </summary>
    public const string BUNDLEKEYBATTLEPRELOAD = "BundleKeyBattlePreload";
    #endregion
    #region AssetBundle路径
    /// <summary>
    /// mainui桌面UI资源
    /// </summary>
    public const string BUNDLEUFEHT = "ufe/ht";
    /// <summary>
    /// 技能图标
    /// </summary>
    public const string BUNDLEICONSKILL = "icon/skill";
    /// <summary>
    /// 对话精灵
    /// </summary>
    public const string BUNDLEDIALOGUE = "sprites/dialogue";
    /// <summary>
    /// 对话立绘
    /// </summary>
    public const string BUNDLEDIALOGUEPORTRAITS = "textures/dialogue/portraits";
    /// <summary>
    /// 神名2D贴图
    /// </summary>
    public const string BUNDLENAMESTEX = "textures/names";
    /// <summary>
    /// 神名2D贴图
    /// </summary>
    public const string BUNDLENAMESSPR = "sprites/names";
    /// <summary>
    /// 神名2D贴图
    /// </summary>
    public const string RESOURCESNAMESSPR = "Sprites/Names/";
    /// <summary>
    /// 神名2D贴图
    /// </summary>
    public const string RESOURCESNAMESTEX = "Textures/Names/";
    /// <summary>
    /// 技能演出特效
    /// </summary>
    public const string BUNDLEJQNORMALFX = "battle/fx/jvqi/normal";
    /// <summary>
    /// 技能演出专用特效
    /// </summary>
    public const string BUNDLEJQFX = "battle/fx/jvqi/";
    /// <summary>
    /// 游戏内UI资源
    /// </summary>
    public const string BUNDLEINGAMEUI = "battle/ingameui";
    /// <summary>
    /// 游戏内UI联机资源
    /// </summary>
    public const string BUNDLEINGAMEUINET = "battle/ingameui_net";
    /// <summary>
    /// BGS音效
    /// </summary>
    public const string BUNDLESCENEAUDIOS = "scene/assets/aduios";
    /// <summary>
    /// buff图标 物体
    /// </summary>
    public const string BUNDLEBUFF = "battle/buff";
    /// <summary>
    /// Several other UI paths in this class also end in "ui/ui", but under "town/". This one is
    /// under "battle/".
    /// </summary>
    public const string BUNDLEUI = "battle/ui/ui";
    /// <summary>
    /// 剧情动画场景
    /// </summary>
    public const string BUNDLESCENEOPENING = "battle/scenes/opening";
    /// <summary>
    /// buff图标
    /// </summary>
    public const string BUNDLEICONBUFF = "icon/buff";
    #endregion
    #region 游戏内资源
    /// <summary>
    /// 游戏内UI联机资源文件名称
    /// </summary>
    public const string ASSETINGAMEUINET = "InGameUI_Net";
    /// <summary>
    /// UI桌面主界面Asset
    /// </summary>
    public const string ASSETUFEHTBN = "hTB";
    /// <summary>
    /// UI桌面主界面SpriteAsset
    /// </summary>
    public const string ASSETUFEHTSN = "hTS";
    /// <summary>
    /// 0类型的资源后缀
    /// </summary>
    public const string ASSETRE_0 = "0";
    /// <summary>
    /// 1类型资源的后缀
    /// </summary>
    public const string ASSETRE_1 = "1";
    /// <summary>
    /// 资源类型 mount
    /// </summary>
    public const string ASSETRE_MOUNT = "mount";
    /// <summary>
    /// 资源类型 dress
    /// </summary>
    public const string ASSETRE_DRESS = "dress";
    /// <summary>
    /// 资源类型 initasset
    /// </summary>
    public const string ASSETRE_INIT = "initAsset";
    /// <summary>
    /// 资源类型 battleasset
    /// </summary>
    public const string ASSETRE_BATTLEASSET = "battleasset";
    /// <summary>
    /// 资源类型 plot
    /// </summary>
    public const string ASSETRE_PLOT = "plot";
    /// <summary>
    /// 不使用时不卸载的资源
    /// </summary>
    public const string ASSETRE_QUESTUNUNLOAD = "ununload";
    /// <summary>
    /// 资源类型 服务器 0资源
    /// </summary>
    public const string ASSETRE_SERVER_QUEST0 = "server_0";
    /// <summary>
    /// 资源类型 服务器 外装资源
    /// </summary>
    public const string ASSETRE_SERVER_QUESTDRESS = "server_dress";
    /// <summary>
    /// 资源类型 服务器 initasset
    /// </summary>
    public const string ASSETRE_SERVER_QUESTINIT = "server_initAsset";
    /// <summary>
    /// 资源类型 服务器 battleasset
    /// </summary>
    public const string ASSETRE_SERVER_QUESTBATTLEASSET = "server_battleasset";
    /// <summary>
    /// 资源类型 服务器 坐骑
    /// </summary>
    public const string ASSETRE_SERVER_QUESTMOUNT = "server_mount";
    /// <summary>
    /// 不使用时不卸载的资源
    /// </summary>
    public const string ASSETRE_SERVER_QUESTUNUNLOAD = "server_ununload";
    /// <summary>
    /// 资源类型 联机 战多斗力资源
    /// </summary>
    public const string ASSETRE_NET_BATTLEASSET = "net_battleasset";
    /// <summary>
    /// 剧情动画
    /// </summary>
    public const string ASSETSCENEOPENING = "Stage_Opening";
    #endregion
    #region SoundManager内的常量

    /// <summary>
    /// 界面声音总线
    /// </summary>
    public const string MasterAudioBusUI = "UI";
    /// <summary>
    /// 特效声音总线
    /// </summary>
    public const string MasterAudioBusFX = "FX";
    /// <summary>
    /// 背景声音总线
    /// </summary>
    public const string MasterAudioBusBG = "BG";
    /// <summary>
    /// BGS播放模式 战斗场景
    /// </summary>
    public const string BGSTYPEBATTLE = "BGSType_Battle";
    /// <summary>
    /// BGS播放模式 主城场景
    /// </summary>
    public const string BGSTYPETOWN = "BGSType_Town";
    #endregion
    #region 动作名字相关
    /// <summary>
    /// 动作名字以Attack开头，表示是一次普通攻击
    /// </summary>
    public const string MoveAttackStartsWith = "Attack";
    /// <summary>
    /// 动作名字以Skill开头，表示是一次技能攻击 
    /// </summary>
    public const string MoveSkillStartsWith = "Skill";
    /// <summary>
    /// 动作名字以W_Skill开头，表示是一次技能攻击 
    /// </summary>
    public const string MOVEWSKILLSTARTSWITH = "W_Skill";
    /// <summary>
    /// 动作名字以Roll开头，表示可以翻滚
    /// </summary>
    public const string MoveRollStartsWith = "Roll";
    /// <summary>
    /// 动作名字以Weapon开头，表示是一次武器技能 
    /// </summary>
    public const string MoveWeaponSkillStartsWith = "Weapon";
    #endregion
    #region 系统内置Resources路径
    /// <summary>
    /// 资源管理器中内置资源的固定路径
    /// </summary>
    public const string RESOURCESBUILTINPATH = "unity_builtin_extra/";
    #endregion
    #region 资源库路径
    /// <summary>
    /// 图标
    /// </summary>
    public const string ASSETURL_ICON = "icon/";
    /// <summary>
    /// 副本通用图集
    /// </summary>
    public const string COPY_CHAPTER = "town/ui/copymap";
    /// <summary>
    /// 任务NPC语音
    /// </summary>
    public const string MISSION_NPC = "town/ui/ui";
    /// <summary>
    /// 公告活动大图
    /// </summary>
    public const string NOTICEACT_PIC = "town/notice";
    /// <summary>
    /// 主城更换预制资源的路径
    /// </summary>
    public const string MAID = "town/ui/ui";
    /// <summary>
    /// 场景预设图
    /// </summary>
    public const string SCENE = "town/ui/ui";
    /// <summary>
    /// 桌面UI
    /// </summary>
    public const string TOWN_UI = "town/ui/ui";
    /// <summary>
    /// 界面图片
    /// </summary>
    public const string ASSETURL_VIEW = "town/ui/ui";
    /// <summary>
    /// 战斗
    /// </summary>
    public const string ASSETURL_FIGHT = "fight/";
    /// <summary>
    /// 角色图片
    /// </summary>
    public const string ASSETURL_PERSON = "town/ui/ui";
    /// <summary>
    /// 行走角色
    /// </summary>
    public const string ASSETURL_PERSONWALK = "town/personwalk";
    /// <summary>
    /// 外装路径
    /// </summary>
    public const string ASSETURL_SPINE_DRESS = "spine/dress/";
    /// <summary>
    /// 坐骑
    /// </summary>
    public const string ASSETURL_RIDING = "mounts/";
    /// <summary>
    /// 称号
    /// </summary>
    public const string ASSETURL_TITLE = "town/ui/ui";

    /// <summary>
    /// 主角预制
    /// </summary>
    public const string MAID_PREFAB = "town/ui/ui";
    /// <summary>
    /// 音乐
    /// </summary>
    public const string AUDIO_HERO = "audio/role";
    /// <summary>
    /// 教学
    /// </summary>
    public const string AUDIO_TEACH = "audio/teach";
    /// <summary>
    /// 提示
    /// </summary>
    public const string AUDIO_WEAKTIP = "audio/weaktip";
    /// <summary>
    /// 战场特效
    /// </summary>
    public const string FIGHT_EFF = "fight/eff";
    /// <summary>
    /// 我方角色
    /// </summary>
    public const string BATTLE_ROLE = "battle/roles";
    /// <summary>
    /// A separate path from BATTLE_ROLE ("battle/roles").
    /// </summary>
    public const string BATTLE_ROLEDATA = "battle/data/player";
    /// <summary>
    /// 敌人
    /// </summary>
    public const string BATTLE_ENEMY = "battle/enemys";
    /// <summary>
    /// 新手提示
    /// </summary>
    public const string BATTLE_NEWENEMYTIP = "battle/newenemytip";
    /// <summary>
    /// Battle bundle paths. These values are not shared with the fight/ paths.
    /// </summary>
    public const string BATTLE_AOYI = "battle/aoyi";
    /// <summary>
    /// Battle AI bundle path.
    /// </summary>
    public const string BATTLE_AI = "battle/ai";
    /// <summary>
    /// FIGHT_ENEMY, FIGHT_MOUNT, FIGHT_BOSS and FIGHT_SCENEGOODS all point to the same bundle path.
    /// Changing one value moves only that kind of load away from the shared bundle.
    /// </summary>
    public const string FIGHT_ENEMY = "fight/role";//go/NPC/EnemyLayer
    public const string FIGHT_MOUNT = "fight/role";//go/NPC/EnemyLayer
    public const string FIGHT_BOSS = "fight/role";//go/NPC/EnemyLayer
    public const string FIGHT_SCENEGOODS = "fight/role";//go/NPC/EnemyLayer
    /// <summary>
    /// A separate path from FIGHT_APPEAR_AN.
    /// </summary>
    public const string FIGHT_AOYI_ANIMATION = "fight/aoyianimation";
    public const string FIGHT_APPEAR_AN = "fight/appear_an";
    /// <summary>
    /// 场景预设物
    /// </summary>
    public const string BATTLE_SCENE = "battle/scenes";
    /// <summary>
    /// 副本
    /// </summary>
    public const string BATTLE_DATA = "battle/chapters";

    /// <summary>
    /// 技能配置表
    /// </summary>
    public const string BATTLE_SKILLDATA = "battle/skills";

    /// <summary>
    /// BUFF特效
    /// </summary>
    public const string FIGHT_BUFF = "fight/eff";

    /// <summary>
    /// A sprite bundle path outside the "battle/" prefix.
    /// </summary>
    public const string BATTLE_MINIMAPS = "sprites/minimaps";

    /// <summary>
    /// 战斗动作在线演示
    /// </summary>
    public const string MOVIES = "skillmovies";
    #endregion
  
    #region 动画状态
    /// <summary>
    /// 敌人
    /// </summary>
    public const string Enemy = "enemy";
    /// <summary>
    /// Names for the animation-state sets. "chestEnmey" is spelled as it is stored and must be
    /// matched exactly.
    /// </summary>
    public const string Role = "Role";
    public const string ChestEnmey = "chestEnmey";
    /// <summary>
    /// Differs in case from MOUNT ("Mount") below.
    /// </summary>
    public const string Ride = "ride";

    /// <summary>
    /// 角色类型 男剑士
    /// </summary>
    public const int MASTER = 3;
    /// <summary>
    /// 角色类型  女弓
    /// </summary>
    public const int SHOOTER = 2;
    /// <summary>
    /// 角色类型 男双刀
    /// </summary>
    public const int SWOEDMAN = 1;
    /// <summary>
    /// 角色类型 女枪
    /// </summary>
    public const int RAIRY = 4;

    /// <summary>
    /// 角色类型 场景物威胁
    /// </summary>
    public const int SECEBGOODS = 11;
    /// <summary>
    /// Character type numbers are 1–4 for playable roles, then 11 and 12, with 5–10 unused. They
    /// are compared as plain ints, so renumbering changes which type a stored value means.
    /// </summary>
    public const int TRAP = 12;

    /// <summary>
    /// 守候
    /// </summary>
    public const string Stauts = "run";
    /// <summary>
    /// 待机
    /// </summary>
    public const string HX = "Idle";
    /// <summary>
    /// Extra idle variants next to HX ("Idle"). Each name must exist as a state in the animator
    /// that plays it.
    /// </summary>
    public const string HX2 = "Idle2";
    /// <summary>
    /// Third idle variant.
    /// </summary>
    public const string HX3 = "Idle3";
    /// <summary>
    /// "Run" differs from Stauts ("run") only in case. They are different names for any
    /// case-sensitive lookup.
    /// </summary>
    public const string RUN = "Run";

    /// <summary>
    /// 普通受击状态 地面
    /// </summary>
    public const string HURT = "Hit1";
    /// <summary>
    /// Second ground hit state, which HURT3 shares.
    /// </summary>
    public const string HURT2 = "Hit2";
    /// <summary>
    /// HURT3 uses the same state name as HURT2, so both play "Hit2". AirHit3, KnockDown3,
    /// KnockBack3, StandUp3 and FallDown3 work the same way. Fall3 is the only "3" variant with its
    /// own state. Changing HURT2 does not change HURT3.
    /// </summary>
    public const string HURT3 = "Hit2";
    /// <summary>
    /// 普通受击状态 空中
    /// </summary>
    public const string AirHit1 = "AirHit1";
    /// <summary>
    /// Second air hit state, which AirHit3 shares.
    /// </summary>
    public const string AirHit2 = "AirHit2";
    /// <summary>
    /// Same state name as AirHit2.
    /// </summary>
    public const string AirHit3 = "AirHit2";

    /// <summary>
    /// 显示动作
    /// </summary>
    public const string Show = "Show";
    /// <summary>
    /// 下降
    /// </summary>
    public const string MoveDown = "MoveDown";
    /// <summary>
    /// 上升
    /// </summary>
    public const string MoveUp = "MoveUp";
    /// <summary>
    /// 旋转
    /// </summary>
    public const string Rota = "Rota";

    /// <summary>
    /// 站立状态
    /// </summary>
    public const string Stand = "Stand";
    /// <summary>
    /// 蹲下状态
    /// </summary>
    public const string Squat = "Squat";

    /// <summary>
    /// 击倒
    /// 仰天倒地
    /// </summary>
    public const string KnockDown1 = "KnockDown1";
    /// <summary>
    /// Second knockdown state, which KnockDown3 shares.
    /// </summary>
    public const string KnockDown2 = "KnockDown2";
    /// <summary>
    /// Same state name as KnockDown2.
    /// </summary>
    public const string KnockDown3 = "KnockDown2";

    /// <summary>
    /// 击倒
    /// 击倒过程
    /// </summary>
    public const string KnockBack1 = "KnockBack1";
    /// <summary>
    /// Second knockback state, which KnockBack3 shares.
    /// </summary>
    public const string KnockBack2 = "KnockBack2";
    /// <summary>
    /// Same state name as KnockBack2.
    /// </summary>
    public const string KnockBack3 = "KnockBack2";

    /// <summary>
    /// 站立起来
    /// </summary>
    public const string StandUp1 = "StandUp1";
    /// <summary>
    /// Second stand-up state, which StandUp3 shares.
    /// </summary>
    public const string StandUp2 = "StandUp2";
    /// <summary>
    /// Same state name as StandUp2.
    /// </summary>
    public const string StandUp3 = "StandUp2";

    /// <summary>
    /// 坠落
    /// 过程    ing    死
    /// </summary>
    public const string Fall1 = "Fall1";
    /// <summary>
    /// Unlike the other "3" variants, Fall3 has its own state name, so Fall1, Fall2 and Fall3 are
    /// three separate states.
    /// </summary>
    public const string Fall2 = "Fall2";
    public const string Fall3 = "Fall3";

    /// <summary>
    /// 坠落地面
    /// </summary>
    public const string FallDown1 = "FallDown1";
    /// <summary>
    /// Second fall-to-ground state, which FallDown3 shares.
    /// </summary>
    public const string FallDown2 = "FallDown2";
    /// <summary>
    /// Same state name as FallDown2.
    /// </summary>
    public const string FallDown3 = "FallDown2";
    /// <summary>
    /// 向上
    /// </summary>
    public const string UP = "up";
    /// <summary>
    /// 背对
    /// </summary>
    public const string BACK = "Back";
    /// <summary>
    /// 一段攻击
    /// </summary>
    public const string Attack1 = "Attack1";
    /// <summary>
    /// 二段攻击
    /// </summary>
    public const string Attack2 = "Attack2";
    /// <summary>
    /// 三段攻击
    /// </summary>
    public const string Attack3 = "Attack3";
    /// <summary>
    /// 四段攻击
    /// </summary>
    public const string Attack4 = "Attack4";
    /// <summary>
    /// 五段攻击
    /// </summary>
    public const string Attack5 = "Attack5";

    /// <summary>
    /// This name starts with MoveAttackStartsWith ("Attack"), so a prefix test puts it with the
    /// normal attacks.
    /// </summary>
    public const string AttackCounter = "AttackCounter";
    /// <summary>
    /// 技能一
    /// </summary>
    public const string SKILL1 = "Skill1";
    /// <summary>
    /// 技能二
    /// </summary>
    public const string SKILL2 = "Skill2";
    /// <summary>
    /// 技能三
    /// </summary>
    public const string SKILL3 = "Skill3";
    /// <summary>
    /// 技能四
    /// </summary>
    public const string SKILL4 = "Skill4";
    /// <summary>
    /// 技能五
    /// </summary>
    public const string SKILL5 = "Skill5";
    /// <summary>
    /// 技能六
    /// </summary>
    public const string SKILL6 = "Skill6";
    /// <summary>
    /// 技能七
    /// </summary>
    public const string SKILL7 = "Skill7";
    /// <summary>
    /// 技能八
    /// </summary>
    public const string SKILL8 = "Skill8";
    /// <summary>
    /// The skill numbers jump from 10 to 20 to 30. All of these start with "Skill", so the
    /// MoveSkillStartsWith prefix classifies them as skills. "W_Skill" names do not start with
    /// "Skill" and need MOVEWSKILLSTARTSWITH.
    /// </summary>
    public const string SKILL9 = "Skill9";
    public const string SKILL10 = "Skill10";
    public const string SKILL20 = "Skill20";
    public const string SKILL30 = "Skill30";
    /// <summary>
    /// 凹易
    /// </summary>
    public const string AO_YI = "Aoyi";
    /// <summary>
    /// 突进
    /// </summary>
    public const string RUSH = "Rush";
    /// <summary>
    /// 面对左
    /// </summary>
    public const string FACELEFT = "left";
    /// <summary>
    /// 面对右
    /// </summary>
    public const string FACERIGHT = "right";
    /// <summary>
    /// 主角预备动作
    /// </summary>
    public const string RESERVE = "Attack_Reserve1";
    /// <summary>
    /// "Attack_Reserve1", "Attack_Reserve2", "Attack_Shoot" and "Attack_Shoot1" all start with
    /// "Attack" too, so a StartsWith("Attack") check treats them as normal attacks.
    /// </summary>
    public const string RESERVE2 = "Attack_Reserve2";
    public const string RESERVE_SHOOT = "Attack_Shoot";
    public const string RESERVE_SHOOT2 = "Attack_Shoot1";
    /// <summary>
    /// 死亡
    /// </summary>
    public const string DIED = "Died";

    /// <summary>
    /// Result and flow state names. Like the other state names, these are compared exactly,
    /// including case.
    /// </summary>
    public const string START = "Start";

    /// <summary>
    /// Paired with LOSE below.
    /// </summary>
    public const string WIN = "Win";
    /// <summary>
    /// Paired with WIN above.
    /// </summary>
    public const string LOSE = "Lose";

    /// <summary>
    /// State name compared exactly.
    /// </summary>
    public const string CHANGE = "Change";

    /// <summary>
    /// "Mount" here, Ride ("ride") and ASSETRE_MOUNT ("mount") are three different strings under
    /// case-sensitive comparison.
    /// </summary>
    public const string MOUNT = "Mount";
    #endregion
    #region 删除距离     
    /// <summary>
    /// Deletion distances. DESTROY2_R's integer literal 4 becomes 4f, which is 20 times DESTROY_R.
    /// </summary>
    public const float DESTROY_R = 0.2f;
    /// <summary>
    /// The integer literal converts implicitly to 4f.
    /// </summary>
    public const float DESTROY2_R = 4;
    #endregion

    #region 网络
    /// <summary>
    /// 服务器控制的玩家UID，服务器角色，玩家房间主机和客户端都会创建
    /// </summary>
    public const string MASTERUID = "-99999";
    /// <summary>
    /// 服务器房间控制器viewID
    /// </summary>
    public const int NETROOMMASTERVIEWID = 666;
    /// <summary>
    /// PUN reads viewID / 1000 as the owning actor number. 999 / 1000 = 0, so these fixed IDs (666
    /// and 992–999) all belong to the room, not a player, and every client can create them with
    /// matching IDs. Each must stay unique among all PhotonViews in the scene.
    /// </summary>
    public const int NETNetworkManager = 999;
    /// <summary>
    /// 服务器游戏逻辑控制器viewID
    /// </summary>
    public const int NETINGAMEMANAGERVIEWID = 998;
    /// <summary>
    /// 服务器UI逻辑控制器viewID
    /// </summary>
    public const int NETINGAMEUIVIEWID = 997;
    /// <summary>
    /// 服务器摄像机逻辑控制器viewID
    /// </summary>
    public const int NETINGAMECAMERAVIEWID = 996;
    /// <summary>
    /// 服务器战斗数据观察者逻辑控制器viewID
    /// </summary>
    public const int NETINGAMEBATTLEDATAVIEWID = 995;
    /// <summary>
    /// 服务器对话逻辑控制器viewID
    /// </summary>
    public const int NETINGAMEDIALOGUEVIEWID = 994;
    /// <summary>
    /// 服务器音效管理器逻辑控制器viewID
    /// </summary>
    public const int NETSOUNDMANAGER = 993;
    /// <summary>
    /// 服务器特效管理器逻辑控制器viewID
    /// </summary>
    public const int NETEFFECTMANAGER = 992;

    #region MasterRoom属性索引
    /// <summary>
    /// 战斗类型 PvE PvP
    /// </summary>
    public const string NETROOMWAYTYPE = "wayType";
    /// <summary>
    /// 战斗方式PvE 单机副本
    /// </summary>
    public const string NETROOMWAYTYPE_PVE = "PvE";
    /// <summary>
    /// 战斗方式PvP 联机PK
    /// </summary>
    public const string NETROOMWAYTYPE_PVP = "PvP";

    /// <summary>
    /// 战斗方式1v1 联机PK
    /// </summary>
    public const string NETROOMWAYTYPE_1V1 = "1v1";

    /// <summary>
    /// Way-type values, compared as exact strings next to "PvE", "PvP" and "1v1".
    /// </summary>
    public const string NETROOMWAYTYPE_3V3 = "3v3";
    /// <summary>
    /// Same value set as NETROOMWAYTYPE_3V3.
    /// </summary>
    public const string NETROOMWAYTYPE_GUILDFIGHT = "GuildFight";

    /// <summary>
    /// 战斗地图ID
    /// </summary>
    public const string NETROOMMAPID = "MapID";

    /// <summary>
    /// Takes "C3" from the short-key set that also has C0, C1 and C2 (NETROOMGUILDFIGHTCITYID).
    /// </summary>
    public const string NETROOMGUILDID = "C3";
    /// <summary>
    /// 当前对战状态 BattleRoomGameState
    /// </summary>
    public const string NETROOMSTATE = "RoomState";
    /// <summary>
    /// A room property key, used like the other room keys in this region.
    /// </summary>
    public const string NETROOMPASSWORD = "PassWord";
    /// <summary>
    /// A room property key, stored next to the player-side NETPLAYERPING ("netPing").
    /// </summary>
    public const string MASTERPING = "MasterPing";
    /// <summary>
    /// 服务器房间控制器viewID
    /// </summary>
    public const string NETROOMINGAMEVIEWID = "ingameViewId";
    /// <summary>
    /// 用于储存全体玩家的实时连接状态
    /// </summary>
    public const string NETROOMPLAYERS = "players";
    /// <summary>
    /// 保存Json格式的战斗场景布置
    /// </summary>
    public const string NETROOMSCENEDATA = "sceneData";
    /// <summary>
    /// 战斗副本名称
    /// </summary>
    public const string NETROOMBATTLESCENE = "battleScene";

    /// <summary>
    /// 蓝方vip积分 key:
    /// </summary>
    public const string NetRoomCampScore1 = "campScore1";
    /// <summary>
    /// 红方vip积分
    /// </summary>
    public const string NetRoomCampScore2 = "campScore2";

    /// <summary>
    /// 战斗方式 对应 NetRoomGameTypeEnum
    /// </summary>
    public const string NETROOMTYPE = "roomBattleType";

    /// <summary>
    /// 对战状态 int
    /// </summary>
    public const string NETROOMGAMESTATE = "roomGameState";


    /// <summary>
    /// 房间赢家 赢家UID
    /// </summary>
    public const string NETROOMWINNER = "roomWinner";

    /// <summary>
    /// 房间旧名称
    /// </summary>
    public const string NETOLDROOMNAME = "roomOldName";

    /// <summary>
    /// 房间输家 输家UID
    /// </summary>
    public const string NETROOMLOSSER = "roomLosser";

    /// <summary>
    /// 3v3 守荥城ID
    /// </summary>
    public const string NETROOMGUILDFIGHTCITYID = "C2";

    /// <summary>
    /// "C0" to "C3" are short room property keys. NETROOMGUILDFIGHTCITYID uses "C2" and
    /// NETROOMGUILDID uses "C3". A new short key must not reuse any of them in the same room's
    /// property table.
    /// </summary>
    public const string C0 = "C0";
    /// <summary>
    /// See C0.
    /// </summary>
    public const string C1 = "C1";

    #endregion
    #region NetPlayer属性索引
    /// <summary>
    /// NetPlayer
    /// </summary>
    public const string NETROOMPLAYERINFO = "RoomPlayerInfo";

    /// <summary>
    /// PUN keeps room properties and player properties in separate tables. That is why
    /// NETROOMPLAYERS and NETPLAYERPLAYERS can both use "players" without clashing. Within one
    /// table, every key here must be unique.
    /// </summary>
    public const string NETROOMOTHERPLAYERS = "RoomOtherPlayers";
    /// <summary>
    /// 房间主人UID
    /// </summary>
    public const string NETMASTERPLAYERUID = "MasterUID";
    /// <summary>
    /// 玩家唯一ID
    /// </summary>
    public const string NETPLAYERUID = "UID";
    /// <summary>
    /// 玩家名称
    /// </summary>
    public const string NETPLAYERNAME = "playerName";
    /// <summary>
    /// 角色名称
    /// </summary>
    public const string NETPLAYERHERONAME = "netPlayerHeroName";
    /// <summary>
    /// 是否是电脑
    /// </summary>
    public const string NETPLAYISCOMPUTER = "isComputer";
    /// <summary>
    /// 角色阵营  蓝方1 红方2
    /// </summary>
    public const string NETPLAYERCAMP = "camp";
    /// <summary>
    /// 角色状态 是否准备
    /// </summary>
    public const string NETPLAYERPLAYERS = "players";
    /// <summary>
    /// 角色外装
    /// </summary>
    public const string NETPLAYERDRESS = "dress";
    /// <summary>
    /// 头像
    /// </summary> 
    public const string NETPLAYERICON = "icon";
    /// <summary>
    /// 神体等级
    /// </summary> 
    public const string NETPLAYERLV = "LV";
    /// <summary>
    /// 全身装等
    /// </summary> 
    public const string NETPLAYERPOWER = "Power";
    /// <summary>
    /// 部屋ID
    /// </summary> 
    public const string NETPLAYERGUILDID = "GuildId";

    /// <summary>
    /// 部屋信息
    /// </summary> 
    public const string NETPLAYERGUILDINFO = "GuildInfo";

    /// <summary>
    /// 客户端开始时计时器是否已经倒数完第15秒
    /// </summary> 
    public const string NETPLAYERREADYTOBEGINTEAMBOSS = "IsReadyToBeginTeamBoss";

    /// <summary>
    /// 是否初始化完成
    /// </summary> 
    public const string NETPLAYERISINITREADY = "isInitReady";

    /// <summary>
    /// 全部玩家是否准备就绪NET_C为1v1
    /// </summary> 
    public const string NETPLAYERALLREADYLOAD = "allReadyLoad";
    /// <summary>
    /// 玩家对战场地标识 A1 B1 A2 B2
    /// </summary> 
    public const string NETPLAYERSTATION = "station";
    /// <summary>
    /// 玩家HeroID
    /// </summary> 
    public const string NETPLAYERHEROID = "HeroID";
    /// <summary>
    /// 当前选择角色ID
    /// </summary> 
    public const string NETPLAYERCURRENTPLAYERVIEWID = "currentSelectViewID";
    /// <summary>
    /// 队长是否已倒数后计时
    /// </summary> 
    public const string NETPLAYERISINCOUNTDOWN = "isInCountdown";
    /// <summary>
    /// 神将上出战顺序
    /// </summary> 
    public const string NETPLAYERORDER = "NetPlayerOrder";
    /// <summary>
    /// 客户加载进度
    /// </summary> 
    public const string NETPLAYERLOADPROGRESS = "loadProgress";
    /// <summary>
    /// 客户ping
    /// </summary> 
    public const string NETPLAYERPING = "netPing";
    /// <summary>
    /// A player property key. It uses the same "players"-style table as the other player keys
    /// above.
    /// </summary>
    public const string NETPLAYERGETNETALLINFO = "GetAllNetInfo";

    #endregion

    #region RPC方法名
    /// <summary>
    /// 同步属性的RPC
    /// </summary>
    public const string PunRPC_SynchronizationProperties = "PunRPC_SynchronizationProperties";
    /// <summary>
    /// 事件调用的RPC
    /// </summary>
    public const string PunRPC_OnEventCall = "PunRPC_OnEventCall";
    #endregion

    #endregion

    #region 空值
    /// <summary>
    /// 表示空值的位置
    /// </summary>
    public static readonly Vector3 Vector3Null = new Vector3(1e-05f, 1e-05f, 1e-05f);
    /// <summary>
    /// 表示空值的旋转
    /// </summary>
    public static readonly Quaternion QuaternionNull = Quaternion.Euler(1e-06f, 1e-06f, 1e-06f);
    #endregion
}
