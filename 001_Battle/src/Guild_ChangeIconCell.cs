/*
 * Draws one choice in the guild icon grid, covering its quality frame, info text, selected
 * highlight and lock state, and reports clicks with the icon's id.
 */
using M;
using System;
using UnityEngine;
using UnityEngine.UI;
public class Guild_ChangeIconCell : MonoBehaviour
{
    [SerializeField] Image cellParent;
    [SerializeField] Image imgQuality;
    [SerializeField] Sprite[] qualitySprite;
    [SerializeField] GameObject selectFx;
    [SerializeField] Image iconTick;
    [SerializeField] Button btn;
    [SerializeField] Text txt_info;
    [SerializeField] GameObject noObj;

    Base_guildIcon vo;
    int selectID;
    Action<int> clickCB;

    /// <summary>
    /// Stays true until Start has drawn the cell. setData before that only stores the values, and
    /// setData after it redraws at once.
    /// </summary>
    bool isAwake= true;

    void Awake()
    {
        
    }

    void Start()
    {
        updataUI();
        isAwake = false;
    }

    public void setData(Base_guildIcon _vo,int _selectID,Action<int> _clickCB)
    {
        vo = _vo;

        selectID = _selectID;

        clickCB = _clickCB;
        if(isAwake==false)
        {
            updataUI();
        }

        
    }

    void updataUI()
    {
        if (vo == null)
        {
            return;
        }
       
        // quality is used directly as an index into qualitySprite.
        imgQuality.sprite = qualitySprite[ vo.quality];

        txt_info.text = vo.info == null ? string.Empty : vo.info;

        btn.interactable = true;
        if (selectID == vo.id)
        {
            btn.interactable = false;
            selectFx.gameObject.SetActive(true);
            iconTick.gameObject.SetActive(true);
        }
        else
        {
            selectFx.gameObject.SetActive(false);
            iconTick.gameObject.SetActive(false);
        }

        //限制
        if (DataPort.guild.userGuild != null)
        {
            // With a guild, a type-0 icon needs a guild level of at least vo.lv. Any other type
            // needs the guild science of that type at vo.lv or higher, so vo.lv 3 is unlocked by
            // science level 3 or more.
            if (vo.type == 0)
            {
                if (vo.lv > DataPort.guild.userGuild.lv)
                {
                    btn.interactable = false;
                }
                else
                {
                    btn.interactable = true;
                }
            }
            else
            {
                User_guild_science us = DataPort.guild.userGuild.GetUserGuildScience(vo.type);
                btn.interactable = (us.lv >= vo.lv);
            }
        }
        else
        {
            // Without a guild, only type-0 icons of level 1 are usable.
            btn.interactable = vo.type == 0 && vo.lv == 1;
        }
        // The locked marker shows whenever the final interactable state is false.
        noObj.gameObject.SetActive(!btn.interactable);
        DataPort.func.IconGuild(cellParent, vo.urlPic.ToString());
    }

    public void OnClickThis()
    {
        if (clickCB != null)
        {
            clickCB(vo.id);
        }

    }

    protected void OnDestroy()
    {
    }
}
