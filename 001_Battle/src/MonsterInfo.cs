/*
 * Detail panel for one monster, which is Data. UpdateUI fills in the owned count, name,
 * description and source chapter, then calls setProperty. setProperty lists the level-1 groups
 * that include this monster in two columns, and marks the groups the player has active. Start
 * subscribes to monster changes so that the owned count refreshes, and OnDestroy removes that
 * subscription. usm holds the player's record for this monster; disassembly uses it and opens only
 * when the owned count is positive.
 */
using System.Collections.Generic;
using DB;
using M;
using UnityEngine;
using UnityEngine.UI;

public class MonsterInfo : UIViewController<Base_monster>
{
    [SerializeField]
    private Text txt_name;
    [SerializeField]
    private Text txt_num;
    [SerializeField]
    private Text txt_info;
    [SerializeField]
    private Text txt_group;
    [SerializeField]
    private Text txt_propertyA;
    [SerializeField]
    private Text txt_propertyB;
    [SerializeField]
    private Text txt_LvA;
    [SerializeField]
    private Text txt_LvB;
    [SerializeField]
    private RectTransform rectTxtCont;
    [SerializeField]
    private Text txt_way;
    [SerializeField]
    private Transform cellParent;
    /// <summary>
    /// Created on the first UpdateUI and reused after that.
    /// </summary>
    private CommonCell cell;

    /// <summary>
    /// The filtered group list is built on the first setProperty call, for the Data current at that
    /// time, and then kept.
    /// </summary>
    private List<Base_monster_group> listGroup;
    private User_monster usm;

    void Start()
    {
        WeakTip.onClickBtnNext(this, "MonsterInfo");
        // Paired with the removal in OnDestroy. The handler ignores its argument and looks the
        // record up again by Data.id.
        DataPort.monsterC.onValueChangedMonster += onValueChangedInfo;
    }
    private void onValueChangedInfo(User_monster obj)
    {
        usm = DataPort.monsterC.GetMonsterBuyMid(Data.id);
        if (usm == null)
        {
            // A missing player record is shown as a count of 0.
            txt_num.text = Language.Get(26026) + "0";
        }
        else
        {
            txt_num.text = Language.Get(26026) + usm.num;
        }
    }

    protected override void OnAfterShow()
    {
        // Sets the container height to the height of the left property text. setProperty does the
        // same after it fills the text.
        Vector2 size = new Vector2(rectTxtCont.rect.width, txt_propertyA.GetComponent<RectTransform>().rect.height);
        rectTxtCont.sizeDelta = size;
    }

    public override void UpdateUI()
    {
        if (Data == null)
        {
            return;
        }
        if (cell == null)
        {
            cell = CommonCell.Create(cellParent);
        }

        CommonCellData commoncelldata = new CommonCellData(Data);
        commoncelldata.num = 0;
        cell.Data = commoncelldata;
        usm = DataPort.monsterC.GetMonsterBuyMid(Data.id);
        if (usm == null)
        {
            txt_num.text = Language.Get(26026) + "0";
        }
        else
        {
            txt_num.text = Language.Get(26026) + usm.num;
        }
        txt_name.text = Data.name;
        txt_info.text = Data.info;
        // The source is the copy whose part equals the monster's chapter and whose pass is 1. When
        // there is none, the source text is cleared.
        Base_monster_copy bcm = DataPort.monsterC.listBaseCopy.Find(p => p.part == Data.chapter && p.pass == 1);
        if (bcm != null)
        {
            txt_way.text = Language.Get(26027) + bcm.chapterName;
        }
        else
        {
            txt_way.text = string.Empty;
        }
        setProperty();
    }

    private void setProperty()
    {
        if (listGroup == null)
        {
            listGroup = BaseISingleton<DBManager>.I.DBH.SelectDB<Base_monster_group>("base_monster_group", "lv=1", string.Empty);
            string mid = string.Empty;
            int len = 0;
            Base_monster_group bmg;
            bool suss = false;
            for (int i = 0; i < listGroup.Count; i++)
            {
                suss = false;
                bmg = listGroup[i];
                len = bmg.monsterArr.Length;
                for (int p = 0; p < len; p++)
                {
                    // Each group member entry is split on ':', and the first part is split on '_'.
                    // The second piece of that is compared with the monster id. For example, an
                    // entry "a_105:3" gives "a_105", then "105".
                    string[] arrMonsterPos = bmg.monsterArr[p].ToArray(':', true);
                    mid = arrMonsterPos[0].ToArray('_', true)[1];
                    if (mid.Equals(Data.id.ToString()))
                    {
                        suss = true;
                    }
                }
                // Removes groups that do not contain this monster. The index steps back so that
                // the element shifted into slot i is still checked.
                if (!suss)
                {
                    listGroup.RemoveAt(i);
                    i--;
                }
            }
        }

        List<User_monster_copy> arrActivityMID = DataPort.monsterC.GetCopyAll();
        int length = arrActivityMID.Count;
        int lenG = listGroup.Count;
        string strLeft = string.Empty;
        string strRight = string.Empty;

        string strLeftLv = string.Empty;
        string strRightLv = string.Empty;

        string strProType = string.Empty;
        string strProLv = string.Empty;
        int proType = 0;

        Base_monster_group bmgr = null;
        for (int g = 0; g < lenG; g++)
        {
            bmgr = null;
            // Searches the player's active groups for one with the same chapter and type. Setting
            // j and p to their limits leaves both loops at the first match.
            for (int p = 0; p < length; p++)
            {
                List<Base_monster_group> lb = arrActivityMID[p].getActivBaseGroup();
                for (int j = 0; j < lb.Count; j++)
                {
                    if (lb[j].chapter == listGroup[g].chapter && lb[j].type == listGroup[g].type)
                    {
                        bmgr = lb[j];
                        j = lb.Count;
                        p = length;
                    }
                }
            }
            strProType = string.Empty;
            strProLv = string.Empty;

            // Active groups show their name and level in one color and count toward proType.
            // Inactive groups show the level-1 name in another color with no level.
            if (bmgr != null)
            {
                strProType = "<color=#A95612>" + bmgr.name + "</color>";
                strProLv = "<color=#A95612>Lv." + bmgr.lv + "</color>";
                proType++;
            }
            else
            {
                strProType = "<color=#A17A3F>" + listGroup[g].name + "</color>";
            }

            // Even indices go to the left column and odd indices to the right. Level lines are
            // added even when empty, so they stay aligned with the name lines.
            if (g % 2 == 0)
            {
                strLeft += strProType + "\n";
                strLeftLv += strProLv + "\n";
            }
            else
            {
                strRight += strProType + "\n";
                strRightLv += strProLv + "\n";
            }
        }

        // Shows the heading followed by the active and total group counts, for example "（2/5）"
        // when 2 of 5 groups are active.
        txt_group.text = string.Format("{0}（{1}/{2}）", Language.Get(26020),
            proType, lenG);

        txt_propertyA.text = strLeft;
        txt_propertyB.text = strRight;

        txt_LvA.text = strLeftLv;
        txt_LvB.text = strRightLv;

        Vector2 size = new Vector2(rectTxtCont.rect.width, txt_propertyA.GetComponent<RectTransform>().rect.height);
        rectTxtCont.sizeDelta = size;
    }

    //跳转	
    public void onClickGetWay()
    {
        DataPort.tip.ViewGetWayTo("mo_" + Data.id);
    }

    public void onClickDisassembly()
    {
        // Disassembly opens only when the player owns at least one of this monster. Otherwise a
        // system tip is shown.
        if (usm == null || ((usm != null) && usm.num <= 0))
        {
            DataPort.tip.ViewSys(Language.Get(26028), false);
            return;
        }
        MainController.OpenUI("MonsterDisassembly", MainController.ContainerFrontTop, usm, true);
    }

    public void onClickClose()
    {
        MainController.CloseUIToView("MonsterInfo");
    }

    void OnDestroy()
    {
        DataPort.monsterC.onValueChangedMonster -= onValueChangedInfo;
    }
}
