/*
 * When a collider on the enemy layer enters this trigger, the first Collider2D on that enemy is
 * switched from trigger to solid, so it collides physically from then on.
 */
using Battle;
using UnityEngine;

public class GrondOnCollision : MonoBehaviour
{



    private void OnCollisionStay2D(Collision2D coll)
    {
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer(CollisionLayer.Enemy.ToString()))
        {
            other.gameObject.GetComponent<Collider2D>().isTrigger = false;
        }
    }
}
