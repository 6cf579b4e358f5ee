/*
 * Whenever base ProcessBuff returns true, this buff sets the controller's isInvincible flag. After
 * the base Awake it sets order to 100, and its data comes from InvincibleBuffData.
 */
using LitJson;
using M.Effect;
using UnityEngine;
using DG.Tweening;
namespace Battle.Buff
{
    /// <summary>
    /// 无敌状态
    /// </summary>
    public class InvincibleBuff : BaseBuff
    {
        public InvincibleBuff() : base() { }

        protected override void Awake()
        {
            base.Awake();
            order = 100; //优先顺序
        }
        public override bool ProcessBuff(float deltaTime)
        {
            if (base.ProcessBuff(deltaTime))
            {
                buffController.isInvincible = true;
                return true;
            }
            return false;
        }

        protected override BaseBuffData CreateBuffData()
        {
            return new InvincibleBuffData();
        }
    }
}
