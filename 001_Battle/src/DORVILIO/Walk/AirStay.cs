/*
 * Makes the object hover by moving only its y coordinate along a sine wave around the position it
 * had at Start, with scale as the wave height; x and z are reset to that start position every
 * frame.
 */
using UnityEngine;

namespace DORVILIO.Walk
{
    /// <summary>
    /// 悬浮效果
    /// </summary>
    public class AirStay : MonoBehaviour
    {
        public float scale = 1;
        Vector3 orginPos;
        Vector3 newPos;
        Transform transf;
        float sumtime;

        // Use this for initialization
        private void Start()
        {
            transf = transform;
            orginPos = transf.position;
        }

        // Update is called once per frame
        void Update()
        {
            // Doubling deltaTime gives one full up-and-down cycle about every 3.14 seconds; with
            // scale 1 the offset swings between -1 and +1.
            sumtime += Time.deltaTime * 2;
            float offset = scale * Mathf.Sin(sumtime);
            newPos = orginPos;
            newPos.y = orginPos.y + offset;
            transform.position = newPos;
        }
    }
}
