/*
 * Runs the pet equipment decompose screen with two TableViews that share the obj_pref cell: one
 * lists the chosen User_equippet entries and the other lists award strings. UpdateUI empties the
 * award table, reloads the equipment table and computes the gold cost from resolve table rows.
 * OnClickDempose throttles repeat clicks, checks gold and sends the joined ids to
 * "EquipPet.equip_resolve". When the reply has "addWards", an animation plays while the screen is
 * blocked, and its completion callback fills the award table. Without "addWards", the award table
 * is filled with an empty string at once.
 */
using System;
using System.Collections.Generic;
using DB;
using LitJson;
using UnityEngine;
using M.Common;
using UnityEngine.UI;
using M;

public class EquipPetDecomposeVo
{
    public List<User_equippet> listData = new List<User_equippet>();
}

public class EquipPetDecomposeController : UIViewController<EquipPetDecomposeVo>
{
    [SerializeField]
    private TableView tbview_equippet;

    [SerializeField]
    private TableView tbview_decompose;

    [SerializeField]
    private GameObject obj_unknow;

    [SerializeField]
    private GameObject obj_pref;

    [SerializeField]
    private Text txt_cost;

    [SerializeField]
    private Button btn_desp;

    [SerializeField]
    private EquipPetDecomAniController ani_dec;

    [SerializeField]
    private AudioClip[] audio_fx;

    private List<string> listAwards;

    private List<Base_equippet_resolve> _listBaseEquippetResolve;
    private int cost;
    /// <summary>
    /// Holds the server time of the last accepted decompose click. A click fewer than 5 time units
    /// after it is ignored.
    /// </summary>
    private int curTimes = -1;

    protected override void Awake()
    {
        base.Awake();
        listAwards = new List<string>();
        cost = 0;
        // The equipment table reads Data.listData on every query, so Data must be set before this
        // table reloads.
        tbview_equippet.delegateNumberOfCells = _ => { return Data.listData.Count; };
        tbview_equippet.delegateSizeOfIndex = (t, i) => { return 185; };
        tbview_equippet.delegateTransformOfIndex = (t, i) =>
        {
            // Reuses a dequeued cell when the table has one; otherwise a new obj_pref copy is
            // made.
            RectTransform rect = t.DequeueReusabelCell(i);
            EquipPetDecomposeCell cell;
            if (rect == null)
            {
                rect = Instantiate(obj_pref).gameObject.GetComponent<RectTransform>();
                cell = rect.gameObject.GetComponent<EquipPetDecomposeCell>();
            }
            else
            {
                cell = rect.gameObject.GetComponent<EquipPetDecomposeCell>();
            }
            EquipPetDecomposeCellVo vo = new EquipPetDecomposeCellVo();
            vo.item = Data.listData[i];
            cell.Data = vo;

            return rect;
        };

        // The result table is driven by listAwards, which stays empty until a decompose reply
        // arrives.
        tbview_decompose.delegateNumberOfCells = _ => { return listAwards.Count; };
        tbview_decompose.delegateSizeOfIndex = (t, i) => { return 160; };
        tbview_decompose.delegateTransformOfIndex = (t, i) =>
        {
            RectTransform rect = t.DequeueReusabelCell(i);
            EquipPetDecomposeCell cell;
            if (rect == null)
            {
                rect = Instantiate(obj_pref).gameObject.GetComponent<RectTransform>();
                cell = rect.gameObject.GetComponent<EquipPetDecomposeCell>();
            }
            else
            {
                cell = rect.gameObject.GetComponent<EquipPetDecomposeCell>();
            }
            EquipPetDecomposeCellVo vo = new EquipPetDecomposeCellVo();
            vo.item = listAwards[i];
            cell.Data = vo;

            return rect;
        };
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        // Resets the awards so that a reopened screen shows no leftover results.
        listAwards = new List<string>();
        tbview_decompose.ReloadData(-1, false);
        // With three or fewer items the content is centered (pivot 0.5). With more, it is anchored
        // at its left edge (pivot 0) so the row starts at the left.
        if (Data.listData.Count <= 3)
        {
            tbview_equippet.content.pivot = new Vector2(0.5f, 0.5f);
        }
        else
        {
            tbview_equippet.content.pivot = new Vector2(0.0f, 0.5f);
        }
        tbview_equippet.ReloadData(-1, false);
        // The cost is stored in the field because IsCostEnough checks it later on click.
        cost = List2Cost(Data.listData);
        txt_cost.text = cost.ToString();
    }

    public void OnClickDempose()
    {
        int t = Singleton.Instance.curServerTime;
        if (t - curTimes < 5)
        {
            return;
        }
        // The time is recorded before the gold check, so a click with too little gold also starts
        // the 5-unit wait.
        curTimes = t;
        if (!IsCostEnough())
        {
            DataPort.tip.ViewSys(Language.Get(65), false);

            return;
        }
        JsonData postdata = new JsonData();
        // Sends the ids as one comma-joined string, for example ids 7 and 9 become "7,9".
        postdata["eid"] = ListUserPetEquip2String(Data.listData);

        SocketController.api("EquipPet.equip_resolve", postdata, d =>
        {
            if (d.Keys.Contains("addWards"))
            {
                AnimatorPlay(d["addWards"].ToString());
            }
            else
            {
                Award2CellList(string.Empty);
            }
        }, true);
    }

    private void AnimatorPlay(string awards)
    {
        // Input stays blocked until the animation calls OnAniComplete, which unblocks it.
        DataPort.tip.ViewBlock();
        //播放特效
        BaseINetSingleton<SoundManager>.I.PlayKeySound2D(audio_fx[0]);
        ani_dec.gameObject.SetActive(true);
        // The completion callback is assigned before Play so that the awards reach OnAniComplete.
        ani_dec.AniCompleteFunc = OnAniComplete;
        ani_dec.Play(awards);
    }

    private void OnAniComplete(string awards)
    {
        DataPort.tip.ViewUnblock();
        Award2CellList(awards);
    }
    public void OnClickClose()
    {
        MainController.CloseUI("EquipPetDecompose");
    }

    private void Award2CellList(string award)
    {
        // Clears the list held by Data in place, so any other holder of the same list object also
        // sees it empty.
        Data.listData.Clear();
        tbview_equippet.ReloadData(-2, false);
        obj_unknow.SetActive(false);
        txt_cost.gameObject.SetActive(false);
        btn_desp.gameObject.SetActive(false);
        // Splits the award string on ',' through the ToArray extension, and each piece becomes one
        // award cell.
        listAwards = new List<string>(award.ToArray(',', true, true));
        tbview_decompose.ReloadData(-2, false);
    }

    private string ListUserPetEquip2String(List<User_equippet> listEquipPets)
    {
        // Appends each id followed by a comma and then drops the last character, for example
        // "3,5," becomes "3,5".
        string str = string.Empty;
        foreach (var item in listEquipPets)
        {
            str += item.id;
            str += ",";
        }
        str = str.Substring(0, str.Length - 1);
        return str;
    }

    private List<Base_equippet_resolve> ListBaseEquipPetResolve
    {
        get
        {
            // When _listBaseEquippetResolve is null, the getter returns rows selected from the
            // base_equippet_resolve table instead.
            if (_listBaseEquippetResolve == null)
            {
                return M.BaseISingleton<DBManager>.I.DBH.SelectDB<Base_equippet_resolve>("base_equippet_resolve");
            }
            else
            {
                return _listBaseEquippetResolve;
            }
        }
    }

    private int List2Cost(List<User_equippet> listEquipPets)
    {
        int cost = 0;
        foreach (var uep in listEquipPets)
        {
            int quality = uep.BaseEquipPet.quality;
            int lv = uep.lv;
            // Finds the resolve row by the item's level and its base quality. An item with no
            // matching row adds nothing.
            var data = ListBaseEquipPetResolve.Find(d => d.lv == uep.lv && uep.BaseEquipPet.quality == d.quality);
            if (data == null)
            {
                continue;
            }
            try
            {
                // Uses the first comma piece of cost and the second colon piece of that, so
                // "1:500,2:3" adds 500. Parse errors are swallowed and add nothing.
                cost += int.Parse(data.cost.ToArray(',', true, true)[0].ToArray(':', true, true)[1]);
            }
            catch
            {
            }
        }
        return cost;
    }

    private bool IsCostEnough()
    {
        // Compares the user's gold against the cost from the last UpdateUI.
        if (DataPort.user.GetUser().gold >= cost)
        {
            return true;
        }
        return false;
    }
}
