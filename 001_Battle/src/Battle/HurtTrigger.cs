/*
 * On Awake, fills owner from the nearest BattleStageObject on this object or its parents when
 * unset, then moves the object to the Hurt layer.
 */
using UnityEngine;
using com.ootii.Helpers;

namespace Battle
{
    public class HurtTrigger : MonoBehaviour
    {        
        public BattleStageObject owner;

        void Awake()
        {
            if (owner == null)
            {
                owner = GetComponentInParent<BattleStageObject>();
            }

            gameObject.layer = LayerMask.NameToLayer("Hurt");
        }
    }
}
