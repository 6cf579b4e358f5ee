/*
 * Runs the tower formation screen. On open it rebuilds TowerDVoManage, shows the pet, mercenary
 * and ride lists and the loaded heroes, and keeps the formation power up to date as the manager
 * raises change events. The stage record arrives through UIViewPipeline in OnBeforeShow. Saving
 * sends the formation through DataPort.towerDespair.SetFormation and closes the screen on reply.
 * On destroy the manager is removed so the next opening starts from fresh data.
 */
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using LitJson;
using M.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TowerD
{
    public class TowerDespairFormat : UIViewController
    {
        [SerializeField] private GameObject maskRes;
        [SerializeField] TowerDViewPets viewPet;
        [SerializeField] TowerDViewRide viewRide;
        [SerializeField] Text txt_powerNeed;
        [SerializeField] TextMeshProUGUI txt_power;
        [SerializeField] LanguageLabel txt_TowerTitle;
        [SerializeField] GameObject topBar;
        [SerializeField] Button btnMyHero;
        [SerializeField] Button btnSoldiers;
        [SerializeField] TextMeshProUGUI txtSoldiers;
        [SerializeField] TowerDLoadHero loadHero;

        public List<TowerDPetVO> listPet;
        public TowerDVoManage voManage;
        private User_copyactivity_despair vo;
        public TowerDViewPets ViewPet
        {
            get { return viewPet; }
        }
        public TowerDViewRide ViewRide
        {
            get { return viewRide; }
        }
        private TowerDLoadHero currLoad;
        public static TowerDespairFormat instance;
        protected override void Awake()
        {
            instance = this;
            // Any manager left from an earlier screen is removed first; otherwise the new
            // constructor would return early and stay empty.
            if (TowerDVoManage.instance != null)
            {
                TowerDVoManage.instance.remove();
            }
            voManage = new TowerDVoManage();
            loadHero.gameObject.SetActive(true);
            currLoad = loadHero;
            base.Awake();
            txtSoldiers.text = Language.Get(52009);
        }

        void Start()
        {

            // The view's own events are subscribed here rather than DataPort's, so local formation
            // edits also redraw the heroes.
            voManage.onPetValueChanged += ChangePet;
            voManage.onRideValueChanged += ChangeRide;
            currLoad.loadHero(true);
            currLoad.loadRide();
            updataUI();
        }
        void updataUI()
        {
            // The top bar is shown only when the main controller is absent.
            topBar.gameObject.SetActive(MainController.instance == null);
            // Reads vo.baseData, so OnBeforeShow must have set vo before this runs.
            txt_powerNeed.text = Language.Get(49) + ":" + vo.baseData.fightAdvice;

            power = 0;
            List<TowerDPetVO> list = voManage.GetListPetPositionVO();
            for (int i = 0; i < list.Count; i++)
            {
                // Mercenaries add their own fight and pets add FightPower. Only entries with a
                // nonzero slot are counted.
                if (list[i].isSoldiers)
                {
                    power += list[i].soldiers.fight;
                }
                else
                {
                    power += list[i].pvo.FightPower;
                }
            }
            txt_power.text = Func.Obj2StringNumber(power);
        }
        private int power;

        private void ChangeRide(TowerDRideVO obj)
        {
            // Redraws are skipped while a fight is loading and not yet finished.
            if (GameInfo.isLoadFight && !GameInfo.isFightEnd) return;
            currLoad.loadRide();
            updataUI();
        }

        private void ChangePet(TowerDPetVO obj)
        {
            if (GameInfo.isLoadFight && !GameInfo.isFightEnd) return;
            currLoad.loadHero(false);
            updataUI();
        }

        public static void ShowTowerFormat(Transform trans)
        {
            UIViewSwitcher.LoadToState(trans, "TowerDespairFormat", ViewState.Show);
        }
        protected override void OnBeforeShow()
        {
            object o = UIViewPipeline.Get("TowerDespairFormat");
            if (o == null) return;
            // The payload is the stage record sent by TowerD_InfoView.onClickFormat.
            vo = o as User_copyactivity_despair;
            setHeroView();
            txt_TowerTitle.text = vo.baseData.name + "-" + vo.baseData.layer;
        }

        protected override void OnAfterShow()
        {
            if (TowerDespair.instance)
            {
                // Hides the tower overview while this screen is shown; onClickClose shows it
                // again.
                TowerDespair.instance.gameObject.SetActive(false);
            }
        }
        private int currTime;
        GameObject currMask;
        /// <summary>
        /// True while the lead-change mask is visible. Setting it true needs at least two formation
        /// entries; otherwise a tip is shown. The mask is then reused or created once and told how
        /// many entries there are. Setting it false hides the mask.
        /// </summary>
        public bool isChangeLead
        {
            get { return currMask != null && currMask.gameObject.activeSelf; }
            set
            {
                if (value)
                {
                    if (voManage.towerFormat.Count < 2)
                    {
                        DataPort.tip.ViewSys(Language.Get(52014));
                        return;
                    }
                    if (currMask != null)
                    {
                        currMask.gameObject.SetActive(true);
                    }
                    else
                    {
                        currMask = (GameObject)Instantiate(maskRes);
                    }
                    TowerDMask mask = currMask.GetComponent<TowerDMask>();
                    mask.setTipsNum(voManage.towerFormat.Count);
                    return;
                }

                if (currMask != null && currMask.gameObject.activeSelf)
                {
                    currMask.gameObject.SetActive(false);
                }
            }
        }
        /// <summary>
        /// Redraws whichever list, pets or mercenaries, is current.
        /// </summary>
        public void setViewCurr()
        {
            if (viewPet.isSoldiers)
            {
                onClickSoldiers();
            }
            else
            {
                setHeroView();
            }

        }
        public void setHeroView()
        {
            viewPet.gameObject.SetActive(true);
            viewRide.gameObject.SetActive(false);
            viewPet.isSoldiers = false;
            viewPet.setData();
            txtSoldiers.text = Language.Get(52009);
        }
        public void setRideView()
        {
            viewRide.gameObject.SetActive(true);
            viewPet.gameObject.SetActive(false);
        }
        public void onClickSoldiers()
        {
            // Mercenaries are shown only when the player's gid is not 0; otherwise a tip is shown.
            if (DataPort.user.data.gid == 0)
            {
                DataPort.tip.ViewSys(Language.Get(11022));
                return;
            }

            viewPet.gameObject.SetActive(true);
            viewRide.gameObject.SetActive(false);
            viewPet.isSoldiers = true;
            viewPet.setDataSoldiers();
            User_guild_mercenary umy = DataPort.guild.GetMercenaryMy();
            if (umy != null)
            {
                txtSoldiers.text = Language.Get(52010, new string[] { umy.usenum.ToString() });
            }

        }

        public void onClickHeroAdd()
        {
            // Compares against currTime, which only onClickSetFromat updates, so the 6-second
            // window runs from the last save attempt.
            if (Singleton.Instance.curServerTime - currTime < 6) return;      //防止连点
            MasterAudio.PlaySound("Click2");
            if (!viewPet.gameObject.activeSelf)
            {
                setHeroView();
                return;
            }
        }

        void rideDown(JsonData js)
        {
            setRideView();
        }
        public void onClickClose()
        {
            // The info panel is refreshed because formation power may have changed.
            if (TowerDespair.instance)
            {
                TowerDespair.instance.gameObject.SetActive(true);
                TowerDespair.instance.refreshInfo();
            }
            MainController.CloseUI("TowerDespairFormat", true);
            // When the main controller is absent, closing also closes the battle scene.
            if (MainController.instance == null)
            {
                GameInfo.CloseBattleScene();
            }
        }

        public void onClickChangeLead()
        {
            isChangeLead = true;
        }

        public void onClickEnter()
        {
            onClickSetFromat();
        }
        public void onClickSetFromat()
        {
            // Checks run in order: whether the formation can fight, a 2-second throttle, then a
            // refresh-time lock. The throttle time is recorded only after the first check passes.
            if (!DataPort.towerDespair.CanFight(voManage)) return;
            List<TowerDPetVO> listP = voManage.GetListPetPositionVO();
            if (Singleton.Instance.curServerTime - currTime < 2)
            {
                DataPort.tip.ViewSys(Language.Get(10));     //速度太快
                return;
            }
            currTime = Singleton.Instance.curServerTime;
            if (DataPort.func.CheckRefreshTime("Tower"))
            {
                DataPort.tip.ViewSys(Language.Get(23058));
                return;
            }
            DataPort.towerDespair.SetFormation(voManage, vo, formatCB);
        }


        void formatCB(JsonData obj)
        {
            onClickClose();
        }

        // ReSharper disable once InconsistentNaming
        public static bool isCanFight()
        {
            // Returns false and shows a tip when the tower function is not open.
            if (!OpenFunc.IsOpen(BtnFuncCellType.j绝望之地))
            {
                DataPort.tip.ViewSys(Language.Get(9));
                return false;
            }
            return true;
        }


        private void OnDestroy()
        {
            if (currMask != null)
            {
                Destroy(currMask.gameObject);
                currMask = null;
            }

            voManage.onPetValueChanged -= ChangePet;
            voManage.onRideValueChanged -= ChangeRide;
            // remove() also clears the static manager instance, so views left subscribed to it
            // skip their unsubscribe.
            voManage.remove();
            voManage = null;
            instance = null;
        }
    }
}
