/*
 * Top-level copy-activity panel that reorders its child entries on open and keeps the red-dot
 * message state current. Start sorts the Objs entries according to the version's
 * copyActivityTimeType, then registers this object as the shared Panel_copyActivBase.single, which
 * OnDestroy clears again. Entering the panel hides effects on CopySelectMapV2 if that map exists,
 * and OnDestroy shows them again. After entering, a fixed set of "copyAct" red-dot keys is
 * refreshed. Closing marks copy-activity messages as read and hides the "CopyActivPanel" view.
 */
using UnityEngine;
using System;
using TMPro;
using LitJson;
using System.Collections.Generic;

public class Panel_CopyActiv : Panel_copyActivBase
{
    [SerializeField]
    private TextMeshProUGUI txt_Title;

    [SerializeField]
    private GameObject[] Objs;

    public override void Awake()
    {
        txt_Title.text = Language.Get(43005);
    }

    // Use this for initialization
    public override void Start()
    {
        switch (VersionInit.Instance.versionVo.copyActivityTimeType)
        { 
            case VersionEnum.CopyActivityOpenType.LevelVsTime:
                // Sorting a copy leaves the serialized Objs array in its original order; only the
                // sibling order in the hierarchy changes.
                List<GameObject> list = new List<GameObject>();
                for (int i = 0; i < Objs.Length; i++)
                {
                    list.Add(Objs[i]);
                }
                // Orders by lower openLv first and breaks ties by lower openfuncID. For example,
                // levels 10 and 20 put the level-10 entry first, and two level-10 entries with IDs
                // 3 and 1 put ID 1 first. Every entry in Objs needs an IGuildPlay_Cell component
                // in this mode.
                list.Sort(delegate(GameObject a, GameObject b)
                {
                    IGuildPlay_Cell at = a.GetComponent<IGuildPlay_Cell>();
                    IGuildPlay_Cell bt = b.GetComponent<IGuildPlay_Cell>();

                    if (at.openLv() < bt.openLv())
                    {
                        return -1;
                    }
                    else if (at.openLv() > bt.openLv())
                    {
                        return 1;
                    }
                    else if (at.openLv() == bt.openLv())
                    {
                        if (at.openfuncID() < bt.openfuncID())
                        {
                            return -1;
                        }
                        else if (at.openfuncID() > bt.openfuncID())
                        {
                            return 1;
                        }
                    }

                    return 0;
                });
                // Writing indexes 0..n-1 in sorted order makes the hierarchy match the sort,
                // assuming the Objs entries share one parent.
                for (int i = 0; i < list.Count; i++)
                {
                    list[i].transform.SetSiblingIndex(i);
                }
                break;
            case VersionEnum.CopyActivityOpenType.OpenTime:
                List<GameObject> list2 = new List<GameObject>();
                for (int i = 0; i < Objs.Length; i++)
                {
                    list2.Add(Objs[i]);
                }
                list2.Sort(delegate(GameObject x, GameObject y)
                {
                    ICellSort cs = x.GetComponent<ICellSort>();
                    ICellSort cs2 = y.GetComponent<ICellSort>();
                    // Each CompareTo here yields -1, 0 or 1. Status therefore dominates, and the
                    // sort value only decides ties. For example, st=1 and nd=-1 gives 9, so the
                    // result is 1; st=0 and nd=-1 gives -1.
                    int st = cs.GetCurStatus().CompareTo(cs2.GetCurStatus());
                    int nd = cs.GetSort().CompareTo(cs2.GetSort());
                    return (st * 10 + nd).CompareTo(0);
                });
                for (int i = 0; i < list2.Count; i++)
                {
                    // Only active entries are moved to the end, one after another in sorted order.
                    // Inactive entries stay where they were and so end up ahead of all active
                    // ones.
                    if (list2[i].gameObject.activeSelf)
                    {
                        list2[i].transform.SetAsLastSibling();
                    }
                }
                break;
            default:
                break;
        }        
        Panel_copyActivBase.single = this;
    }

    public override void OnBeforeEnter()
    {
        if (CopySelectMapV2.single)
        {
            CopySelectMapV2.single.onUISetEffShow(false);
        }
    }

    public override void OnAfterEnter()
    {
        UpdateRedMessage();
    }

    public void UpdateRedMessage()
    {
        // Each deeper key is refreshed before its shorter parent path, for example apply/record
        // and apply/battle before apply, then worldBoss, with plain "copyAct" last.
        DataPort.redMessage.UpdateMessageByName("copyAct/worldBoss/apply/record", null);
        DataPort.redMessage.UpdateMessageByName("copyAct/worldBoss/apply/battle", null);
        DataPort.redMessage.UpdateMessageByName("copyAct/worldBoss/apply", null);
        DataPort.redMessage.UpdateMessageByName("copyAct/worldBoss/times", null);
        DataPort.redMessage.UpdateMessageByName("copyAct/worldBoss", null);
        DataPort.redMessage.UpdateMessageByName("copyAct/boar", null);
        DataPort.redMessage.UpdateMessageByName("copyAct/goblin", null);
        DataPort.redMessage.UpdateMessageByName("copyAct/ladder", null);
        DataPort.redMessage.UpdateMessageByName("copyAct/magic", null);
        DataPort.redMessage.UpdateMessageByName("copyAct/chest", null);
        DataPort.redMessage.UpdateMessageByName("copyAct/tower/getWeek/awards", null);
        DataPort.redMessage.UpdateMessageByName("copyAct/tower/getWeek", null);
        DataPort.redMessage.UpdateMessageByName("copyAct/tower/sweep", null);
        DataPort.redMessage.UpdateMessageByName("copyAct/tower", null);
        DataPort.redMessage.UpdateMessageByName("copyAct/moster", null);
        DataPort.redMessage.UpdateMessageByName("copyAct/therest", null);
        DataPort.redMessage.UpdateMessageByName("copyAct", null);
    }

    public override void OnClickClose()
    {
        DataPort.redMessage.UpdateCopyActReadMessage();
        UIViewSwitcher.SetState("CopyActivPanel", ViewState.Hide);
    }

    public override void OnDestroy()
    {
        if (CopySelectMapV2.single)
        {
            CopySelectMapV2.single.onUISetEffShow(true);
        }
        Panel_copyActivBase.single = null;
    }
}
