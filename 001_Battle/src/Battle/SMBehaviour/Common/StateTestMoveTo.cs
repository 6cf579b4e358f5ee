/*
 * Moves the stage object at set points of an animator state. After an entry's castingTime passes,
 * it either snaps to the first target from GetSpawnTargets, keeping its own z and adding an
 * optional offset turned by the target's or its own transform, then may face that target by
 * comparing x; or, with no target mode, it shifts by its own transformed offset. Every fired entry
 * then calls ApplyForce with a null force and its per-axis reset flags.
 */
using UnityEngine;
using com.ootii.Physics;

namespace Battle.SMBehaviour.Common {
	[System.Serializable]
	public class StateTestMoveToInfo
    {
		public float castingTime;
        public bool resetPreviousX;
        public bool resetPreviousY;
        public bool resetPreviousZ;
		public bool useMoveToPosition;
		/// <summary>
		/// Read only when both useMoveToTarget and useMoveToPosition are set; chooses whose
		/// transform turns moveToPosition.
		/// </summary>
		public Battle.Enum.GameObjectBasedUpon baseOnPostion = Battle.Enum.GameObjectBasedUpon.Target;
        public Vector3 moveToPosition = Vector3.zero;
        public bool useMoveToTarget;
        public Battle.Enum.GetTargetType moveToTarget;
        /// <summary>
        /// Only read on the target path; defaults to facing the target.
        /// </summary>
        public bool lookatTaret = true;
        public bool casted { get; set; }
    }

	public class StateTestMoveTo :  BattleStateTestData
	{
		
		/// <summary>
		/// 数据
		/// </summary>
		public StateTestMoveToInfo[] data = new StateTestMoveToInfo[0];
		protected StateTestMoveToInfo[] currentData;
		
		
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
			
			currentData = CloneObject.Clone(data) as StateTestMoveToInfo[];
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

					if (currentData[i].useMoveToTarget)
					{
						IHit[] whatToHit = battleStageObject.GetSpawnTargets(currentData[i].moveToTarget);
						// With no target, or a first target whose transform is gone, the object
						// stays put, yet the entry is still marked cast and ApplyForce below still
						// runs.
						if (whatToHit != null && whatToHit.Length > 0 && whatToHit[0].m_transform)
						{
							Vector3 toPosition = whatToHit[0].m_transform.position;
							// Example: a target at (5, 0, 3) and this object at z 1 give (5, 0,
							// 1). A Self-based offset of (-1, 0, 0) on an unrotated, unscaled
							// object makes that (4, 0, 1), and since 4 < 5, SetFace("right")
							// follows.
							toPosition.z = battleStageObject.m_transform.position.z;
							if (currentData[i].useMoveToPosition)
							{
								if (currentData[i].baseOnPostion == Battle.Enum.GameObjectBasedUpon.Target)
								{
									Vector3 optionPos = whatToHit[0].m_transform.TransformVector(currentData[i].moveToPosition);
									toPosition += optionPos;
								}
								else if(currentData[i].baseOnPostion == Battle.Enum.GameObjectBasedUpon.Self)
								{
									Vector3 optionPos = battleStageObject.m_transform.TransformVector(currentData[i].moveToPosition);
									toPosition += optionPos;
								}
							}
							battleStageObject.m_transform.position = toPosition;

							if (currentData[i].lookatTaret)
							{
								// Equal x values leave the facing unchanged.
								if (battleStageObject.m_transform.position.x > whatToHit[0].m_transform.position.x)
								{
									battleStageObject.SetFace("left");
								}
								else if (battleStageObject.m_transform.position.x < whatToHit[0].m_transform.position.x)
								{
									battleStageObject.SetFace("right");
								}
							}
						}
					}
					else if(currentData[i].useMoveToPosition)
					{
						// Here the offset is added to the current position rather than placing the
						// object at a point.
						Vector3 optionPos = battleStageObject.m_transform.TransformVector(currentData[i].moveToPosition);
						battleStageObject.m_transform.position += optionPos;
					}

                    // Runs for every fired entry, whether or not the object moved.
                    battleStageObject.ApplyForce(null,currentData[i].resetPreviousX,currentData[i].resetPreviousY,currentData[i].resetPreviousZ);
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
