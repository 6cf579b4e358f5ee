/*
 * EquipPetPropertyCellVo describes one upgrade level row of a User_equippet. curstatus sorts the
 * matching Base_equippet_upgrade into 0 (a reached level with no skill), 1 (a level with a skill,
 * reached or not) or -1 (an unreached level with no skill). EquipPetPropertyCell.UpdateUI uses
 * that status to set the info and property texts, the text color, the lock, the skill roll text
 * and the gem bonus hint. It then draws the stars from IsStarFull or DicStar.
 */
using DB;
using UnityEngine;
using UnityEngine.UI;
using M;
using M.Common;

public class EquipPetPropertyCellVo
{
    public int lv;
    public User_equippet ue;
    public int position;
    /// <summary>
    /// Index of this row among all rows in the table; -1 until the list builder sets it.
    /// </summary>
    public int listPostion = -1;
    /// <summary>
    /// Fixed row height that the property table uses for every row.
    /// </summary>
    public int GetHeight()
    {
        return 59;
    }

    /// <summary>
    /// Passing beu avoids a second lookup. Example: with ue.lv 5, u.lv 3 and skill "-1" the result
    /// is 0; with u.lv 7 and skill "12" it is 1; with u.lv 7 and an empty skill it is -1.
    /// </summary>
    public int curstatus(Base_equippet_upgrade beu = null)
    {
        Base_equippet_upgrade u;
        if (beu == null)
        {
            u = BaseEquipPetUpgrade();
        }
        else
        {
            u = beu;
        }
        if (ue.lv >= u.lv)
        {
            if (string.IsNullOrEmpty(u.skill) || u.skill == "-1")
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }
        else
        {
            if (!string.IsNullOrEmpty(u.skill) && u.skill != "-1")
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }
    }

    public Base_equippet_upgrade BaseEquipPetUpgrade()
    {
        // Matches the upgrade row by this row's lv and the equipment's eid.
        return DataPort.equippet.ListBaseEquipPetUpgrade.Find(d => d.lv == lv && d.eid == ue.eid);
    }

    public int GetCurStar()
    {
        // A row with status 0 or 1 reads its star count from DicStar under lv, or 0 when there is
        // none. Status -1 always gives 0.
        switch (curstatus())
        {
            case -1:
                return 0;
            case 1:
                if (ue.DicStar.ContainsKey(lv))
                {
                    return ue.DicStar[lv];
                }
                else
                {
                    return 0;
                }
            case 0:
                if (ue.DicStar.ContainsKey(lv))
                {
                    return ue.DicStar[lv];
                }
                else
                {
                    return 0;
                }
        }
        return 0;
    }
}

public class EquipPetPropertyCell : UIDataController<EquipPetPropertyCellVo>
{
    [SerializeField]
    protected Text txt_info;

    [SerializeField]
    protected Text txt_property;

    [SerializeField]
    protected Image[] img_arr;

    [SerializeField]
    protected RollText rollText;

    [SerializeField]
    private GameObject img_full;

    [SerializeField]
    private Image img_skillBg;

    [SerializeField]
    private GameObject obj_lock;

    [SerializeField]
    private GameObject obj_gem;

    [SerializeField]
    private Text txt_gem;

    public override void UpdateUI()
    {
        base.UpdateUI();
        var u = Data.BaseEquipPetUpgrade();
        int curstatus = Data.curstatus(u);
        // Dark gray is the default color. Unreached rows switch to red.
        string color = "#464646";

        //特技是否显示
        bool isSkillEpIsShow = false;

        switch (curstatus)
        {
            case -1:
                //锁住状态
                color = "#FF3400";
                txt_info.text = Language.Get(53036, new string[] { Data.lv.ToString() });
                if (u != null)
                {
                    // An unreached row with no skill shows text 53052. A skill row leaves the
                    // property text empty, since the roll text shows the skill.
                    if (string.IsNullOrEmpty(u.skill) || u.skill == "-1")
                    {
                        txt_property.text = Language.Get(53052);
                    }
                    else
                    {
                        txt_property.text = string.Empty;
                    }
                }
                SetRollText(false, string.Empty);
                SetLock(true);
                SetGemInfo(u, true);
                break;
            case 0:
                //普通状态
                if (Data.ue.DicWashProperty.ContainsKey(Data.lv))
                {
                    // The label uses position + 1, so the first plain row reads as 1.
                    txt_info.text = Language.Get(53050, new string[] { (Data.position + 1).ToString() });
                    // Washed properties are keyed by the row's lv. A row with none shows text
                    // 53049.
                    txt_property.text = Data.ue.DicWashProperty[Data.lv].ToStringArray(":+").ToString(" ");
                }
                else
                {
                    txt_info.text = Language.Get(53050, new string[] { (Data.position + 1).ToString() });
                    txt_property.text = Language.Get(53049);
                }
                SetRollText(false, string.Empty);
                SetLock(false);
                SetGemInfo(null, false);
                break;
            case 1:
                //特技状态
                txt_property.text = string.Empty;
                isSkillEpIsShow = true;

                // The skill id comes from u.skill, which curstatus has already found to be set and
                // not "-1".
                int epsid = int.Parse(u.skill);
                var data = DataPort.equippet.ListBaseEquipPetSkill.Find(d => d.id == epsid);

                if (data != null)
                {
                    SetRollText(true, data.Info);
                }

                // A skill row is drawn unlocked once the equipment level reaches the row's lv.
                if (Data.ue.lv >= Data.lv)
                {
                    color = "#464646";
                    txt_info.text = Language.Get(53039, new string[] { (Data.position + 1).ToString() });
                    SetLock(false);
                    SetGemInfo(u, false);
                }
                else
                {
                    color = "#FF3400";
                    txt_info.text = Language.Get(53036, new string[] { Data.lv.ToString() });
                    SetLock(true);
                    SetGemInfo(u, true);
                }
                break;
        }

        if (img_skillBg != null)
        {
            img_skillBg.gameObject.SetActive(isSkillEpIsShow);
        }

        // The color tag is added after the switch so that every branch shares it.
        txt_info.text = "<color=" + color + ">" + txt_info.text + "</color>";

        int starIndex = 0;
        bool isfull = DataPort.equippet.IsStarFull(Data.ue, Data.lv);
        if (isfull)
        {
            // A full row passes 6, and SetCurStar shows that as the full marker when img_arr has
            // fewer than 6 images.
            starIndex = 6;
        }
        else
        {
            starIndex = Data.GetCurStar();
        }
        SetCurStar(starIndex);
    }

    protected void SetLock(bool visible)
    {
        if (obj_lock != null)
        {
            obj_lock.SetActive(visible);
        }
    }

    protected void SetRollText(bool visible, string txt)
    {
        if (rollText != null)
        {
            rollText.gameObject.SetActive(visible);
            if (visible)
            {
                RollTextVo vo = new RollTextVo();
                vo.rollText = txt;
                rollText.SetData(vo);
            }
        }
    }

    protected void SetGemInfo(Base_equippet_upgrade beu, bool isShow)
    {
        if (beu != null && obj_gem != null && txt_gem != null)
        {
            if (isShow)
            {
                bool isS = true;
                // Compares spoint with the previous level's row. The hint shows only when spoint
                // rose, as (spoint + 1) * 100, for example spoint 0.5 gives 150.
                var data = DataPort.equippet.ListBaseEquipPetUpgrade.Find(d => d.eid == beu.eid && d.lv == beu.lv - 1);
                if (data != null)
                {
                    if (beu.spoint - data.spoint > 0)
                    {
                        int result = (int)((beu.spoint + 1) * 100);
                        txt_gem.text = Language.Get(53056, new string[] { result.ToString() });
                    }
                    else
                    {
                        isS = false;
                    }
                }
                else
                {
                    isS = false;
                }
                obj_gem.gameObject.SetActive(isS);
            }
            else
            {
                obj_gem.gameObject.SetActive(false);
            }
        }
        else if (obj_gem != null)
        {
            obj_gem.gameObject.SetActive(false);
        }
    }

    protected void SetCurStar(int index)
    {
        int i = index;
        int m = 0;
        if (img_full != null)
        {
            // A count above the number of star images hides every star and shows img_full instead.
            // Without img_full, the bounds check in the first loop caps the stars at the array
            // length.
            if (i > img_arr.Length)
            {
                index = 0;
                img_full.gameObject.SetActive(true);
            }
            else
            {
                img_full.gameObject.SetActive(false);
            }
        }
        // Turns on the first index stars, and the next loop turns off the rest.
        for (; m < index; m++)
        {
            if (m < img_arr.Length)
            {
                img_arr[m].gameObject.SetActive(true);
            }
        }
        for (; m < img_arr.Length; m++)
        {
            img_arr[m].gameObject.SetActive(false);
        }
    }
}
