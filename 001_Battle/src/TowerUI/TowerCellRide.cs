/*
 * Drives one mount row in the tower formation panel. setData stores the mount view-object and
 * refreshes at once. updataUI fills the level, the stats from propertyUp, a skill description and
 * the icon, then chooses among the deploy, revive and disabled buttons from positionTower, isUsed
 * and revival. A mount with isUsed set is treated as dead: it cannot be toggled, and only its
 * revive path stays open. The revive cost is read once from base_tower row id 3 and cached in bd,
 * which onClickAgain also reads.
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
    /// <summary>
    /// 塔结界面 坐骑详细面板
    /// </summary>
    public class TowerCellRide : MonoBehaviour
    {
        [SerializeField]
        private Transform icoCont;

        [SerializeField]
        private GameObject isOutImg;//是否阵上


        [SerializeField]
        private Text txt_lv;
        [SerializeField]
        private Text txt_name;
        [SerializeField]
        private Text txt_pro;
        [SerializeField]
        private Text txt_info;
        [SerializeField]
        private Button btn_out;
        [SerializeField]
        private TextMeshProUGUI txt_out;
        
        [SerializeField]
        private GameObject btn_outDisable;
        [SerializeField]
        private Button btn_again;
        [SerializeField]
        private TextMeshProUGUI txt_again;
        
        [SerializeField]
        private GameObject btn_againDisable;
        [SerializeField]
        private TextMeshProUGUI txt_againDisable;

        private User_ride rvo;
        private TowerRideVO voT;
        private CommonCell cell;
        private static Action dfw;
        private Base_tower bd;

        private void Awake()
        {
            // The disabled buttons are greyed once here and hidden; after that, updataUI only
            // toggles whether they are visible.
            Func.SetGrey(btn_againDisable);
            btn_againDisable.gameObject.SetActive(false);
            Func.SetGrey(btn_outDisable);
            btn_outDisable.gameObject.SetActive(false);
        }

        public void setData(TowerRideVO _vo)
        {
            voT = _vo;
            rvo = voT.pvo;

            updataUI();
        }

        void updataUI()
        {
            if (rvo == null)
            {
                return;
            }
            txt_name.text = rvo.BaseRide.name;

            txt_lv.text = Language.Get(27033) + rvo.lv+"/"+ rvo.BaseRide.lvMax;
            // Cached after the first lookup. onClickAgain uses this same value for its prompt and
            // its spar check, so updataUI must have run before that click.
            if (bd == null)
            {
                bd = DBManager.I.DBH.SelectFirstDB<Base_tower>("base_tower", "id=3");
            }
          
            txt_again.text = bd.price + Language.Get(27034);

            // Builds a temporary skill record only to read the description of the mount's skill.
            User_skill vo_u_skill = new User_skill(1, DataPort.user.data.roleId, rvo.BaseRide.skillId,5);
            txt_info.text = vo_u_skill.Info;
            // Turns literal backslash-n sequences in the description into real line breaks.
            txt_info.text=txt_info.text.Replace("\\n", "\n");

            Property p = new Property();
            p.InitValueFromJson(rvo.BaseRide.propertyUp);
            txt_pro.text = p.ToStringArray().ToString("  ");

            CommonCellData data = new CommonCellData(rvo);
            

            if (cell == null)
            {
                cell = CommonCell.Create(icoCont);
            }
            cell.onPointerClick = onClickCell;
            data.num = 0;
            cell.Data = data;
            cell.setGrey(false);


            // The revive and disabled buttons start hidden on each refresh; btn_out keeps its
            // previous visibility unless a branch below sets it.
            btn_again.gameObject.SetActive(false);
            btn_againDisable.gameObject.SetActive(false) ;
            btn_outDisable.gameObject.SetActive(false);



            isOutImg.gameObject.SetActive(voT.positionTower);
            txt_out.text = Language.Get(41);

            // Cases: a mount that is not placed and not used shows btn_out with the default label;
            // a placed, unused mount shows btn_out with the label for id 46; a used mount hides
            // btn_out and shows btn_again if revival is nonzero, otherwise btn_againDisable.
            if (!voT.positionTower)//没上阵
            {
                if (rvo.isUsed == false)//没使用过
                {
                    btn_out.gameObject.SetActive(true);
                }
            }
            else
            {
                if (rvo.isUsed == false)//没使用过
                {
                    txt_out.text = Language.Get(46);
                    btn_out.gameObject.SetActive(true);
                    btn_outDisable.gameObject.SetActive(false);
                }
            }



            if (rvo.isUsed)//坐骑死亡状态
            {
                cell.setGrey(true);
                if (rvo.revival != 0)
                {
                    btn_out.gameObject.SetActive(false);
                    btn_again.gameObject.SetActive(true);
                }
                else
                {
                    btn_out.gameObject.SetActive(false);
                    btn_again.gameObject.SetActive(false);
                    btn_againDisable.gameObject.SetActive(true);
                }
            }
        }

        public void onClickCell(CommonCell _cell)
        {
            onClickOut();
        }
        /// <summary>
        /// 点击上下阵
        /// </summary>
        public void onClickOut()
        {
            // A dead mount ignores formation toggles.
            if (rvo.isUsed)
            {
                return;
            }
            TowerVoManage.instance.setRideFormatUpDown(voT);
        }

        public void onClickAgain()
        {
            // Only dead mounts can be revived; the price shown and checked comes from the bd
            // cached in updataUI.
            if (!rvo.isUsed)
            {
                return;
            }
            DataPort.tip.ViewAnswer(Language.Get(27035, new string[] { bd.price.ToString() }), () =>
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
                // The request carries the mount id from the view-object's mount record.
                data["rid"] = voT.pvo.rid;
                SocketController.api("Tower.RivivalRide", data, addReviveCB);
            });
        }

        private void addReviveCB(JsonData obj)
        {
        }

        void OnDestroy()
        {
            if (cell != null)
            {
                cell.Clear();
            }
            cell = null;
        }
    }
}
