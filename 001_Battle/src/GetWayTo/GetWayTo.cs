/*
 * Shows where an item can be obtained. OnBeforeEnter hides the two cell templates, wires the
 * TableView delegates and calls setData with the award taken from UIViewPipeline. setData builds
 * an icon through CommonCell and looks up source lists in DataPort.getWay, merging the pf_ and p_
 * sets when the id starts with pf. It then sorts the sources into listCopy, which fills one
 * combined top row, and list, whose fixed-slot sources are pushed to the front. The table shows
 * the copy row, if there is one, followed by one row per entry in list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DarkTonic.MasterAudio;
using FluorineFx;
using SimpleSQL;
using DG.Tweening;
using UniRx;
using LitJson;
using UnityObject = UnityEngine.Object;
using M;
using DB;

namespace GetWayTo
{

    public class GetWayTo : MonoBehaviour
    {
        [SerializeField]
        private LanguageLabel txt_title;
        [SerializeField]
        private GetWayCellItem cellInfo;
        [SerializeField]
        private GetWayCellTo cellToRes;
        [SerializeField]
        private GetWayCellToCopy cellToCopyRes;
        [SerializeField]
        private TableView view;
        [SerializeField]
        private GameObject icoParent;
        [SerializeField]
        private LanguageLabel txt_name;
        [SerializeField]
        private LanguageLabel txt_info;


        /// <summary>
        /// Rows shown after the copy row, in display order; rebuilt on each setData call.
        /// </summary>
        private List<GetWayToVo> list;
        /// <summary>
        /// Sources keyed Copy, all shown together in a single GetWayCellToCopy row at index 0.
        /// </summary>
        private List<GetWayToVo> listCopy;
        /// <summary>
        /// The award as handed to CommonCell; a string with no ':' part has ":0" appended.
        /// </summary>
        private object award;
        /// <summary>
        /// Icon cell created once under icoParent and reused by later setData calls.
        /// </summary>
        private CommonCell cellComm;
        /// <summary>
        /// Set in Start and cleared in OnDestroy.
        /// </summary>
        public static GetWayTo instance;

        private void Start()
        {
            instance = this;
        }
        public void OnBeforeEnter()
        {
            cellToRes.gameObject.SetActive(false);
            cellToCopyRes.gameObject.SetActive(false);
            // updateView must run before setData, because setData ends with ReloadData, which
            // calls these delegates.
            updateView();
            this.setData(UIViewPipeline.Get("GetWayTo"));

        }
       
        public void setData(object _award)
        {
            if(list!=null){
                list.Clear();
            }
            // Both lists are replaced with new ones, so rows from an earlier call do not carry
            // over.
            list = new List<GetWayToVo>();
            listCopy = new List<GetWayToVo>();
            // A string award is given a count part: for an input X that has no ':' the award
            // becomes X:0, while a string that has one, or any non-string award, passes through
            // unchanged.
            var isString = _award.GetType() == typeof(string);
            if (isString)
            {
                string[] temArr = (_award as string).ToArray(':', true, true);
                if (temArr.Length == 1)
                {
                    award = _award + ":0";
                }
                else
                {
                    award = _award;
                }
            }
            else
            {
                award = _award;
            }
            if (cellComm != null)
            {
                cellComm.Data = new CommonCellData(award);
            }
            else
            {
                cellComm = CommonCell.Create(icoParent.transform, award);
            }
            cellComm.onPointerClick += onClickCell;
            txt_name.text = cellComm.Data.name;
            txt_info.text = cellComm.Data.info;
            var type = cellComm.Data.originData.GetType();
            // For a rune, the info text shows its properties scaled by the count (one rune's for a
            // bare id, whose count is 0). The count is then zeroed so the icon shows no number.
            if (type == typeof(Base_rune))
            {
                Property pro = new Property();
                    pro.InitValueFromJson((cellComm.Data.originData as Base_rune).property);
                    pro = pro * (float)Math.Max(1, cellComm.Data.num);
                    txt_info.text = pro.ToStringArray("+").ToString(" ");
                    cellComm.Data.num = 0;
                    cellComm.UpdateUI();
               

            }
            
            // For a string award whose part before ':' splits on '_' into a first token "pf", the
            // pf_ and p_ tables for the second token are merged; otherwise, or when both lookups
            // return null, cellComm.Data.award is looked up instead.
            Dictionary<GoToType, List<GetWayToVo>> temarrPF = null;
            Dictionary<GoToType, List<GetWayToVo>> temarrP = null;
            if (_award.GetType() == typeof(string))
            {
                string[] temString = (_award as string).ToArray(':', true, true);
                string[] temarr = temString[0].ToArray('_', true, true);
                if (temarr[0].Equals("pf"))
                {
                    var temtemarrPF = DataPort.getWay.GetData("pf_" + temarr[1]);
                    if(temtemarrPF!=null){
                        // Each table is copied so that keys added below do not change the
                        // dictionary DataPort.getWay holds.
                        temarrPF = new Dictionary<GoToType, List<GetWayToVo>>(temtemarrPF);
                    }
                    var temtemarrP = DataPort.getWay.GetData("p_" + temarr[1]);
                    if(temtemarrP!=null){
                        temarrP =new Dictionary<GoToType, List<GetWayToVo>>(temtemarrP);
                    }
                    if (temarrPF == null)
                    {
                        // With no pf table the p table is used as it is, and it may be null too.
                        temarrPF = temarrP;
                    }
                    else if (temarrP != null)
                    {
                        foreach (var key in temarrP.Keys)
                        {

                            // On a key clash only Vip lists are concatenated, into a new list so
                            // the one held by DataPort.getWay stays as it is; for any other key
                            // the pf entry wins.
                            if (!temarrPF.ContainsKey(key))
                            {
                                temarrPF.Add(key, temarrP[key]);
                            }
                            else if (key == GoToType.Vip)
                            {
                                temarrPF[key] = new List<GetWayToVo>(temarrPF[key]);
                                temarrPF[key].AddRange(temarrP[key]);
                            }
                        }
                    }
                }
            }
            if (temarrPF == null)
            {
                var temString = cellComm.Data.award;
                temarrPF = DataPort.getWay.GetData(temString);
            }
            // With no source data the list stays empty and the table is reloaded empty, so no row
            // of an item shown before stays.
            if (temarrPF == null)
            {
                view.ReloadData(-2);
                return;
            }
            // Each of these slots holds at most one row per source kind, filled by the first
            // matching key, and the slots are inserted at the front of list after the loop.
            GetWayToVo CardPokedex = null;
            GetWayToVo CarMonster = null;
            GetWayToVo ShopGoods = null;
            GetWayToVo ShopTs = null;
            GetWayToVo VipGift = null;
            GetWayToVo CardHero = null;
            GetWayToVo DragonHole = null;
            GetWayToVo GuildFight = null;
            GetWayToVo WorldBoss = null;
            GetWayToVo CarDepair = null;
            GetWayToVo CarFighter = null;
            GetWayToVo Challenger = null;
            GetWayToVo Explorer = null;
            GetWayToVo CarKing = null;
            var tempList = new List<GetWayToVo>();
            foreach (var key in temarrPF.Keys)
            {
                var arr = temarrPF[key];
                // A Vip key becomes one new row that collects the vipLv of every entry in that
                // key's list.
                if (VipGift == null && key == GoToType.Vip)
                {
                    VipGift = new GetWayToVo(GoToType.Vip);
                    VipGift.vipLvs = new List<int>();
                    for(int i = 0 ; i < arr.Count ; i++ ){
                        VipGift.vipLvs.Add(arr[i].vipLv);
                    }
                }
                else if (ShopGoods == null && key == GoToType.Shop)
                {
                    // For single-slot kinds, only the first entry of the key's list is kept, and a
                    // null list yields a bare row of that type.
                    ShopGoods = arr != null ? arr[0] : new GetWayToVo(GoToType.Shop);
                }

                else if (ShopTs == null && key == GoToType.LadderShop)
                {
                    ShopTs = arr != null ? arr[0] : new GetWayToVo(GoToType.LadderShop);
                }

                else if (DragonHole == null && key == GoToType.GuildShop)
                {
                    DragonHole = arr != null ? arr[0] : new GetWayToVo(GoToType.GuildShop);
                }

                else if (GuildFight == null && key == GoToType.GuildFight)
                {
                    GuildFight = arr != null ? arr[0] : new GetWayToVo(GoToType.GuildFight);
                }
                else if (WorldBoss == null && key == GoToType.WorldBoss)
                {
                    WorldBoss = arr != null ? arr[0] : new GetWayToVo(GoToType.WorldBoss);
                }
                else if (CardHero == null && (key == GoToType.CardHero || key == GoToType.CardEquip))
                {
                    // CardHero, CardEquip and CardEquippet share the CardHero slot, so only the
                    // first of them seen is kept; the Monster branch below can also overwrite this
                    // slot.
                    CardHero = arr != null ? arr[0] : new GetWayToVo((key == GoToType.CardHero ? GoToType.CardHero : GoToType.CardEquip));
                }
                else if (CardHero == null && key == GoToType.CardEquippet)
                {
                    CardHero = arr != null ? arr[0] : new GetWayToVo(GoToType.CardEquippet);
                }
                else if (CarDepair == null && key == GoToType.Despair)
                {
                    CarDepair = arr != null ? arr[0] : new GetWayToVo(GoToType.Despair);
                }
                else if (CarFighter == null && key == GoToType.ShopFighter)
                {
                    CarFighter = arr != null ? arr[0] : new GetWayToVo(GoToType.Despair);
                }
                else if (Challenger == null && key == GoToType.ShopChallenger)
                {
                    Challenger = arr != null ? arr[0] : new GetWayToVo(GoToType.ShopChallenger);
                }
                else if (Explorer == null && key == GoToType.ShopExplorer)
                {
                    Explorer = arr != null ? arr[0] : new GetWayToVo(GoToType.ShopExplorer);
                }
                else if (CarKing == null && key == GoToType.ShopKing)
                {
                    CarKing = arr != null ? arr[0] : new GetWayToVo(GoToType.ShopKing);
                }
                else if (CardPokedex == null && key == GoToType.Monster)
                {
					// When the card monster feature is off, the CardHero slot is set to a
					// CardPokedex row whatever it held before.
					if(VersionInit.Instance.versionVo.cardMonsterOpenType == VersionEnum.CardMonsterOpenType.OFF){
                        CardHero = new GetWayToVo(GoToType.CardPokedex);
                    }
                    if (arr != null)
                    {
                        CardPokedex = arr[0];
                    }
                    else
                    {
                        CardPokedex = new GetWayToVo(GoToType.Monster);
                        // This branch reads chapter and quality from originData taken as a
                        // Base_monster.
                        CardPokedex.copyType = (cellComm.Data.originData as Base_monster).chapter;
                    }
                    // Monsters above quality 1 also get a MonsterChange row for the same chapter.
                    if((cellComm.Data.originData as Base_monster).quality>1){
                        CarMonster = new GetWayToVo(GoToType.MonsterChange){copyType = (cellComm.Data.originData as Base_monster).chapter};
                    }

                }
                else if (key == GoToType.Copy)
                {
                    // All Copy entries go to listCopy in dictionary order and share the one copy
                    // row.
                    listCopy.AddRange(arr);


                }
                else
                {
                    // For any other key, each entry is added unless an entry with the same
                    // gotoType is already in list or tempList, so each gotoType appears once.
                    if (arr != null)
                    {
                        bool isR = false;
                        for (int i = 0; i < arr.Count; i++)
                        {
                            isR = false;
                            for(int j = 0 ; j < list.Count ; j++){
                                if(list[j].gotoType == arr[i].gotoType){
                                    isR = true;
                                    // Setting j to the count ends the inner loop in the same way
                                    // as a break.
                                    j = list.Count;
                                }
                            }
                            if(!isR){
                                for(int j = 0 ; j < tempList.Count ; j++){
                                    if(tempList[j].gotoType == arr[i].gotoType){
                                        isR = true;
                                        j = tempList.Count;
                                    }
                                }
                            }
                            if (!isR)
                            {
                                // Kill, Magic, Pig, Tower and Rune sources go to tempList, which
                                // is later placed ahead of everything else.
                                if (arr[i].gotoType == GoToType.Kill || arr[i].gotoType == GoToType.Magic || arr[i].gotoType == GoToType.Pig || arr[i].gotoType == GoToType.Tower ||arr[i].gotoType == GoToType.Rune )
                                {
                                    tempList.Add(arr[i]);
                                }
                                else
                                {
                                    list.Add(arr[i]);

                                }

                            }
                        }

                    }
                }
            }
            // Each Insert(0) pushes the earlier rows down, so the final order reverses these
            // checks: Explorer, CarKing, CarFighter, Challenger, CarDepair, WorldBoss, GuildFight,
            // CardHero, CarMonster, CardPokedex, DragonHole, ShopTs, ShopGoods, VipGift, then the
            // other sources.
            if (VipGift != null)
            {
                list.Insert(0, VipGift);
            }

            if (ShopGoods != null)
            {
                list.Insert(0, ShopGoods);
            }

            if (ShopTs != null)
            {
                list.Insert(0, ShopTs);
            }

            if (DragonHole != null)
            {
                list.Insert(0, DragonHole);
            }

            if (CardPokedex != null)
            {
                list.Insert(0, CardPokedex);
            }
            if (CarMonster != null)
            {
                list.Insert(0, CarMonster);
            }
            if (CardHero != null)
            {
                list.Insert(0, CardHero);
            }
                        
            if (GuildFight != null)
            {
                list.Insert(0, GuildFight);
            }

            if(WorldBoss != null)
            {
                list.Insert(0, WorldBoss);
            }

            if(CarDepair!=null)
            {
                list.Insert(0, CarDepair);
            }

            if(Challenger!=null)
            {
                list.Insert(0, Challenger);
            }

            if(CarFighter!=null)
            {
                list.Insert(0, CarFighter);
            }

            if(CarKing!=null)
            {
                list.Insert(0, CarKing);
            }

            if(Explorer!=null)
            {
                list.Insert(0, Explorer);
            }

            // The Kill, Magic, Pig, Tower and Rune rows end up before all the fixed-slot rows.
            if (tempList.Count > 0)
            {
                tempList.AddRange(list);
                list = tempList;
            }

            view.ReloadData(-2);
        }
        public void reload()
        {
            view.ReloadData(-2);
        }

        private void updateView()
        {
            view.delegateNumberOfCells = (TableView t) =>
            {
                // The copy row adds one cell when listCopy has entries; for example, 2 copies and
                // 3 other sources give 4 cells.
                return (listCopy.Count > 0 ? 1 : 0) + list.Count;
            };
            view.delegateSizeOfIndex = (TableView t, int i) =>
            {
                // The copy row's height grows with the copy count: 254, 344 and 434 for 1 to 3
                // copies and 532 for 4 or more. It is 165, the same as other rows, when the
                // GetWayCellToCopy instance exists and tbViewAct returns false.
                if (i == 0 && listCopy.Count > 0)
                {
                    if (GetWayCellToCopy.instance && !GetWayCellToCopy.instance.tbViewAct())
                    {
                        return 165f;
                    }
                    if (listCopy.Count == 1)
                    {
                        return 254f;
                    }
                    else if (listCopy.Count == 2)
                    {
                        return 344f;
                    }
                    else if(listCopy.Count == 3)
                    {
                        return 434f;
                    }
                    return 532f;
                }
                return 165f;
            };
            // The two row kinds get distinct identifiers, matching the two prefabs instantiated
            // below.
            view.delegateIdentifierOfIndex = (TableView t, int i) =>
            {
                if (i == 0 && listCopy.Count > 0)
                {
                    return "GetWayToCopy";
                }
                return "GetWayToOther";
            };
            view.delegateTransformOfIndex = (TableView t, int i) =>
            {
                RectTransform trans = t.DequeueReusabelCell(i);
                if (trans == null)
                {
                    if (i == 0 && listCopy.Count > 0)
                    {
                        trans = GameObject.Instantiate(cellToCopyRes).gameObject.GetComponent<RectTransform>();
                    }
                    else
                    {
                        trans = GameObject.Instantiate(cellToRes).gameObject.GetComponent<RectTransform>();
                    }
                }
                if (i == 0 && listCopy.Count > 0)
                {
                    GetWayCellToCopy cell = trans.GetComponent<GetWayCellToCopy>();
                    cell.setData(listCopy, false);
                }
                else
                {
                    GetWayCellTo cell = trans.GetComponent<GetWayCellTo>();
                    // The index is shifted by one when the copy row occupies index 0; for example,
                    // i = 3 with copies reads list[2].
                    cell.setData(list[i - (listCopy.Count > 0 ? 1 : 0)], cellComm.Data.award);
                }
                trans.gameObject.SetActive(true);
                return trans;
            };
        }
        public void OnClickClose()
        {

            UIViewSwitcher.LoadToState(null, "GetWayTo",
                ViewState.Hide);
        }
        void onClickCell(CommonCell obj)
        {
        }
        /// <summary>
        /// Clears the icon cell and the static instance when the panel is destroyed.
        /// </summary>
        void OnDestroy()
        {
            if(cellComm){
                cellComm.Clear();
            }
            cellComm = null;
            instance = null;
        }
    }
}
