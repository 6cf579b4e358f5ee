/*
 * Spawns counter-relation popups from GameInfo.RestranitData, whose "L" and "R" lists hold
 * comma-separated role names. Start picks the prefab from the version's fetter type, and the other
 * methods instantiate it under this object. In Ladder mode, used only in PvP fights, it uses
 * restraintgrop banners with RestraintShow. In Copy mode it uses rolegrop with RoleGropShow.
 * SetRestraint stacks one banner per pair; SetRestraint2 merges both lists and shows role groups
 * two at a time.
 */
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RestraintUI : MonoBehaviour
{
    private GameObject restraintgrop;

    private List<RestraintShow> listRestraint;

    private string[] roleNmae;
    private int Tpye = 1;
    private float time;

    void Start()
    {
        // The list is created before any early return, so SetRestraint can count it even when no
        // prefab was loaded.
        listRestraint = new List<RestraintShow>();
        listRestraint.Clear();
        if (VersionInit.Instance.versionVo.fetterType==VersionEnum.FetterType.Ladder)
        {
            // For a non-PvP Ladder fight, Start returns before registering this instance in
            // GameInfo.resraint.
            if (!GameInfo.fightSType.isPvp)
                return;
           Tpye = 1;
            restraintgrop = LoadManager.GetBundleAsset<GameObject>("fight/ui", "restraintgrop");
        }
        else if (VersionInit.Instance.versionVo.fetterType == VersionEnum.FetterType.Copy)
        {
            restraintgrop = LoadManager.GetBundleAsset<GameObject>("fight/ui", "rolegrop");
            Tpye = 2;
        }
        GameInfo.resraint = this;
    }

    public void SetRestraint()
    {
        if (GameInfo.RestranitData == null)
            return;

        // Banners already shown move down 80 units, matching the 80-unit spacing of the new ones.
        if (listRestraint.Count >= 1)
        {
            for (int i = 0; i < listRestraint.Count; i++)
            {
                if (listRestraint[i] != null)
                {
                    listRestraint[i].ScrollDown();
                }
            }
        }

        List<string> rights = GameInfo.RestranitData["R"];
        List<string> lefts = GameInfo.RestranitData["L"];
        // Each entry is split with ToArray(',') into the countering role and the countered role.
        // Left entries use type 1 and right entries use type 2. id keeps counting across both
        // lists, so 2 left entries and 1 right entry get offsets 0, 80 and 160.
        var id = 0;
        if (lefts.Count >= 1)
        {
            for (int i = 0; i < lefts.Count; i++)
            {
                id++;
                string[] ke = lefts[i].ToArray(',');
                SetRestraintgrop(restraintgrop, ke[0], ke[1], id, 1);
            }
        }

        if (rights.Count >= 1)
        {
            for (int i = 0; i < rights.Count; i++)
            {
                id++;
                string[] ke = rights[i].ToArray(',');
                SetRestraintgrop(restraintgrop, ke[0], ke[1], id, 2);
            }
        }
    }

    /// <summary>
    /// 克制面板
    /// </summary>
    /// <param name="s1">克制角色1</param>
    /// <param name="s2">被克制角色2</param>
    void SetRestraintgrop(GameObject obj, string s1, string s2, int id, int type, string s3 = null)
    {
        //克制方 type 1=左  2=右
        GameObject restraint = GameObject.Instantiate(obj);
        restraint.transform.SetParent(this.transform, false);
        // The vertical offset is (id - 1) * 80, so the first banner sits at the base position.
        restraint.GetComponent<RestraintShow>().init(type, s1, s2, (id - 1) * 80);
        listRestraint.Add(restraint.GetComponent<RestraintShow>());
    }


    /// <summary>
    /// Spawns three banners 0.5 s apart with fixed head names and a random type from 1 to 4, since
    /// Random.Range's integer maximum is exclusive. Every type except 1 uses the enemy-side
    /// sprites.
    /// </summary>
    IEnumerator Restraint(GameObject ojb)
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.5f);
            GameObject restraint = GameObject.Instantiate(ojb);
            restraint.transform.SetParent(transform, false);
            restraint.GetComponent<RestraintShow>().init(Random.Range(1, 5), "agnes", "dana", i * 80);
        }
    }

    #region 5v5能量卡技能角色显示

    /// <summary>
    /// 激活显示角色
    /// </summary>
    public void SetRestraint2()
    {
        if (GameInfo.RestranitData == null)
            return;

        // listR is the same List object stored under "R", so appending the "L" entries also grows
        // the list held in RestranitData.
        listR = GameInfo.RestranitData["R"];
        if (listR == null)
        {
            listR = GameInfo.RestranitData["L"];
        }
        else
        {
            for (int i = 0; i < GameInfo.RestranitData["L"].Count; i++)
            {
                listR.Add(GameInfo.RestranitData["L"][i]);
            }
        }

        if (listR.Count == 0)
            return;
        StartCoroutine(ListRoleGrop(listR));
    }

    public float GetDelayTime()
    {
        if (listR == null)
            return 0;
        // Returns the seconds the pairs take: ceil(count / 2) * 2, so 5 entries give 3 pairs and 6
        // s. The coroutine's initial 2.4 s wait is not included.
        return (float) System.Math.Ceiling(listR.Count / 2.0f) * 2;
    }

    private List<string> listR;

    /// <summary>
    /// After 2.4 s, entries are shown in pairs: slot 0 enters from the right and slot 1 from the
    /// left. Each new pair waits 2 s, so 3 entries show as i0 and i1 together, then i2 two seconds
    /// later.
    /// </summary>
    IEnumerator ListRoleGrop(List<string> listR)
    {
        yield return new WaitForSeconds(2.4f);
        int id = 0;
        if (listR.Count >= 1)
        {
            for (int i = 0; i < listR.Count; i++)
            {
                if (id % 2 == 0 && i != 0)
                {
                    yield return new WaitForSeconds(2f);
                }


                string[] str = listR[i].ToArray(',');
                SetRolegrop(restraintgrop, str, id % 2);
                id++;
            }
        }
    }

    void SetRolegrop(GameObject obj, string[] roleNmae, int index)
    {
        GameObject role = GameObject.Instantiate(obj);
        role.transform.SetParent(this.transform, false);
        var ro = role.GetComponent<RoleGropShow>();
        ro.init(roleNmae, index);
    }

    #endregion
}
