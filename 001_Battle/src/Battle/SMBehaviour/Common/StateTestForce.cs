/*
 * Applies one-shot forces to the stage object as an animator state plays. Initialize builds
 * currentData from data. Each update then marks every entry whose castingTime has passed and hands
 * its force, turned into world space, to ApplyForce along with that entry's per-axis reset flags.
 */
using com.ootii.Physics;
using UnityEngine;

namespace Battle.SMBehaviour.Common
{
	[System.Serializable]
	public class StateTestForceInfo
	{
		public float castingTime;

		public bool resetPreviousX;
		public bool resetPreviousY;
		public bool resetPreviousZ;
		
		public Force appliedForce = new Force();
        public bool casted { get; set; }

    }

	public class StateTestForce : BattleStateTestData
	{
		/// <summary>
		/// 数据
		/// </summary>
		public StateTestForceInfo[] data = new StateTestForceInfo[0];
		protected StateTestForceInfo[] currentData;

		protected override void Initialize(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			base.Initialize(animator, stateInfo, layerIndex);
			
			if(battleStageObject == null)
			{
				return;
			}
			
			if(data == null)
			{
				return;
			}

			currentData = CloneObject.Clone(data) as StateTestForceInfo[];
		}

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			base.OnStateEnter(animator, stateInfo, layerIndex);
		}
		public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			base.OnStateUpdate(animator, stateInfo, layerIndex);
			
			if (!doUpdate || !isInitData || battleStageObject == null)
			{
				return;
			}
			
			float normalizedTime = StateInfoLength(animator, stateInfo);
			
			for (int i = 0; i < currentData.Length; i++)
            {
				// The comparison is strict, so an entry with castingTime 0 fires only once time is
				// above 0.
				if(!currentData[i].casted && currentData[i].castingTime < normalizedTime)
                {
					currentData[i].casted = true;

                    Force force = CloneObject.Clone(currentData[i].appliedForce) as Force;

                    // TransformVector turns the local Value into world space, scale included: a
                    // local (2, 0, 0) on an unscaled object turned 180° about Y becomes (-2, 0,
                    // 0). The change is made on the Clone result rather than on appliedForce.
                    force.Value = battleStageObject.m_transform.TransformVector(force.Value);
					battleStageObject.ApplyForce(force, currentData[i].resetPreviousX, currentData[i].resetPreviousY,currentData[i].resetPreviousZ);
                }

            }
			
			CheckNextLoop(animator, stateInfo, layerIndex);
		}

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			base.OnStateExit(animator, stateInfo, layerIndex);
		}
	}

}
