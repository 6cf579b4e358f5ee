/*
 * Moves its GameObject toward a target Transform each frame and signals arrival once. Fly sets the
 * target, speed, arrival distance and callback. Update then steps toward the target without
 * overshooting. Within minDistance it stops and runs the callback, and if objectDestroy is set it
 * returns the object to the pool and removes this component.
 */
using System;
using UnityEngine;

/// <summary>
/// Defines the <see cref="FlyingObject" />.
/// </summary>
public class FlyingObject : MonoBehaviour
{
    /// <summary>
    /// Null means idle; Update does nothing until Fly or a direct assignment sets it.
    /// </summary>
    public Transform target;
    public float speed;
    public Action onFlyingEnd;
    public float minDistance = 1.0f;
    public bool objectDestroy = true;

    private void Update()
    {
        if (target != null) {
            var dis = Vector3.Distance(transform.position, target.position);
            // The step is capped at the remaining distance. With speed 10, a 0.1 s frame and 0.5
            // left, the step is 0.5, not 1.
            transform.Translate((target.position - transform.position).normalized * Mathf.Min(speed * Time.deltaTime, dis), Space.World);
            var curDis = Vector3.Distance(transform.position, target.position);
            if (curDis <= minDistance) {
                speed = 0f;
                target = null;
                // Cleared before the call, so a callback that the handler sets through Fly is kept.
                var callback = onFlyingEnd;
                onFlyingEnd = null;
                if (callback != null) {
                    callback();
                }
                if (objectDestroy) {
                    ObjectPoolManager.Unspawn(gameObject);
                    // Destroy(this) removes only this component; the GameObject is not destroyed
                    // here.
                    Destroy(this);
                }
            }
        }
    }

    /// <summary>
    /// Calling again mid-flight replaces the target and drops the earlier callback without running
    /// it.
    /// </summary>
    public void Fly(Transform target, float spd, float minDis, Action callback)
    {
        this.target = target;
        speed = spd;
        minDistance = minDis;
        onFlyingEnd = callback;
    }
}
