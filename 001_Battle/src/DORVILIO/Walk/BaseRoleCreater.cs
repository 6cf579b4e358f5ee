/*
 * Instantiates a role from one fixed prefab path under Resources, returning null when that prefab
 * cannot be loaded.
 */
using UnityEngine;

namespace DORVILIO.Walk
{
    public class BaseRoleCreater : MonoBehaviour
    {
        protected GameObject CreateRole(string id)
        {
            GameObject perfab = Resources.Load<GameObject>("Walk/Role/Leon_2");
            if (perfab)
            {
                return GameObject.Instantiate(perfab);
            }
            return null;
        }
    }
}
