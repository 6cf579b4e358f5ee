/*
 * Forwards removal, hide, show and move updates to one static RemoteRoleCreater shared by all
 * instances. Each forwarder except UpdateRemoteRole is skipped while no creater is set.
 */
using UnityEngine;

namespace DORVILIO.Walk.Net
{
    public class RemoteRoleManager
    {
        public static RemoteRoleCreater remoteRoleCreater;
        public RemoteRoleManager()
        {
        }

        public void RemoveRemoteRole(string uid)
        {
            if (remoteRoleCreater) remoteRoleCreater.Delete(uid);
        }

        public void RemoveRemoteAll()
        {
            if (remoteRoleCreater) remoteRoleCreater.DeleteAll(); 
        }

        public void HideRemoteAll()
        {
            if (remoteRoleCreater) remoteRoleCreater.HideAll();
        }

        public void ShowRemoteAll()
        {
            if (remoteRoleCreater) remoteRoleCreater.ShowAll();
        }

        public void UpdateRemoteRole(string msg)
        { 
            // Has no check, so remoteRoleCreater must be assigned before move messages arrive.
            remoteRoleCreater.RecvMove(msg);
        }

        /// <summary>
        /// Has an empty body, so equipment updates change nothing.
        /// </summary>
        public void UpdateRemoteRoleEquie(string uid,EquieData equie)
        {

        }
    }
}
