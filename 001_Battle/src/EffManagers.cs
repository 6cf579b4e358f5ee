/*
 * Static helpers for battle effects. Each Create2dEffect overload passes into the full one, which
 * asks EffectManager for an instance, places it, cancels a mirrored x scale, turns it to the
 * parent's facing and can bind it to the parent with an offset. SetAtkState and GetAtkState share
 * a static map from a name to a list of state names. GetEffInAnimator collects the effect prefabs
 * referenced by an Animator's test-data behaviours for chosen states.
 */
using System;
using System.Collections.Generic;
using Battle;
using Battle.SMBehaviour.Common;
using M.Effect;
using UnityEngine;

/// <summary>
/// 创建2D特效管理器
/// </summary>
public class EffManagers : MonoBehaviour
{
    #region 公共
    public static EffectController Create2dEffect(int id, Transform parent, bool isParent = true, bool isPool = true)
    {
        return Create2dEffect(null, id, parent, isParent, isPool);
    }
    public static EffectController Create2dEffect(string key, int id, Transform parent, bool isParent = true, bool isPool = true)
    {
        // parent's position and rotation are read here, so this overload needs a non-null parent.
        return Create2dEffect(key, id, parent, parent.position, parent.rotation, isParent, isPool);
    }
    public static EffectController Create2dEffect(int id, Transform parent, Vector3 position, Quaternion rotation, bool isParent = true, bool isPool = true)
    {
        return Create2dEffect(null, id, parent, position, rotation, isParent, isPool);
    }
    
    public static EffectController Create2dEffect(string key, int id, Transform parent, Vector3 position, Quaternion rotation, bool isParent = true, bool isPool = true)
    {
        // Returns null when EffectManager is not valid; if Create gives no object, ec stays null
        // and null is returned too.
        if (EffectManager.IsValid())
        {
            GameObject obj = EffectManager.I.Create(key, id, position, rotation);
            EffectController ec = null;
            if (obj != null)
            {
                obj.transform.position = position;
                obj.transform.rotation = rotation;
                // Negates the local x scale so the object's world x scale is no longer mirrored.
                if (obj.transform.lossyScale.x < 0)
                {
                    obj.transform.localScale = Vector3.Scale(obj.transform.localScale, new Vector3(-1, 1, 1));
                }
                ec = obj.GetComponent<EffectController>();
                if (parent != null)
                {
                    // A parent with positive world x scale gets identity rotation, a negative one
                    // gets 180 degrees about Y, and exactly zero keeps the passed rotation.
                    if (parent.lossyScale.x > 0)
                    {
                        obj.transform.rotation = Quaternion.identity;
                    }
                    else if (parent.lossyScale.x < 0)
                    {
                        obj.transform.rotation = Quaternion.Euler(0, 180, 0);
                    }
                    
                    if(isParent)
                    {
                        // The offset keeps the spawn point relative to the parent; position
                        // (3,1,0) with parent at (2,0,0) binds at (1,1,0).
                        Vector3 posOffset = position - parent.position;
                        ec.SetTarget(parent, posOffset);
                    }
                }
            }
            return ec;
        }
        return null;
    }

    public static EffectController Create2dSMBEffect(int id, Transform parent)
    {
        return Create2dSMBEffect(null, id, parent);
    }
    
    /// <summary>
    /// parent is not read; the effect is created by key and id only and returned without placement.
    /// </summary>
    public static EffectController Create2dSMBEffect(string key, int id, Transform parent)
    {
        if (EffectManager.IsValid())
        {
            var go = EffectManager.I.Create(key, id);
            return go.GetComponent<EffectController>();
        }
        return null;
    }

    /// <summary>
    /// 处理2D特效朝向
    /// </summary>
    public static void Process2dEffectRotation(Transform tr, Transform parent)
    {
        if (tr != null)
        {
            // Negates the local x scale to undo the mirroring; the rotation flip below sets the
            // facing.
            if (tr.lossyScale.x < 0)
            {
                tr.transform.localScale = Vector3.Scale(tr.transform.localScale, new Vector3(-1, 1, 1));
            }
            // A mirrored parent adds 180 degrees about Y on top of the current rotation; for
            // example, a parent x scale of -1 turns the effect to face left.
            if (parent.lossyScale.x < 0)
            {
                tr.transform.rotation = tr.transform.rotation * Quaternion.Euler(0, 180, 0);
            }
        }
    }

    /// <summary>
    /// 设置角色对应的特效的state
    /// </summary>
    /// <param name="name"></param>
    /// <param name="stateName"></param>
    public static void SetAtkState(string name, List<string> stateName)
    {
        // The first call stores the passed list itself. Later calls append only names that are not
        // there yet, so existing [A,B] merged with [B,C] becomes [A,B,C], and the caller's first
        // list is changed with it.
        if (!dicAtkState.ContainsKey(name))
        {
            dicAtkState.Add(name, stateName);
        }
        else
        {
            for (int i = 0, len = stateName.Count; i < len; i++)
            {
                if (!dicAtkState[name].Contains(stateName[i]))
                {
                    dicAtkState[name].Add(stateName[i]);
                }
            }
        }
    }
    /// <summary>
    /// Returns the stored list itself, or null for an unknown name.
    /// </summary>
    public static List<string> GetAtkState(string name)
    {
        if (!dicAtkState.ContainsKey(name))
        {
            return null;
        }
        return dicAtkState[name];
    }

    static Dictionary<string, List<string>> dicAtkState = new Dictionary<string, List<string>>();
    #endregion

    #region 获得攻击特效
    /// <summary>
    /// 从animator获得攻击特效-->帧事件
    /// </summary>
    public static List<GameObject> GetEffInAnimator(Animator an, List<string> stateName = null)
    {
        List<GameObject> effs = new List<GameObject>();
        // A null stateName means the six default states Attack1 to Attack3 and Skill1 to Skill3.
        if (stateName == null)
        {
            stateName = new List<string>();
            stateName.Add("Attack1");
            stateName.Add("Attack2");
            stateName.Add("Attack3");
            stateName.Add("Skill1");
            stateName.Add("Skill2");
            stateName.Add("Skill3");
        }
        // Behaviours whose stateName is not in the list are skipped.
        BattleStateTestData[] behaviours = an.GetBehaviours<BattleStateTestData>();
        for (int i = 0, len = behaviours.Length; i < len; i++)
        {
            if (stateName.Contains(behaviours[i].stateName))
            {
                // Projectile behaviours give their flight, ground-hit and impact prefabs, particle
                // behaviours give their effect prefabs, and hit behaviours give hit particles.
                // Other behaviour types add nothing, null entries are skipped and duplicates are
                // not removed.
                if (behaviours[i] is StateTestProjectile)
                {
                    StateTestProjectile t = behaviours[i] as StateTestProjectile;
                    Projectile[] p = t.data.data;
                    for (int q = 0, qLen = p.Length; q < qLen; q++)
                    {
                        if (p[q].projectilePrefab != null)
                        {
                            effs.Add(p[q].projectilePrefab);
                        }
                        if (p[q].hitGroundPrefab != null)
                        {
                            effs.Add(p[q].hitGroundPrefab);
                        }
                        if (p[q].impactPrefab != null)
                        {
                            effs.Add(p[q].impactPrefab);
                        }
                    }
                }
                else if (behaviours[i] is StateTestParticleEffect)
                {
                    StateTestParticleEffect t = behaviours[i] as StateTestParticleEffect;
                    StateParticleEffect[] p = t.data.data;
                    for (int q = 0, qLen = p.Length; q < qLen; q++)
                    {
                        if (p[q].particleEffect != null && p[q].particleEffect.prefab != null)
                        {
                            effs.Add(p[q].particleEffect.prefab);
                        }
                    }
                }
                else if (behaviours[i] is StateTestHit)
                {
                    StateTestHit t = behaviours[i] as StateTestHit;
                    Hit[] h = t.data.hits;
                    for (int i1 = 0, len1 = h.Length; i1 < len1; i1++)
                    {
                        for (int j = 0, len2 = h[i1].hitEffects.Length; j < len2; j++)
                        {
                            if (h[i1].hitEffects[j].hitParticle != null)
                            {
                                effs.Add(h[i1].hitEffects[j].hitParticle);
                            }
                        }
                    }
                }
            }
        }
        return effs;
    }
    #endregion
}
