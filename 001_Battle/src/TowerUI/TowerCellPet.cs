/*
 * Drives one pet row in the tower formation panel. setData stores the pet view-object, and
 * updataUI derives the name, power, health bar, grey state and which of the restore or revive
 * buttons is shown, using blood (0 is dead, below 100 is hurt), revival and addBloodNum. Refreshes
 * requested before Start are deferred through isAwake, and Start runs the first one. Clicking the
 * icon or the formation control toggles the pet in or out through TowerVoManage.instance. The
 * active button opens a spar-cost confirm, checks the balance and sends the restore or revive
 * request over the socket.
 */
using DB;
using LitJson;
using System;
using TowerUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

namespace TowerUI
{
    //Cell用于宠物装备显示
    /// <summary>
    /// 塔结界面 宠物详细面板
    /// </summary>
    public class TowerCellPet : MonoBehaviour
    {
        [SerializeField]
        private Transform icoCont;
        [SerializeField]
        private TextMeshProUGUI txt_power;
        [SerializeField]
        private Text txt_name;
        [SerializeField]
        private SlideHPTip slide;
        [SerializeField]
        private TextMeshProUGUI txt_btnLabe;//恢复或复活
        [SerializeField]
        private TextMeshProUGUI txt_btnLabeDisable;
        [SerializeField]
        private GameObject hpCont;
        [SerializeField]
        private GameObject btnAdd;
        [SerializeField]
        private GameObject btnAddDisable;
        [SerializeField]
        private GameObject isOutImg;


        private User_pet pvo;
        private CommonCell cell;
        private TowerPetVO voT;
        /// <summary>
        /// Stays true until Start runs, so setData calls made earlier only store the data, and
        /// Start then performs the first refresh.
        /// </summary>
        private bool isAwake = true;

        // Use this for initialization
        void Start()
        {
            isAwake = false;
            updataUI();
        }

        public void setData(TowerPetVO _vo)
        {
            voT = _vo;
            pvo = voT.pvo;

            if (isAwake)
            {
                return;
            }

            updataUI();
        }

        //更新UI
        void updataUI()
        {
            
            if (pvo == null)
            {
                return;
            }

            txt_name.text = pvo.BasePet.name;
            txt_power.text = Func.Obj2StringNumber(pvo.FightPower);
            // Both buttons are reset to the enabled state on each refresh; the dead and hurt
            // branches below switch to the disabled button only when no revives or heals remain.
            btnAdd.gameObject.SetActive(true);
            btnAddDisable.gameObject.SetActive(false);
            Func.SetGrey(btnAddDisable.gameObject);


            // blood is read as a percentage out of 100: blood 40 gives a fill of 0.4 and the
            // middle sprite band, and full health hides the bar container.
            if (pvo.blood < 100)
            {
                hpCont.gameObject.SetActive(true);
                slide.SetBlood((float)pvo.blood / 100, pvo.BasePet);
            }
            else
            {
                hpCont.gameObject.SetActive(false);
            }

            CommonCellData data = new CommonCellData(pvo);

            // The icon cell is created once and reused on later refreshes; only its click handler
            // and data are reassigned. OnDestroy clears it.
            if (cell == null)
            {
                cell = CommonCell.Create(icoCont);
            }
            cell.onPointerClick = onClickCell;
            cell.Data = data;

            cell.setGrey(false);
            slide.gameObject.SetActive(true);

            // A positionTower above 0 marks the pet as placed in the formation.
            isOutImg.gameObject.SetActive(voT.positionTower > 0);


            // Dead: both button labels get the same text. With no revival left, only the disabled
            // button shows and the health slide is hidden. The icon turns grey in either case.
            if (pvo.blood == 0)//神将死亡状态
            {
                txt_btnLabeDisable.text = txt_btnLabe.text = Language.Get(27027);

                if (pvo.revival == 0)
                {
                    btnAdd.gameObject.SetActive(false);
                    btnAddDisable.gameObject.SetActive(true);
                    slide.gameObject.SetActive(false);
                }
                cell.setGrey(true);
            }
            else if (pvo.blood < 100)//受伤状态
            {
                // Hurt: with no heal uses left, the disabled button replaces the active one, but
                // the icon stays in colour.
                txt_btnLabeDisable.text = txt_btnLabe.text = Language.Get(27007);
                if (pvo.addBloodNum == 0)
                {
                    btnAdd.gameObject.SetActive(false);
                    btnAddDisable.gameObject.SetActive(true);
                }
            }
        }

        public void OnClickAddHP_Revive()
        {
            // Dispatches on the same state that updataUI uses: dead with revives left goes to
            // revive, hurt with heals left goes to restore, and any other state does nothing.
            if (pvo.blood == 0 && pvo.revival > 0)
            {
                onClickRevive();
            }
            else if (pvo.blood < 100 && pvo.addBloodNum>0)
            {
                onClickAddHP();
            }
        }

        public void OnClickDisable()
        {
            // Matches the label text that updataUI set, so the dead or hurt hint depends on the
            // same two Language ids used there.
            if (txt_btnLabe.text == Language.Get(27027))
            {
                DataPort.tip.ViewSys(Language.Get(27028));
            }
            else if(txt_btnLabe.text == Language.Get(27007))
            {
                DataPort.tip.ViewSys(Language.Get(27029));
            }

        }

        //加血
        private void onClickAddHP()
        {
            if (pvo.blood >= 100)
            {
                return;
            }

            if (pvo.blood == 0)//死亡状态点击加血
            {
                return;
            }

            // The restore cost comes from base_tower row id 1; revive uses row id 2 below.
            Base_tower bd = DBManager.I.DBH.SelectFirstDB<Base_tower>("base_tower", "id=1");

            DataPort.tip.ViewAnswer(Language.Get(27030, new string[] { bd.price.ToString() }), () =>
            {
                // The balance check runs only after the player confirms; if spar is short, the
                // player is offered the charge screen and no request is sent.
                if (DataPort.user.data.spar < bd.price)
                {
                    DataPort.tip.ViewAnswerGo(Language.Get(8), Language.Get(4), () =>
                    {
                        MainController.OpenUI("Charge");
                    });
                    return;
                }
                JsonData data = new JsonData();
                data["pid"] = pvo.pid;
                SocketController.api("Tower.AddPetBlood", data, addHPCB);
            });
        }

        //复活
        private void onClickRevive()
        {
            // Guards against calls while the pet is alive or has no revives left.
            if (pvo.revival == 0 || pvo.blood > 0)
            {
                return;
            }

            Base_tower bd = DBManager.I.DBH.SelectFirstDB<Base_tower>("base_tower", "id=2");

            DataPort.tip.ViewAnswer(Language.Get(27031, new string[] { bd.price.ToString() }), () =>
            {
                if (DataPort.user.data.spar < bd.price)
                {
                    DataPort.tip.ViewAnswerGo(Language.Get(8), Language.Get(4), () =>
                    {
                        MainController.OpenUI("Charge");
                    });
                    return;
                }
                JsonData data = new JsonData();
                data["pid"] = pvo.pid;
                SocketController.api("Tower.RivivalPet", data, addReviveCB);
            });
        }

        public void onClickCell(CommonCell _cell)
        {
            onClickUpFormat();
        }
        /// <summary>
        /// 上下阵
        /// </summary>
        public void onClickUpFormat()
        {
            // A dead pet cannot be moved in or out of the formation, whether or not it has revives
            // left; a hint is shown instead.
            if (pvo.blood == 0 || (pvo.blood==0 && pvo.revival==0))
            {
                DataPort.tip.ViewSys(Language.Get(27032));
                return;
            }

            TowerVoManage.instance.setPetFormatUpDown(voT);
        }

        private void addHPCB(JsonData obj)
        {
        }

        private void addReviveCB(JsonData obj)
        {
        }

        void OnDestroy()
        {
            // Clears the icon cell before dropping the reference to it.
            if (cell != null)
            {
                cell.Clear();
            }
            cell = null;
        }
    }
}
