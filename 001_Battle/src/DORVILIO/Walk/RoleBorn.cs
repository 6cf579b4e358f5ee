/*
 * Tracks a role's distance from this spawn point and reacts when it walks away and back. Init
 * binds the role and must run before UpdateRole; Start records the point. Except at Town points,
 * passing leaveDistance marks the role as left. Coming back within enterDistance then fires once:
 * it leaves the room, hands targetposname to the creator singleton, idles the role and, when there
 * is no callback, opens the copy selection UI.
 */
using UnityEngine;
namespace DORVILIO.Walk
{
    public enum BornPosType
    {
        Town,
        Copy,
        Born,
        Transform,
    }

    public class RoleBorn : MonoBehaviour
    {
        //基于创建位置的小怪的出生离开距离
        public float leaveDistance = 1;
        public float enterDistance = 1;
        public string posname;

        [HideInInspector]
        public  PersonModel role;
        [HideInInspector]
        public BornPosType type;
        //传送门对应的地点
        public string targetLevel;
        //传送门目标对应地点的名字
        public string targetposname;
        [HideInInspector]
        public LocalRoleCreater creater;
        Vector3 thisPos;
        Transform targetObjTransf;
        float curdistance;  //追踪当前距离
        bool isLeave;
        bool isLoading;
        public bool IsLeave { get { return isLeave; } set { isLeave = value; } }

        public void Init(PersonModel newrole)
        {
            role = newrole;
            targetObjTransf = role.transform;
            // thisPos is set in Start, so if Init runs first this distance is measured from the
            // world origin.
            curdistance = Vector3.Distance(thisPos, targetObjTransf.position);
        }

        void Start()
        {
            thisPos = transform.position;
        }

        public void UpdateRole()
        {
            if (type == BornPosType.Town)
                return;
            float distance = Vector3.Distance(thisPos, targetObjTransf.position);
            if (distance > leaveDistance)
            {
                isLeave = true;
                if (LocalRoleCreater.singleton)
                {
                    LocalRoleCreater.singleton.isNpcCopy = false;
                }
            }
            // With both distances at 1, going 1.5 away sets isLeave; returning to 0.8 runs this
            // block once and clears it.
            if (isLeave && distance < enterDistance)
            {
                isLeave = false;
                DORVILIO.Walk.Net.WalkServerAPI.LeaveRoom(false);
                LocalRoleCreater.singleton.TargetBornPosName = targetposname;
                role.setCurAction("Idle");
                if (LocalRoleCreater.callBack == null)
                    MainController.OpenUI("CopySelect", null, null, false, true, null);
            }
        }
    }
}
