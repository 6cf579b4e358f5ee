/*
 * Places the formation's pet models on five stands and shows its ride as an icon cell rather than
 * a 3D model. loadHero works the same way as the three-stand loader: it sorts entries, numbers
 * positions, sets health bars, reuses models by pet id, builds new ones from the prefab, destroys
 * the rest and marks empty stands. Start shows level-lock labels for formation positions 4 and 5
 * when the player is below their opening level. loadRide creates the ride cell once and afterwards
 * only swaps its data. A press on that cell goes through onClickRide, which applies a 6-unit time
 * throttle before opening the ride view or taking the ride out of the formation.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace TowerUI {
    public class TowerLoadHeroTW : TowerLoadHero {
        [SerializeField]
        HeroModel heroModleRes;
        [SerializeField]
        GameObject[] standS;
        [SerializeField]
        SlideHPTip[] standSlide;

        [SerializeField]
        GameObject[] petAdds;//无武将展示;

        [SerializeField]
        GameObject rideAdd;
        [SerializeField]
        Transform rideIconParen;

        [SerializeField]
        Text txtOpenLv4;
        [SerializeField]
        Text txtOpenLv5;

        CommonCell rideCell;


        // Use this for initialization
        void Start() {
            // The labels are hidden by setting the x scale to 0 rather than by deactivating them.
            // They are scaled back to 1 only when a lock applies.
            this.txtOpenLv4.transform.SetLocalScaleX(0);
            this.txtOpenLv5.transform.SetLocalScaleX(0);

            // Example: if position 4 opens at level 30 and the player is level 20, label text 82
            // is shown with "30". At level 30 or above, the label stays hidden.
            int lv4 = DataPort.pet.FormationPosOpenLv(4);
            if (lv4 > DataPort.user.data.lv) {
                this.txtOpenLv4.text = Language.Get(82, lv4.ToString());
                this.txtOpenLv4.transform.SetLocalScaleX(1);
            }
            int lv5 = DataPort.pet.FormationPosOpenLv(5);
            if (lv5 > DataPort.user.data.lv) {
                this.txtOpenLv5.text = Language.Get(82, lv5.ToString());
                this.txtOpenLv5.transform.SetLocalScaleX(1);
            }
        }
        /// <summary>
        /// 加载英雄
        /// </summary>
        public override void loadHero(bool isinit = false) {
            List<TowerPetVO> pvoList = towerFormat.voManage.GetListPetPositionVO();
            GameInfo.SortRoleFormation(pvoList);

            if (listHeroModel == null)
                listHeroModel = new List<HeroModel>();

            List<HeroModel> addlist = new List<HeroModel>();//需要添加的;

            // Entries are numbered 1 to n in sorted order, and stand index positionTower - 1 holds
            // each one.
            for (int i = 0; i < pvoList.Count; i++)
                pvoList[i].positionTower = i + 1;

            for (int i = 0; i < standS.Length; i++) {
                bool isHave = false;
                for (int j = 0; j < pvoList.Count; j++) {
                    if (pvoList[j].positionTower - 1 == i) {
                        // The health bar receives blood divided by 100. For example, 40 becomes
                        // 0.4.
                        standSlide[i].SetBlood(pvoList[j].pvo.blood / 100f, pvoList[j].pvo.BasePet);
                        isHave = true;
                    }
                }
                //设置武将是否隐藏;
                standS[i].gameObject.SetActive(isHave);
            }

            for (int i = 0; i < pvoList.Count; i++) {
                HeroModel hero = null;
                for (int j = 0; j < this.listHeroModel.Count; j++) {
                    if (this.listHeroModel[j].Data.id == pvoList[i].pvo.id) {
                        hero = listHeroModel[j];
                        this.listHeroModel.RemoveAt(j);
                        // Jumping j to Count ends the search after the first id match. Removing
                        // that model means the list keeps only outdated models, which are
                        // destroyed below.
                        j = this.listHeroModel.Count;
                    }
                }
                if (hero == null) {
                    hero = GameObject.Instantiate(heroModleRes);

                    var followObj = hero.GetComponent<FollowObjRes>();
                    // New model instances lose their FollowObjRes component because they stay
                    // parented to a stand.
                    if (followObj)
                        Destroy(followObj);
                    // The initial load attaches no completion callback, so the pet win sound plays
                    // only for pets added afterwards.
                    if (!isinit)
                        hero.onLoadModelComplete = this.OnLoadModelComplete;
                    hero.Data = pvoList[i].pvo;
                }
                standS[pvoList[i].positionTower - 1].gameObject.SetActive(true);
                if (hero.transform.parent != standS[pvoList[i].positionTower - 1].transform)
                    hero.transform.SetParent(standS[pvoList[i].positionTower - 1].transform, false);
                addlist.Add(hero);
            }
            //剩下的为之前存在,现在已经不存在的模型,删除;
            for (int i = 0; i < this.listHeroModel.Count; i++)
                GameObject.Destroy(this.listHeroModel[i].gameObject);

            //是否显示添加按钮;
            for (int i = 0; i < 5; i++) {
                // All five stands get a marker, shown exactly when that stand is inactive.
                petAdds[i].gameObject.SetActive(!standS[i].gameObject.activeSelf);
            }

            this.listHeroModel = addlist;
        }
        void OnLoadModelComplete(HeroModel obj) {
            obj.person.PlayPetWinSound();
        }


        /// <summary>
        /// 加载坐骑
        /// </summary>
        public override void loadRide() {

            TowerRideVO vo = towerFormat.voManage.GetRideFormat();
            if (vo != null) {
                // Visibility is switched through the x scale of the icon parent and the add
                // marker, not with SetActive.
                this.rideIconParen.transform.SetLocalScaleX(1);
                this.rideAdd.transform.SetLocalScaleX(0);
                // The cell is created once, with its press handler attached. Later loads only
                // replace its data, so the handler stays connected.
                if (this.rideCell == null)
                {
                    this.rideCell = CommonCell.Create(this.rideIconParen, vo.pvo.BaseRide);
                    this.rideCell.onPointerDown = this.onClickRideCell;
                }
                else
                {
                    this.rideCell.Data = new CommonCellData(vo.pvo.BaseRide);
                }
            }
            else {
                this.rideAdd.transform.SetLocalScaleX(1);
                if (this.rideCell != null)
                    this.rideCell.Data = null;
                this.rideIconParen.transform.SetLocalScaleX(0);
            }
        }
        public void onClickRideCell(CommonCell cell)
        {
            this.onClickRide();
        }
        public override void onClickRide() {
            // Presses that come fewer than 6 server-time units after currTime are ignored.
            if (Singleton.Instance.curServerTime - this.currTime < 6)
                return;
            DarkTonic.MasterAudio.MasterAudio.PlaySound("Click2");
            if (!towerFormat.ViewRide.gameObject.activeSelf) {
                towerFormat.setRideView();
            } else {
                towerFormat.setRideView();
                TowerRideVO vo = null;
                // The ride is looked up by the cell's baseId. If there is no cell or it has no
                // data, vo stays null and setRideView runs a second time.
                if (this.rideCell != null && this.rideCell.Data != null) {
                    vo = towerFormat.voManage.GetRideBaseID(this.rideCell.Data.baseId);
                }
                if (vo == null) {
                    this.towerFormat.setRideView();
                } else {
                    this.towerFormat.voManage.setRideFormatUpDown(vo);
                }
            }
        }
        protected override void OnDestroy()
        {
            if (this.rideCell != null)
            {
                // The ride cell is cleared before the base cleanup runs.
                this.rideCell.Clear();
            }
            base.OnDestroy();
        }
	}
};
