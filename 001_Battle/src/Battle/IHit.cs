using System;
using Battle.Enum;
using Battle.Effect;
using Battle.Buff;
using Common;
using Battle;
using com.ootii.Physics;

namespace Battle
{
	/// <summary>
	/// 受击接口
	/// </summary>
	public interface IHit
	{
		/// <summary>
		/// 角色统一类
		/// </summary>
		StageObject m_stageObject { get; }

		/// <summary>
		/// Buff控制管理
		/// </summary>
		BuffController m_buffController { get; }

		/// <summary>
		/// 游戏对象
		/// </summary>
		UnityEngine.GameObject m_gameObject { get; }

		/// <summary>
		/// 变换
		/// </summary>
		UnityEngine.Transform m_transform { get; }

		/// <summary>
		/// 角色中心位置
		/// </summary>
		UnityEngine.Vector3 ActorCenter { get; }

		/// <summary>
		/// 是否死亡
		/// </summary>
		bool IsDie { get; }

		/// <summary>
		/// 即将死亡
		/// </summary>
		bool IsInDie { get; }

		/// <summary>
		/// 数据
		/// </summary>
		FightRoleVo Data { get; }

		/// <summary>
		/// 锁定的目标
		/// </summary>
		IHit[] LockTargets { get; set; }

		/// <summary>
		/// 技能锁定的目标
		/// </summary>
		IHit[] SkillLockTargets { get; set; }

		/// <summary>
		/// 拉入所有的者
		/// </summary>
		object[] LockPullInOwner { get; }

		/// <summary>
		/// 死锁的所有者
		/// </summary>
		object[] LockHitOwner { get; }

		/// <summary>
		/// 获取对象
		/// </summary>
		/// <returns></returns>
		IHit[] GetTargets (GetTargetType type);

		/// <summary>
		/// Like GetTargets, with the same type flags.
		/// </summary>
		IHit[] GetSpawnTargets (GetTargetType type);

		/// <summary>
		/// Takes targets from the trigger's hit list, starting from the given array.
		/// </summary>
		IHit[] GetHitTargets (IOnTriggerTest trigger, GetTargetType type, IHit[] targets = null);

        /// <summary>
        /// Takes targets from the trigger's blockable list.
        /// </summary>
        IHit[] GetBlockableTargets(IOnTriggerTest trigger, GetTargetType type);

		/// <summary>
		/// 是否已经创建好
		/// </summary>
		bool IsStart { get; set; }

		/// <summary>
		/// The reset flags clear each axis of the earlier force before this one is added.
		/// </summary>
		void AddForce (com.ootii.Physics.Force force, bool resetPreviousX, bool resetPreviousY, bool resetPreviousZ);

		void ApplyForce (com.ootii.Physics.Force force, bool resetPreviousX, bool resetPreviousY, bool resetPreviousZ);

		/// <summary>
		/// 检查是否能够格挡
		/// </summary>
		/// <param name="fromAttack">攻击发起方</param>
		/// <returns></returns>
		bool CheckBlocking (UnityEngine.Object fromAttack);

		/// <summary>
		/// 检查是否能够格挡
		/// </summary>
		/// <param name="fromAttack"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		bool CheckBlocking (UnityEngine.Object fromAttack, object data);

		/// <summary>
		/// 受击
		/// </summary>
		/// <param name="fromAttack">受击发起方</param>
		/// <param name="data">技能数据</param>
		/// <param name="position">受击位置（技能触发器在世界坐标系的xz坐标，y是碰撞到对方的贴图厚度的中心）</param>
		/// <param name="rotation">触发器的Z轴轴向量</param>
		/// <returns></returns>
		GetHitResult GetHit (UnityEngine.Object fromAttack, object data, UnityEngine.Vector3 position, UnityEngine.Quaternion rotation);

		/// <summary>
		/// 增益
		/// </summary>
		/// <param name="fromAttack">增益发起方</param>
		/// <param name="data">技能数据</param>
		/// <param name="position">受击位置</param>
		/// <param name="rotation">旋转</param>
		GetHitResult GetHelp (UnityEngine.Object fromAttack, object data, UnityEngine.Vector3 position, UnityEngine.Quaternion rotation);

		/// <summary>
		/// Buff
		/// </summary>
		/// <param name="fromAttack">buff发起方</param>
		/// <param name="data">技能数据</param>
		/// <param name="position">受击位置</param>
		/// <param name="rotation">旋转</param>
		GetHitResult GetBuff (UnityEngine.Object fromAttack, object data, UnityEngine.Vector3 position, UnityEngine.Quaternion rotation);

		/// <summary>
		/// 预击
		/// </summary>
		/// <param name="predict"></param>
		void PredictEnter (PredictEffect predict);

		/// <summary>
		/// 预击更新
		/// </summary>
		/// <param name="predict"></param>
		void PredictUpdate (PredictEffect predict);

		/// <summary>
		/// 离开预击
		/// </summary>
		/// <param name="predict"></param>
		void PredictExit (PredictEffect predict);

		/// <summary>
		/// 排序方式 - 根据离视角最近
		/// </summary>
		/// <param name="targets"></param>
		/// <returns></returns>
		IHit[] SortByDistance (IHit[] targets);

		/// <summary>
		/// 排序方式 - 随机目标
		/// </summary>
		/// <param name="targets"></param>
		/// <returns></returns>
		IHit[] RandomTargets (IHit[] targets);

		/// <summary>
		/// 排序方式 - 排除最低血目标
		/// </summary>
		/// <param name="targets"></param>
		/// <returns></returns>
		IHit[] LeastHpTargets (IHit[] targets);

		/// <summary>
		/// 被捉了受击
		/// </summary>
		/// <param name="h"></param>
		void OnHitInArm (Hit h);

		/// <summary>
		/// 是否拉过队友丢的
		/// </summary>
		/// <returns><c>true</c> if this instance is lock pull in owner the specified owner; otherwise, <c>false</c>.</returns>
		/// <param name="owner">Owner.</param>
		bool IsLockPullInOwner (object owner);

		/// <summary>
		/// 是否拉过队友丢的共享攻击对象
		/// </summary>
		/// <returns><c>true</c> if this instance is lock hit owner the specified owner; otherwise, <c>false</c>.</returns>
		/// <param name="owner">Owner.</param>
		bool IsLockHitOwner (object owner);

        /// <summary>
        /// 能不能作为技能的攻击对象
        /// </summary>
        bool canSelected { get; }
	}
}
