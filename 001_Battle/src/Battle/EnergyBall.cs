/*
 * An enemy energy ball that behaves like a fixed structure. It always reports a steel body and has
 * no AI to reset. It registers in its side's building list, skips the hit colour flash, and
 * notifies the tower-rune fight type before running the base death routine.
 */
using System.Collections;
using UnityEngine;

namespace Battle
{
    //////////////////////////////////////////////////////////////////////////////////////
    /////////////////////////////////敌方能源球///////////////////////////////////////////
    public class EnergyBall : RoleBase
    {
        public EnergyBall()
        {
        }

        public override bool realSteelBody
        {
            get
            {
                return true;
            }
        }

        public override void ResetAI()
        {

        }

        protected override void AddListRole(bool enemy)
        {
            if (enemy)
            {
                GameInfo.OpponentStageObjects.AddBuilding(this);
            }
            else
            {
                GameInfo.SelfSideStageObjects.AddBuilding(this);
            }
        }

        protected override IEnumerator OnDie()
        {
            if (GameInfo.fightSType.isTowerRune)
            {
                GameInfo.fightSType.fightStartTowerRune.typeData.OnEnergyBallDie();
            }
            // The base death handling still runs after the tower-rune notice.
            return base.OnDie();
        }

        public override IEnumerator RedBody(int attackId = 0)
        {
            //不受攻击改变颜色
            yield break;
        }
    }
}
