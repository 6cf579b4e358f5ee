/*
 * Screen controller for arranging pets and a mount before a tower fight. Awake picks one of two
 * loader components by the configured formation size and hands it this controller. Start replaces
 * any previous TowerVoManage with a new one, subscribes to its pet and mount change events, loads
 * the models and sums the fight power. Each change event reloads the matching models unless a
 * fight is loading. OnBeforeShow takes the tower layer record from the view pipeline or the
 * current layer. onClickFight gates the fight on readiness, a six-unit cooldown and a refresh-time
 * check before starting it.
 */
using UnityEngine;
using System.Collections.Generic;
using TowerUI;

using System;
using LitJson;
using UnityEngine.UI;
using TMPro;
using DarkTonic.MasterAudio;

namespace TowerUI
{
    public class TowerFormation : UIViewController
    {
        #region variable
        [SerializeField]
        private HeroModel heroModleRes;
        [SerializeField]
        private GameObject[] standS;
        [SerializeField]
        private SlideHPTip[] standSlide;
        [SerializeField]
        private GameObject[] petAdds;

        [SerializeField]
        private RideModel rideModel;

        [SerializeField]
        private GameObject heroCont;
        [SerializeField]
        private GameObject raidsCont;

        [SerializeField]
        private TowerViewPets viewPet;
        [SerializeField]
        private TowerViewRide viewRide;


        [SerializeField]
        private Text txt_powerNeed;
        [SerializeField]
        private TextMeshProUGUI txt_power;
        [SerializeField]
        private TextMeshProUGUI txt_TowerLayer;

        [SerializeField]
        private GameObject addRideImg;
        [SerializeField]
        private GameObject topBar;
        [SerializeField]
        private Button btnFight;

        [SerializeField]
        private TowerLoadHeroCH loadHeroCH;
        [SerializeField]
        private TowerLoadHeroTW loadHeroTW;
 

        public TowerViewPets ViewPet
        {
            get
            {
                return viewPet;
            }
        }

        public TowerViewRide ViewRide
        {
            get
            {
                return viewRide;
            }
        }


        private List<User_ride> listRide;
        public List<TowerPetVO> listPet;
        public TowerVoManage voManage;

        private User_copyActTower vo;
        private TowerLoadHero currLoad;
        private int power;
        private int currTime;


        protected override void Awake()
        {
            // Two-slot and unrecognised formation sizes use loadHeroCH, and only the three-slot
            // size uses loadHeroTW; the loader not chosen is hidden.
            if (VersionInit.Instance.versionVo.formationNum == VersionEnum.FormationNumType.Two)
            {
                loadHeroCH.gameObject.SetActive(true);
                loadHeroTW.gameObject.SetActive(false);
                currLoad = loadHeroCH;
            }
            else if (VersionInit.Instance.versionVo.formationNum == VersionEnum.FormationNumType.Three)
            {
                loadHeroCH.gameObject.SetActive(false);
                loadHeroTW.gameObject.SetActive(true);
                currLoad = loadHeroTW;
            }
            else
            {
                loadHeroCH.gameObject.SetActive(true);
                loadHeroTW.gameObject.SetActive(false);
                currLoad = loadHeroCH;
            }

            // The chosen loader receives this controller before the base Awake runs; it also
            // subscribes to model clicks at this point.
            currLoad.setData(this);

            base.Awake();
        }



        // Use this for initialization
        void Start()
        {

            // Removes the previous manager before a new one is constructed; the cells reach the
            // manager through TowerVoManage.instance when they toggle the formation.
            if (TowerVoManage.instance != null)
            {
                TowerVoManage.instance.remove();
            }
            voManage = new TowerVoManage();
            voManage.onPetValueChanged += ChangePet;
            voManage.onRideValueChanged += ChangeRide;

            currLoad.loadHero(true);
            currLoad.loadRide();
            updataUI();
        }

        private void ChangeRide(TowerRideVO obj)
        {
            // While a fight is loading and has not yet ended, change events are ignored and the
            // models are not reloaded.
            if (GameInfo.isLoadFight == true && GameInfo.isFightEnd == false)
            {
                return;
            }
            currLoad.loadRide();
            updataUI();
        }

        private void ChangePet(TowerPetVO obj)
        {
            if (GameInfo.isLoadFight == true && GameInfo.isFightEnd == false)
            {
                return;
            }

            currLoad.loadHero(false);
            updataUI();
        }
        #endregion
        /// <summary>
        /// 显示塔结阵型
        /// </summary>
        /// <param name="trans"></param>
        public static void ShowTowerFormat(Transform trans)
        {
            UIViewSwitcher.LoadToState(trans, "TowerFormation", ViewState.Show);
        }
        #region UI
        private void updataUI()
        {
            // topBar shows only when no main controller instance exists.
            topBar.gameObject.SetActive(!MainController.instance);
            // vo is assigned in OnBeforeShow; if that step found no layer record, vo is null when
            // this line runs.
            txt_powerNeed.text = Language.Get(49) + ":" + Func.Obj2StringNumber(vo.baseData.fightAdvice);

            // Power is recomputed from zero as the sum of FightPower over the placed pets: placed
            // pets with 1200 and 800 give 2000.
            power = 0;

            List<TowerPetVO> listVo = voManage.GetListPetPositionVO();
            for (int i = 0; i < listVo.Count; i++)
            {
                power += listVo[i].pvo.FightPower;
            }

            txt_power.text = Language.Get(40) + ":" + Func.Obj2StringNumber(power);
        } 
        #endregion
        #region 加载UI

        protected override void OnBeforeShow()
        {
            // Data passed through the pipeline under this view's name takes precedence, then the
            // current tower layer. If neither exists, the method returns and vo is left as it was.
            object data = UIViewPipeline.Get("TowerFormation");
            if (data == null)
            {
                data = DataPort.tower.getCurrLayer();
            }
            if (data == null)
            {
                return;
            }
            // The object is cast with as, so data of any other type leaves vo null.
            vo = data as User_copyActTower;
            setHeroView();
            txt_TowerLayer.text = Language.Get(27037, new string[] { vo.layer.ToString() });
        }

        protected override void OnAfterShow()
        {
            // Hides the tower panel while this screen is open; onClickClose shows it again.
            if (TowerPanel.instance)
            {
                TowerPanel.instance.gameObject.SetActive(false);
            }
        }
        public void setHeroView()
        {
            viewPet.gameObject.SetActive(true);
            viewRide.gameObject.SetActive(false);
        }
        public void setRideView()
        {
            viewRide.gameObject.SetActive(true);
            viewPet.gameObject.SetActive(false);
        }


        #endregion

        #region Click
        public void onClickHeroAdd()
        {
            // currTime is set only by onClickFight, so after a fight request this click is ignored
            // for 6 units of curServerTime.
            if (Singleton.Instance.curServerTime - currTime < 6)
            {
                return;
            }
            MasterAudio.PlaySound("Click2");
            if (!viewPet.gameObject.activeSelf)
            {
                setHeroView();
                return;
            }
        }




        private void rideDown(JsonData js)
        {
            setRideView();
        }




        public void onClickClose()
        {
            if (Singleton.Instance.curServerTime - currTime < 6)
            {
                return;
            }
            if (TowerPanel.instance)
            {
                TowerPanel.instance.gameObject.SetActive(true);
            }
            // When no main controller exists, closing also closes the battle scene.
            MainController.CloseUI("TowerFormation");
            if (!MainController.instance)
            {
                GameInfo.CloseBattleScene();
            }
        }

        public void onClickFight()
        {
            // Order of checks: readiness first, then the cooldown, then the timestamp is stored,
            // then the refresh-time check. A refusal at the refresh-time check has therefore
            // already started the cooldown; a request at time 100 blocks the next one until 106.
            if (!DataPort.tower.CanFight(voManage))
            {
                return;
            }
            List<TowerPetVO> heroData = voManage.GetListPetPositionVO();

            if (Singleton.Instance.curServerTime - currTime < 6)
            {
                DataPort.tip.ViewSys(Language.Get(10));
                return;
            }
            currTime = Singleton.Instance.curServerTime;


            if (DataPort.func.CheckRefreshTime("Tower"))
            {
                DataPort.tip.ViewSys(Language.Get(23058));
                return;
            }
            DataPort.tower.Fight(voManage);
        }

        public static bool isCanFight()
        {
            // Static gate: returns false and shows a hint while the tower feature is not open for
            // the player.
            if (OpenFunc.IsOpen(BtnFuncCellType.t通天魔塔) == false) //等级不够
            {
                DataPort.tip.ViewSys(Language.Get(9));
                return false;
            }
            return true;
        }
        #endregion
        void OnDestroy()
        {
            // Unsubscribes before removing the manager, so the manager no longer holds handlers
            // that point at this destroyed screen.
            voManage.onPetValueChanged -= ChangePet;
            voManage.onRideValueChanged -= ChangeRide;

            voManage.remove();
            voManage = null;
        }
    }
}
