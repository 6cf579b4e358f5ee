/*
 * Tests a projectile state, then creates a Projectile and passes the new GameObject back through
 * out.
 */
using UnityEngine;
using Battle.SMBehaviour.Common;

namespace Battle
{
    public interface IStateTestProjectile
    {
        bool ISTestProjectile(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestProjectile stateTest);
        bool ISCreateProjectile(Projectile projectile, out GameObject create);
    }
}
