/*
 * Treats the object as a sphere whose diameter is its x scale: IsArea is true for points within
 * half that distance of its position.
 */
using UnityEngine;

namespace DORVILIO.Walk
{
    public class NoWalkArea : MonoBehaviour
    {
        public bool IsArea(Vector3 point)
        {
            var T = this.transform;
            var v = Vector3.Distance(T.position, point);
            return v <= Mathf.Abs(T.localScale.x * 0.5f);
        }
    }
}
