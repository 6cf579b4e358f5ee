/*
 * Shows the gems that can go into one hole of an equipped pet and handles taps on them. UpdateUI
 * sorts the list from EquipPetBagGemVo, then fills the bag view and the hole description. Tapping
 * a gem opens a TipEquipStoneConfirm popup whose buttons send "EquipPet.gem" (inlay into the hole)
 * or "Gem.Composite" (combine) requests; each reply closes the popup and refreshes.
 * OnClickOneKeyComp sends a combine-all request when any upgradable gem has at least three copies.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System.Collections.Generic;
using System;

public class EquipPetBagGemController : UIDataController<EquipPetBagGemVo>
{
    [SerializeField]
    private EquipStoneBagController esbc;
    [SerializeField]
    private Text txt_info;

    void Awake()
    {
        // The bag view's cell click is wired once here, so every tap is routed to OnClickBagGem.
        esbc.onClickCell = OnClickBagGem;
    }

   

    public override void UpdateUI()
    {
        base.UpdateUI();
        List<User_gem> list = Data.GetGemList();
        //无论属性的条件是什么，排序规则默认总是品质>类型
        list.Sort((x, y) =>
         {
             // Gems are ordered by higher lv first, with ascending id for equal lv. For example,
             // (lv 3, id 20), (lv 3, id 5) and (lv 5, id 9) sort as lv5/9, lv3/5, lv3/20.
             if (x.BaseGem.lv == y.BaseGem.lv)
             {
                 return x.BaseGem.id.CompareTo(y.BaseGem.id);
             }
             else
             {
                 return -x.BaseGem.lv.CompareTo(y.BaseGem.lv);
             }
         });
        esbc.SetData(list);

        Base_equippet_hole beh = Data.GetBaseEquippetHoleInfo();
        if (beh != null)
        {
            txt_info.text = beh.info;
        }
        else
        {
            txt_info.text = string.Empty;
        }
    }

    void OnClickBagGem(CommonCell cell)
    {
        User_gem ug = cell.Data.originData as User_gem;
        // Keys are the button labels shown in the popup; values are the actions those buttons run.
        Dictionary<string, Action> dic = new Dictionary<string, Action>();
        string title = ug.BaseGem.name;
        Property p = new Property();
        p.InitValueFromJson(ug.BaseGem.property);
        string info = p.ToStringArray().ToString("\n");

        // Data.index is the hole. If a gem already sits there, a same-type gem is offered for
        // inlay only when the hole's gem has a next tier and a different lv. A gem of a different
        // type is always offered.
        if (Data.uep.DicGem.ContainsKey(Data.index))
        {
            //如果装备孔里已经镶嵌了宝石
            Base_gem equipGem = Data.uep.DicGem[Data.index];
            int type = equipGem.type;
            bool canAdd = true;
            // The request is built inside the action, so it is sent only when the player presses
            // the button.
            Action action = () =>
            {
                JsonData jd = new JsonData();
                jd["eid"] = Data.uep.id;
                jd["gid"] = ug.gid;
                jd["hid"] = Data.index;
                SocketController.api("EquipPet.gem", jd, (data) =>
                {
                    MainController.CloseUI("TipEquipStoneConfirm", true);
                    UpdateUI();
                }, true);
            };
            if (type == ug.BaseGem.type)
            {
                string tipMsg = string.Empty;
                if (equipGem.nextStoneID == 0)//下一阶不存在
                {
                    canAdd = false;
                }
                else if (equipGem.lv > ug.BaseGem.lv)
                {
                    tipMsg = Language.Get(12059);
                    canAdd = true;
                }
                else if (equipGem.lv == ug.BaseGem.lv)
                {
                    canAdd = false;
                }
                else if (equipGem.lv < ug.BaseGem.lv)
                {
                    tipMsg = Language.Get(12059);
                }

                if (canAdd)
                {
                    dic.Add(tipMsg, action);
                }
            }
            else
            {
                string btnTipMsg = Language.Get(12059);
                dic.Add(btnTipMsg, action);
            }
        }
        else
        {
            string btnTipMsg = Language.Get(12059);
            dic.Add(btnTipMsg, () =>
             {
                 JsonData jd = new JsonData();
                 jd["eid"] = Data.uep.id;
                 jd["gid"] = ug.gid;
                 jd["hid"] = Data.index;
                 SocketController.api("EquipPet.gem", jd, (data) =>
                  {
                      MainController.CloseUI("TipEquipStoneConfirm", true);
                      UpdateUI();
                  }, true);
             });
        }
        // Combining is offered only for a gem with three or more copies that has a next tier. Type
        // 0 combines just this gem.
        if (ug.num >= 3 && ug.BaseGem.nextStoneID != 0)
        {
            dic.Add(Language.Get(12060), () =>
             {
                 JsonData jd = new JsonData();
                 jd["gid"] = ug.gid;
                 //合成类型 0指定合成 1一键合成
                 jd["type"] = 0;
                 SocketController.api("Gem.Composite", jd, (data) =>
                  {
                      MainController.CloseUI("TipEquipStoneConfirm", true);
                      UpdateUI();
                  }, true);
             });
        }
        // The popup is anchored at the tapped cell's world position.
        TipEquipStoneConfirmVo vo = new TipEquipStoneConfirmVo(title, info, dic, cell.transform.position);
        UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "TipEquipStoneConfirm", ViewState.Show, vo, true);
    }

    /// <summary>
    /// 一键合成
    /// </summary>
    public void OnClickOneKeyComp()
    {
        // Keeps only gems that have a next tier. The combine-all request is sent only if at least
        // one of them has three or more copies; otherwise a system tip is shown and WeakTip is
        // notified with "CompositeStone".
        List<User_gem> l = DataPort.gem.GetAllUserGem();
        //检查是否有宝石，且可以合成。
        l = l.FindAll((d) =>
        {
            return d.BaseGem.nextStoneID != 0;
        });
        if (l.Count <= 0)
        {
            //没有可以进行合成的宝石
            DataPort.tip.ViewSys(Language.Get(12065), false);
        }
        bool allowComp = false;//是否能执行一键合成
        foreach (var item in l)
        {
            if (item.num >= 3)
            {
                allowComp = true;
                break;
            }
        }
        if (allowComp)
        {
            JsonData jd = new JsonData();
            jd["type"] = 1;
            SocketController.api("Gem.Composite", jd, (data) =>
            {
                UpdateUI();
            }, true);
        }
        else
        {
            WeakTip.onClickBtnNext(this, "CompositeStone");
            DataPort.tip.ViewSys(Language.Get(12066), false);
        }
    }

    /// <summary>
    /// Hides this panel and, if a HeroEquipPetController instance exists, calls its back action.
    /// </summary>
    public void OnClickClose()
    {
        this.gameObject.SetActive(false);
        if (HeroEquipPetController.Instance != null)
        {
            HeroEquipPetController.Instance.OnClickBack();
        }
    }
}
