/*
 * Decomposes one owned monster, Data. The user picks an amount with the sub, add or exact buttons,
 * then sends "Monster.decompose" with mid and num. UpdateUI keeps currNum within 1..Data.num and
 * previews the reward as currNum times baseData.untie. Monster-change events fetch Data again by
 * the base id, and the reply's addWards list is shown as a reward.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 怪物卡牌－解进度
/// </summary>
public class MonsterDisassembly : UIViewController<User_monster>
{
    /// <summary> 解进度点数 </summary>
    [SerializeField]
    private Text txt_DisaNum;
    /// <summary> 拥有数量 </summary>
    [SerializeField]
    private Text txt_num;
    /// <summary> 返还按钮 </summary>
    [SerializeField]
    private Button btnDisassembly;

    /// <summary> 基础group数据 </summary>
    private List<Base_monster_group> listGroup;
    /// <summary> 基础数据 </summary>
    private Base_monster baseData;
    /// <summary> 当前选中的数字 </summary>
    private int currNum = 1;
    /// <summary> 连点 </summary>
    private int currTime;

    void Start()
    {
        // OnDestroy removes this handler.
        DataPort.monsterC.onValueChangedMonster += ChangeValue;
    }
    /// <summary> 数据发生变化修改UI </summary>
    private void ChangeValue(User_monster obj)
    {
        if (baseData != null)
        {
            // The monster is fetched again by the stored base id so the panel follows its new
            // count.
            Data = DataPort.monsterC.GetMonsterBuyMid(baseData.id);
        }
    }
    /// <summary> 界面数据为空显示 </summary>
    public override void UpdateUINull()
    {
        // An empty or zero-count monster shows 0 and a disabled, greyed button.
        if (Data == null || (Data != null && Data.num == 0))
        {
            txt_num.text = "0";

            btnDisassembly.enabled = false;
            Func.SetGrey(btnDisassembly.gameObject, true);
            return;
        }
    }

    /// <summary> 赋值你数据 </summary>
    public override void UpdateUI()
    {
        if (Data == null || (Data != null && Data.num == 0))
        {
            txt_num.text = "0";

            btnDisassembly.enabled = false;
            Func.SetGrey(btnDisassembly.gameObject, true);
            return;
        }

        btnDisassembly.enabled = true;
        Func.SetGrey(btnDisassembly.gameObject, false);

        // Example: with currNum 5 and only 3 owned, currNum becomes 3.
        if (currNum > Data.num)
        {
            currNum = Data.num;
        }
        txt_num.text = "" + currNum;

        baseData = Data.baseData;
        // Example: currNum 3 with untie 10 shows "+30".
        txt_DisaNum.text = "+" + currNum * baseData.untie;
    }

    /// <summary> 精确数量 </summary>
    private void MathNum()
    {
        // Works out the spare count: the number owned minus the number still needed by every group
        // not yet activated in any chapter.
        List<Base_monster_group> _groupList = new List<Base_monster_group>();

        //每一章节，每一类型的数据都可以遍历出来
        List<User_monster_copy> _listAll = DataPort.monsterC.GetCopyAll();
        for (int i = 0; i < _listAll.Count; i++)
        {
            List<Base_monster_group> _groupList2 = _listAll[i].getCurrBaseGroup();
            //没有激活的则加入总合
            for (int j = 0; j < _groupList2.Count; j++)
            {
                if (!_listAll[i].ActivBuyGID(_groupList2[j].id))
                {
                    _groupList.Add(_groupList2[j]);
                }
            }

        }

        int _num = 0;
        for (int i = 0; i < _groupList.Count; i++)
        {
            for (int j = 0; j < _groupList[i].monsterArr.Length; j++)
            {
                //"mo_1:1",
                string[] _single = _groupList[i].monsterArr[j].ToArray(':');
                if (_single[0].Equals("mo_" + Data.mid))
                {
                    _num += int.Parse(_single[1]);
                }
            }
        }

        // If nothing is spare, the monster_Card_10 tip shows and currNum is left as it was.
        if (Data.num - _num <= 0)
        {
            DataPort.tip.ViewSys(Language.Get("monster_Card_10"), false);
            return;
        }

        currNum = Data.num - _num;
        UpdateUI();
    }
    #region//按钮接口

    /// <summary> 点击减 </summary>
    public void onClickSub()
    {
        if (Data == null || (Data != null && Data.num == 0))
        {
            return;
        }

        // currNum never goes below 1.
        if (currNum <= 1)
        {
            currNum = 1;
            return;
        }
        currNum--;
        UpdateUI();
    }

    /// <summary> 点击加 </summary>
    public void onClickAdd()
    {
        if (Data == null || (Data != null && Data.num == 0))
        {
            return;
        }

        // currNum never goes above the number owned.
        if (currNum >= Data.num)
        {
            currNum = Data.num;
            return;
        }
        currNum++;
        UpdateUI();
    }

    /// <summary> 精确按钮 </summary>
    public void onClickMath()
    {
        if (Data == null || (Data != null && Data.num == 0))
        {
            return;
        }

        MathNum();
    }

    /// <summary> 点击返还进度 </summary>
    public void onClickDisassembly()
    {
        if (Data == null || (Data != null && Data.num == 0))
        {
            return;
        }

        // Requests less than two seconds of server time apart are ignored.
        if (Singleton.Instance.curServerTime - currTime < 2)
            return;

        currTime = Singleton.Instance.curServerTime;

        JsonData _jd = new JsonData();
        _jd["mid"] = Data.mid;
        _jd["num"] = currNum;

        SocketController.api("Monster.decompose", _jd, cb,true);
    }

    private void cb(JsonData obj)
    {
        // The reward list is shown only when the reply contains addWards.
        if (((IDictionary)obj).Contains("addWards"))
        {
            DataPort.tip.ViewAwardList(obj["addWards"].ToString());
        }

    }

    #endregion

    /// <summary> 关闭 </summary>
    public void onClickClose()
    {
        MainController.CloseUIToView("MonsterDisassembly");
    }

    /// <summary> 销毁 </summary>
    void OnDestroy()
    {
        DataPort.monsterC.onValueChangedMonster -= ChangeValue;
    }
}
