/*
 * Wanders the object over the ground. While idle it picks a random spot up to distanceScale away
 * horizontally, casts a ray down from rayHigh above it to find the ground, then walks there in a
 * straight line at speed, mirroring the sprite to face left or right. Update switches between the
 * two states through isWalking, which BeginWalk and EndWalk set. BeginWalk needs targetPos to be
 * set already, because it times the walk from the distance. A new target is sought on the very
 * next idle frame.
 */
using UnityEngine;

namespace DORVILIO.Walk
{
    /// <summary>
    /// 随机移动
    /// </summary>
    public class BaseRandomMove : MonoBehaviour
    {
        public Vector2 timeRange = Vector2.one;
        public float distanceScale = 1;
        public float speed = 5;
        /// <summary>
        /// The ray starts at the current y plus rayHigh, so ground higher than that start point
        /// cannot be hit.
        /// </summary>
        public float rayHigh = 10;
        bool isWalking = false;
        float randTime;
        float randTargetTime;
        float curTime;
        float moveTime;
        Vector3 orginPos = Vector3.zero;
        Vector3 targetPos = Vector3.zero;

        // Use this for initialization
        void Start()
        {
            targetPos = transform.position;
            orginPos = targetPos;
            MakeRandTargetTime();
        }

        void MakeRandTargetTime()
        {
            randTargetTime = Random.Range(2f, 4f);
            
        }

        /// <summary>
        /// 查找一个随机的位置(在某个范围内)
        /// </summary>
        /// <param name="targetPos"></param>
        /// <returns></returns>
        bool FindTargetPos(out Vector3 targetPos)
        {
            //随机距离
            Vector2 rand = Random.insideUnitCircle * distanceScale;
            //随机的位置
            Vector3 p = transform.position;
            // insideUnitCircle's x and y go onto world x and z, so the offset is horizontal and at
            // most distanceScale long.
            p.x += rand.x;
            p.z += rand.y;
            p.y += rayHigh;
            Ray r = new Ray(p, Vector3.down);
            RaycastHit info;
            // The hit point becomes the target, so the target sits at the ground height under the
            // random spot; with nothing below, the caller gets zero and false.
            if (Physics.Raycast(r, out info))
            {
                targetPos = info.point;
                return true;
            }
            targetPos = Vector3.zero;
            return false;
        }

        /// <summary>
        /// 翻转sprite
        /// </summary>
        void flip()
        {
            // Faces by direction: moving toward smaller x sets scale x to minus scale y, otherwise
            // to plus scale y; with scale y 2 that is -2 moving left and 2 moving right.
            if (targetPos.x - orginPos.x < 0)
            {
                Vector3 s = transform.localScale;
                s.x = s.y * -1;
                transform.localScale = s;
            }
            else
            {
                Vector3 s = transform.localScale;
                s.x = s.y;
                transform.localScale = s;
            }
        }

        protected void BeginWalk()
        {
            orginPos = transform.position;
            curTime = 0;
            // For example, 10 units at speed 5 give a moveTime of 2 seconds.
            moveTime = Vector3.Distance(orginPos, targetPos) / speed;
            isWalking = true;
            Vector3 pos;
            if (FindTargetPos (out pos))
            {
                
            }
            flip();
        }

        protected void EndWalk()
        {
            isWalking = false;
        }


        // Update is called once per frame
        void Update()
        {
            if (isWalking)
            {
                curTime += Time.deltaTime;
                // curTime / moveTime runs from 0 to 1 over the walk; Lerp clamps values past 1, so
                // the last frame lands exactly on the target.
                transform.position = Vector3.Lerp(orginPos, targetPos, curTime / moveTime);
                if (curTime > moveTime)
                {
                    EndWalk();
                }
            }
            else
            {
                // A failed raycast leaves isWalking false, so the search repeats each frame until
                // ground is found.
                if (FindTargetPos(out targetPos))
                {
                    BeginWalk();
                }
            }
        }
    }
}
