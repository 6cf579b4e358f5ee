using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 复用特效
/// </summary>
public class ParticleManagers : MonoBehaviour
{
    public static List<GameObject> ListObj = new List<GameObject>(); // 列表容器

    /// <summary>
    /// 创建特效
    /// </summary>
    public static GameObject Create2dEffect(GameObject obj, Vector3 position, Quaternion rotation)
    {
        // The first inactive pooled object made from obj is moved to the new position and rotation
        // and turned back on, and the method always returns null.
        if (ListObj.Count >= 1)
        {
            foreach (var item in ListObj)
            {
                if(item == null)
                {
                    continue;
                }

                if (item.activeSelf == false && item.name == obj.name + "(Clone)")
                {
                    item.transform.SetPositionAndRotation(position, rotation);
                    item.SetActive(true);
                    return null;
                }
            }
        }

        var go = Instantiate(obj, position, rotation);
        // New instances get an EffReuse with a 2 s life, so they deactivate and become reusable.
        go.AddComponent<EffReuse>().time = 2;
        ListObj.Add(go);
        return null;
    }
}
