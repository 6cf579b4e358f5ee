/*
 * Drives the gem-inlay screen, which has a row of equipment cells, four socket cells for the
 * selected piece and a gem bag list. curEquipPosition (equipment type minus one, or -1 for none)
 * is the shared state that every part reads. OnBeforeShow must build commonCells before any
 * refresh indexes into them. Refreshes call UpdateRoleEquipList, UpdateEquipStoneSlot and
 * UpdateEquipBag in that order, because the slot step reads the equipment data just placed in
 * commonCells. Clicking a bag gem or a socket opens a confirm tip whose buttons send socket
 * requests, and each successful reply refreshes the screen.
 */
using System;
using System.Collections.Generic;
using FluorineFx;
using LitJson;
using M.Common;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

///
///装备镶嵌界面
///

public class EquipStoneController : UIViewController<Dictionary<string, System.Object>>
{
    [SerializeField]
    Transform[] equipsTrans;
    /// <summary>
    /// Holds one cell per equipsTrans entry, indexed by equipment type minus one, and is rebuilt in
    /// OnBeforeShow.
    /// </summary>
    List<CommonCell> commonCells;

    [SerializeField]
    Transform[] stoneSlotTrans;

    /// <summary>
    /// 装备的红点
    /// </summary>
    [SerializeField]
    GameObject[] redNode;

    [SerializeField]
    EquipStoneBagController equipStoneBagController;
    [SerializeField]
    EquipStoneSlotCell[] equipStoneSlotCell;
    /// <summary>
    /// Four view models reused across refreshes, so each slot cell keeps getting the same instance.
    /// </summary>
    EquipStoneSlotCellVo[] equipStoneSlotCellVo = null;

    public static EquipStoneController Instance;

    [SerializeField]
    AudioClip[] audios;

    [SerializeField]
    GameObject fx_circle;

    [SerializeField]
    GameObject fx_gemUp;

    /// <summary>
    /// The selected equipment index (type minus one), or -1 when nothing is selected; every refresh
    /// and click handler reads it.
    /// </summary>
    int curEquipPosition = -1;
    /// <summary>
    /// Makes UpdateUI take the position from Data only on its first call, so later calls keep the
    /// player's own selection.
    /// </summary>
    bool firstEnter = true;

    #region Life Cycle
    protected override void Awake()
    {
        base.Awake();
        commonCells = new List<CommonCell>();
        // Routes bag clicks and the empty-bag button into this controller.
        equipStoneBagController.onClickCell = OnClickBagStoneCell;
        Instance = this;
        equipStoneBagController.OnClickGotoStone = OnClickGoToStoneUI;
        fx_circle.SetGameObjectLayer( 5);
    }

    /// <summary>
    /// Hides a bag gem's red mark when the selected equipment already has an inlaid gem of the same
    /// type, and shows it when it has none; with no selection the mark is left as it is.
    /// </summary>
    void OnStoneBageCellUpdate(EquipStoneBagCell cell)
    {
        User_gem gem = cell.commonCell.Data.originData as User_gem;

        if (curEquipPosition > -1)
        {
            int stoneType = gem.BaseGem.type;
            CommonCell equipCell = commonCells[curEquipPosition];
            User_equip uEquip = equipCell.Data.originData as User_equip;
            var dict = uEquip.Gems;

            bool find = false;
            foreach (var slotGem in dict.Values)
            {
                if (slotGem.BaseGem.type == stoneType)
                {
                    cell.red.SetActive(false);
                    find = true;
                    break;
                }
            }
            if (find == false)
            {
                cell.red.SetActive(true);
            }
        }
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        if (firstEnter)
        {
            if (Data != null)
            {
                // Convert.ToInt32 accepts a boxed int or a numeric string; a missing "position"
                // key throws.
                curEquipPosition = Convert.ToInt32(Data["position"]);
            }
            else
            {
                curEquipPosition = -1;
            }
            firstEnter = false;
        }

        // Order matters, because the slot step reads the equipment that the list step put into
        // commonCells.
        UpdateRoleEquipList();
        UpdateEquipStoneSlot();
        UpdateEquipBag();
    }

    public override void UpdateUINull()
    {
        base.UpdateUINull();
        UpdateRoleEquipList();
        UpdateEquipStoneSlot();
        UpdateEquipBag();
    }

    public void UpdateCurrentPosition( bool updateBag = true)
    {
        UpdateRoleEquipList();
        UpdateEquipStoneSlot();
        if (updateBag)
        {
            UpdateEquipBag();
        }
    }

    #endregion

    #region Selected EquipCell logic

    private void UpdateRoleEquipList()
    {
        // All marks are cleared first, because the loops below only ever turn marks on.
        foreach (var c in redNode)
        {
            c.SetActive(false);
        }

        List<User_equip> roleEquipList = DataPort.user.Role.Equips;
        List<User_gem> listsGem = DataPort.gem.GetAllUserGem();

        foreach (var equip in roleEquipList)
        {
            Base_equip be = equip.BaseEquip;
            // Cells are indexed by type minus one; for example, type 3 goes to commonCells[2]. A
            // type outside 1..equipsTrans.Length throws.
            CommonCell common = commonCells[be.type - 1];
            common.gameObject.SetActive(true);
            common.Data = new CommonCellData(equip);
            common.onPointerClick = OnClickSelectOtherEquip;
        }

        // When the player owns no gems, no equipment gets a red mark, not even one with an
        // upgradable inlaid gem.
        if(listsGem.Count != 0){
            foreach (var equip in roleEquipList)
            {
                // Set once a red mark is raised for an open slot, so the upgrade check below runs
                // only for equipment that is not already marked.
                bool isMoreParent = false;
                if (equip.HasEmptySlot())
                {

                    if (equip.Gems.Count == 0)
                    {
                        GameObject go = redNode[equip.BaseEquip.type - 1];
                        go.SetActive(true);
                        // Moving the mark to the last sibling draws it above the other children of
                        // its parent.
                        go.transform.SetSiblingIndex(go.transform.parent.childCount - 1);
                        isMoreParent = true;
                    }
                    else
                    {

                        List<int> checkType = new List<int>();
                        foreach (var slotGems in equip.Gems.Values)
                        {
                            checkType.Add(slotGems.BaseGem.type);
                        }
                        // 找出有数量有哪个石头类型没有被镶嵌
                        List<User_gem> list = listsGem.FindAll((d) => d.num > 0 && checkType.IndexOf(d.BaseGem.type) == -1);                        
                        // Example: with inlaid types {1,2} and owned gems of types 2 and 4 with
                        // num > 0, the list holds only the type 4 gem, so the mark shows.
                        if(list.Count >0){
                            GameObject go = redNode[equip.BaseEquip.type - 1];
                            go.SetActive(true);
                            go.transform.SetSiblingIndex(go.transform.parent.childCount - 1);
                            isMoreParent = true;
                        }                        
                    }
                }
                if(!isMoreParent){
                    foreach (var slotGems in equip.Gems.Values)
                    {
                        // One upgradable inlaid gem is enough to raise the mark, hence the break.
                        if (DataPort.equip.IsEquipSlotCanUpgrade(equip, slotGems))
                        {
                            GameObject go = redNode[equip.BaseEquip.type - 1];
                            go.SetActive(true);
                            go.transform.SetSiblingIndex(go.transform.parent.childCount - 1);
                            break;
                        }
                    }
                }

            }
        }


        UpdateCurrentSelectCircle(curEquipPosition);
    }

    /// <summary>
    /// Places the circle over the selected equipment's transform. It indexes with curEquipPosition,
    /// so callers pass that same value.
    /// </summary>
    void UpdateCurrentSelectCircle(int position){
        if(position != -1){
            fx_circle.gameObject.SetActive(true);
            fx_circle.GetComponent<RectTransform>().position = equipsTrans[curEquipPosition].position;
        }else{
            fx_circle.gameObject.SetActive(false);
        }
    }


    void OnClickSelectOtherEquip(CommonCell cell)
    {
        User_equip ue = cell.Data.originData as User_equip;
        // A cell without a User_equip clears the selection; otherwise the index is type minus one,
        // which matches commonCells.
        curEquipPosition = ue == null ? -1 : ue.BaseEquip.type - 1;
        UpdateCurrentPosition( true);
        //退出监听
        WeakTip.onClickBtnNext(cell,"StoneSelectEquip");

        UpdateCurrentSelectCircle(curEquipPosition);
    }

    #endregion

    #region Equip Stone Slot logic

    void UpdateEquipStoneSlot()
    {

        User_equip ue = null;
        // With no selection ue stays null, and the slot cells hide their contents.
        if(curEquipPosition != -1){
            CommonCell equipCell = commonCells[curEquipPosition];
            ue = equipCell.Data.originData as User_equip;            
        }

        if(equipStoneSlotCellVo == null){
            equipStoneSlotCellVo = new EquipStoneSlotCellVo[4];
        }
        // 更新镶嵌宝石
        for (int i = 0; i < 4; i++)
        {
            // Filled lazily, so the same vo objects are reused on later refreshes.
            if (equipStoneSlotCellVo[i] == null)
            {
                equipStoneSlotCellVo[i] = new EquipStoneSlotCellVo();
            }
            equipStoneSlotCellVo[i].equip = ue;
            equipStoneSlotCellVo[i].position = i;
            equipStoneSlotCell[i].Data = equipStoneSlotCellVo[i];
            equipStoneSlotCell[i].OnPointerClickCell = OnPointerClickSlotCell;

            // This only turns the mark on; it is cleared in EquipStoneSlotCell.UpdateUI.
            if (DataPort.equip.IsEquipSlotCanUpgrade(ue, equipStoneSlotCell[i].GetEquipSlotGem()))
            {
                equipStoneSlotCell[i].SetRedMessage(true);
            }
        }
    }

    #endregion

    #region Ecuip Gem Bag logic

    /// <summary>
    /// Opens the gem tip for a bag click. It first picks the socket that a Mosaic request would
    /// target, then decides which actions to offer.
    /// </summary>
    void OnClickBagStoneCell(CommonCell obj)
    {
        User_gem ug = obj.Data.originData as User_gem;

        User_equip ue = (curEquipPosition == -1) ? null : (commonCells[curEquipPosition].Data.originData as User_equip);

        int slotIndex = 0;
        bool find = false;
        // find means the equipment already holds a gem of this type; exact means it is the same
        // gem id, and in that case no inlay action is offered.
        bool exact = false;
        if (ue != null)
        {
            Base_equip_lv bel = ue.BaseEquipLv;
            Dictionary<int, User_gem> equipGemUsed = ue.Gems;
            foreach (int key in equipGemUsed.Keys)
            {
                User_gem u = equipGemUsed[key];
                if (u.BaseGem.type == ug.BaseGem.type)
                {
                    find = true;
                    if (u.BaseGem.id == ug.BaseGem.id)
                    {
                        exact = true;
                    }

                    // A gem of the same type is replaced in place, so its slot key becomes the
                    // target.
                    slotIndex = key;
                    break;
                }
            }

            // 没有相同类型
            if (!find)
            {
                string equipGemStr = ue.gem;
                // An empty gem string means nothing is inlaid, so slot 0 is used; it also stays 0
                // when the level has no slots.
                if (equipGemStr == string.Empty)
                {
                    int num = bel.slot;
                    if (num > 0)
                    {
                        slotIndex = 0;
                    }
                }
                else
                {
                    // Example: "12,0,7" with 3 slots picks index 1 as the first "0", and "12,7"
                    // with 3 slots picks index 2 as the first position past the array. If every
                    // slot is filled, firstEmpty stays 0.
                    string[] _gemArr = equipGemStr.ToArray(char.Parse(","));

                    int firstEmpty = 0;
                    for (int i = 0; i < bel.slot; i++)
                    {
                        if (i < _gemArr.Length)
                        {
                            if (_gemArr[i] == "0")
                            {
                                firstEmpty = i;
                                break;
                            }
                        }
                        else
                        {
                            firstEmpty = i;
                            break;
                        }
                    }
                    slotIndex = firstEmpty;
                }
            }
        }
        // 是否可镶嵌，找到空余环数是否有空位，没有空位就不显示镶嵌按钮
        // 替换镶嵌，从上面几个if判断中已经找到上个宝石的卸下位置
        string name = ug.BaseGem.name;

        Property p = new Property();
        p.InitValueFromJson(ug.BaseGem.property);
        string desc = p.ToStringArray().ToString("\n");

        Dictionary<string, Action> compositeActionDict = new Dictionary<string, Action>();

        // Actions are offered only when the gem is found in the bag by its base id.
        User_gem haveInBag = DataPort.gem.GetUserGemByGid(ug.BaseGem.id);


        if (haveInBag != null)
        {
            //替换 镶嵌
            if (ue != null && !exact)
            {
                Base_equip_lv bel = ue.BaseEquipLv;
                // Equipment levels with no slots get no inlay action.
                if (bel.slot != 0)
                {
                    // 打开镶嵌新手指导
                    WeakTip.onClickBtnNext(this, "OpenPutStone");
                    compositeActionDict.Add(Language.Get(12059, null, '#'), delegate
                    {
                        JsonData jd = new JsonData();
                        jd["equipid"] = ue.id;
                        jd["gid"] = ug.gid;
                        jd["index"] = slotIndex;
                        // On success the reply plays the gem-up effect on the chosen slot, closes
                        // the tip and refreshes the list, the slots and the bag.
                        SocketController.api("Gem.Mosaic", jd, (ret) =>
                        {
                            AddSlotEffGemUp(slotIndex);
                            MainController.CloseUI("TipEquipStoneConfirm", true);
                            //更新数据
                            UpdateCurrentPosition();
                            SoundManager.I.PlayKeySound2D(audios[0]);
                        }, true);
                    });
                }
            }
            //合成当前宝石可合成的最高等级宝石
            if (VersionInit.Instance.versionVo.stoneOpenType == VersionEnum.StoneOpenType.合成宝石开启 && haveInBag.num >= 3 && ug.BaseGem.nextStoneID != 0)
            {
                // Composition is offered only in the composite-open mode, with at least three of
                // this gem and a nonzero nextStoneID.
                compositeActionDict.Add(Language.Get(12060, null, '#'), delegate
                {
                    JsonData jd = new JsonData();
                    jd["gid"] = ug.gid;
                    jd["type"] = 0;
                    SocketController.api("Gem.Composite", jd, (ret) =>
                    {
                        // 打开合成新手指导
                        WeakTip.onClickBtnNext(this, "CompositeStone");
                        MainController.CloseUI("TipEquipStoneConfirm", true);
                        //更新数据
                        UpdateCurrentPosition();
                        SoundManager.I.PlayKeySound2D(audios[0]);
                    }, true);
                });
            }
        }

        // The tip is shown even with an empty action dictionary, so the player still sees the name
        // and description.
        TipEquipStoneConfirmVo passVo = new TipEquipStoneConfirmVo(name, desc, compositeActionDict, obj.transform.position, string.Empty);
        UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "TipEquipStoneConfirm", ViewState.Show, passVo, true, true);
    }

    void OnPointerClickSlotCell(EquipStoneSlotCell cell)
    {
        User_equip ue = (curEquipPosition == -1) ? null : (commonCells[curEquipPosition].Data.originData as User_equip);
        User_gem ug = cell.GetEquipSlotGem();
        // Empty sockets open no tip.
        if (ug == null)
        {
            return;
        }

        string name = ug.BaseGem.name;

        Property p = new Property();
        p.InitValueFromJson(ug.BaseGem.property);
        string desc = p.ToStringArray().ToString("\n");

        Dictionary<string, Action> slotActionDict = new Dictionary<string, Action>();

        // 宝石升级
        if (DataPort.equip.IsEquipSlotCanUpgrade(ue, ug))
        {
            // Upgrade is offered only when IsEquipSlotCanUpgrade allows it; the take-off action
            // below is always offered.
            slotActionDict.Add(Language.Get(12061, null, '#'), delegate
            {
                JsonData jd = new JsonData();
                jd["equipid"] = ue.id;
                jd["gid"] = ug.gid;
                jd["index"] = cell.GetCurrentPosition();
                SocketController.api("Gem.Lvup", jd, (ret) =>
                {
                    MainController.CloseUI("TipEquipStoneConfirm", true);
                    UpdateCurrentPosition();
                }, true);
            });
        }
        // 卸下宝石
        slotActionDict.Add(Language.Get(12062, null, '#'), delegate
        {
            JsonData jd = new JsonData();
            jd["type"] = 0;
            jd["id"] = ue.id;
            // Sends the gem's position within GemData, or -1 if its gid is not there, rather than
            // the slot cell's own position.
            jd["index"] = FindIndex(ue, ug);
            SocketController.api("Gem.TakeOff", jd, (ret) =>
            {
                WeakTip.onClickBtnNext(this, "GetDownStone");
                MainController.CloseUI("TipEquipStoneConfirm", true);
                UpdateCurrentPosition();
            }, true);
        });

        TipEquipStoneConfirmVo passVo = new TipEquipStoneConfirmVo(name, desc, slotActionDict, cell.transform.position, string.Empty);
        UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "TipEquipStoneConfirm", ViewState.Show, passVo, true, true);
    }

    /// <summary>
    /// Searches the equipment's gem strings in order for the gem's gid as text, and returns the
    /// first matching index or -1.
    /// </summary>
    int FindIndex(User_equip ue, User_gem gem)
    {
        string[] gs = ue.GemData();
        string testStr = gem.gid.ToString();

        int ret = -1;
        for (int i = 0; i < gs.Length; i++)
        {
            if (testStr == gs[i])
            {
                ret = i;
                break;
            }
        }
        return ret;
    }

    void UpdateEquipBag()
    {
        List<User_gem> listsGem = DataPort.gem.GetAllUserGem();

        // Sorted in place before binding, so the bag lists higher levels first.
        SortStone(listsGem);

        equipStoneBagController.SetData(listsGem);
    }

    void SortStone(List<User_gem> listUg)
    {
        listUg.Sort(delegate (User_gem x, User_gem y)
        {
            //不同类型的的先按等级排序
            int c = x.BaseGem.lv - y.BaseGem.lv;
            //同等级的按类型排
            int c2 = x.BaseGem.type - y.BaseGem.type;

            // f puts the higher level first and f2 puts the lower type first; f*10+f2 lets level
            // dominate. Example: x at lv 3 type 2 against y at lv 2 type 5 gives f=-1, f2=-1 and
            // f3=-11, so x comes first. Equal levels fall back to f2.
            int f = c > 0 ? -1 : c == 0 ? 0 : 1;
            int f2 = c2 < 0 ? -1 : c2 == 0 ? 0 : 1;
            int f3 = f * 10 + f2;
            return f3 < 0 ? -1 : f3 == 0 ? 0 : 1;
        });
    }
    #endregion

    #region Tip
    protected override void OnAfterShow()
    {
        base.OnAfterShow();
    }
    #endregion

    protected override void OnBeforeShow(){
        // Cells are rebuilt on each show: the old ones are cleared, then one hidden cell is
        // created per equipsTrans entry in the same order, so indexes match type minus one.
        clearCommonCells();
        for(int i=0; i<equipsTrans.Length; i++){
            CommonCell cell = CommonCell.Create(equipsTrans[i]);
            cell.gameObject.SetActive(false);
            commonCells.Add(cell);
        }
        base.OnBeforeShow();

        // Reads the position on every show, unlike UpdateUI, which reads it only once.
        if (Data != null)
        {
            curEquipPosition = Convert.ToInt32(Data["position"]);
        }
    }

    void OnDestroy()
    {
        clearCommonCells();
        commonCells = null;
        equipStoneSlotCellVo = null;
        Instance = null;
    }

    void clearCommonCells(){
        if(commonCells != null){            
            foreach (var item in commonCells)
            {
                item.Clear();
            }
            commonCells.Clear();
        }
    }

    public void UpdateUICurrentPostionNull()
    {
        // Clears the selection but refreshes only the sockets; the equipment circle and the bag
        // are not updated here.
        curEquipPosition = -1;
        UpdateEquipStoneSlot();
    }

    public void OnClickOneUnEquipStone() {
        if(curEquipPosition == -1)
        {
            DataPort.tip.ViewSys(Language.Get(12063, null, '#'));
            return;
        }
        CommonCell cell = commonCells[curEquipPosition];
        User_equip ue = cell.Data.originData as User_equip;
        var map = ue.Gems;
        if (map.Count == 0)
        {
            DataPort.tip.ViewSys(Language.Get(12064, null, '#'));
            return;
        }
        if (map.Count > 0)
        {
            JsonData jd = new JsonData();
            jd["id"] = ue.id;
            // The one-key request sends type 1 with just the equipment id, whereas the single
            // take-off sends type 0 and an index.
            jd["type"] = 1;
            SocketController.api("Gem.TakeOff", jd, (ret) =>
            {
                //卸下宝石操作指导
                WeakTip.onClickBtnNext(this,"GetDownStone");

                UpdateCurrentPosition();
            }, true);
        }
    }

    public void OnClickCloseBtn()
    {
        MainController.CloseUI("EquipsStone", false);
    }

    public void OnClickOneComposeEquipStone()
    {
        List<User_gem> gemList = DataPort.gem.GetAllUserGem();
        // Only gems that have a next stone are candidates for composition.
        gemList = gemList.FindAll((d) => d.BaseGem.nextStoneID != 0);
        if (gemList.Count <= 0)
        {
            DataPort.tip.ViewSys(Language.Get(12065, null, '#'));
        }

        bool enabled = false;
        foreach (var item in gemList)
        {
            // One candidate with three or more is enough to send a single type 1 request that
            // carries no gid.
            if (item.num >= 3)
            {
                enabled = true;
                break;
            }
        }

        if (enabled)
        {

            JsonData jd = new JsonData();
            jd["type"] = 1;
            // On success this refreshes through UpdateUI, which skips the position read because
            // firstEnter is already false.
            SocketController.api("Gem.Composite", jd, (ret) =>
            {
                //更新数据
                UpdateUI();
            }, true);
        }
        else
        {
            //没有宝石可以合成，但还是下一步跳过指导
            WeakTip.onClickBtnNext(this,"CompositeStone");
            DataPort.tip.ViewSys(Language.Get(12066, null, '#'));
        }
    }

    public void AddSlotEffGemUp(int slotIndex)
    {
        AddEffGemUp(equipStoneSlotCell[slotIndex].transform);
    }

    public void AddEffGemUp(Transform transform)
    {
        ObjectPoolManager.Spawn(fx_gemUp, transform, 3f);
    }

    public void OnClickGoToStoneUI()
    {
        // Instance is cleared in OnDestroy, so this does nothing once the screen has been
        // destroyed.
        if (Instance)
        {
            //关掉主菜单,变强ui,英雄主ui，再打开秘境挖掘ui
            MainController.CloseUI("EquipsStone", false);
            MainController.CloseUI("EquipsStrengthen", false);
            MainController.CloseUI("HeroUpgradeMainRole", false);
            MainController.OpenUI("CopyActiv_dig");
        }
    }
}
