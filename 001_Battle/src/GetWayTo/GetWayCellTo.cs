/*
 * Displays one "way to get" entry: a background picked by its destination type, a name, an info
 * line and a go button. setData stores the entry and the award string and then rebuilds the
 * display at once. Copy entries show a composed name and disable the go button while the copy is
 * closed. Vip entries show a recharge button when the player's VIP level is below the level the
 * award requires. The click handlers send the player to the destination or to the Charge panel.
 */
using UnityEngine;

using UnityEngine.UI;
using TMPro;

namespace GetWayTo
{
    public class GetWayCellTo : MonoBehaviour
    {
        /// <summary>
        /// Indexed by the background id chosen in updataUI; index 0 is the copy and default style.
        /// </summary>
        [SerializeField]
        Sprite[] sprites;
        [SerializeField]
        Image BG;
        [SerializeField]
        LanguageLabel txt_name;
        [SerializeField]
        LanguageLabel txt_info;
        [SerializeField]
        TextMeshProUGUI txt_btn;
        [SerializeField]
        Button btn_go;

        [SerializeField]
        Button btn_Recharge;

        GetWayToVo vo;
        public GetWayToVo VO { get { return vo; } }

        /// <summary>
        /// Used only by the Vip case, to look up the VIP level its reward needs.
        /// </summary>
        string award = string.Empty;


        void Start()
        {

        }


        /// <summary>
        /// 设置初始数据
        /// </summary>
        /// <param name="_vo">数据</param>
        /// <param name="_award">副本通关奖励</param>
        public void setData(GetWayToVo _vo, string _award = "")
        {
            award = _award;
            vo = _vo;
            updataUI();
        }

        void updataUI()
        {
            // Puts the recharge button, go button and button text back to their defaults first,
            // because a later call may not set them again.
            btn_Recharge.gameObject.SetActive(false);
            btn_go.interactable = true;
            txt_btn.text = Language.Get(4);
            string tempName = string.Empty;
            // Maps each destination type to a background index; the default label is placed
            // mid-switch, but it still catches only the types not listed.
            switch (vo.gotoType)
            {
                case GoToType.CardHero:
                case GoToType.CardEquip:
                case GoToType.CardPokedex:
                case GoToType.CardEquippet:
                    setToTypeBG(1);
                    break;
                case GoToType.LadderShop:
                    setToTypeBG(2);
                    break;
                case GoToType.Vip:
                    setToTypeBG(3);

                    //判断是否vip不足礼包
                    int vipLv = DataPort.vip.AwardInVipLv(award);
                    if (DataPort.user.data.vip < vipLv)
                    {
                        btn_Recharge.gameObject.SetActive(true);

                        txt_btn.text = Language.Get(11033);
                    }

                    break;
                case GoToType.SignIn:
                    setToTypeBG(4);
                    break;
                case GoToType.Shop:
                    setToTypeBG(5);
                    break;
                case GoToType.Maid:
                    setToTypeBG(6);
                    break;
                case GoToType.Pig:
                    setToTypeBG(7);
                    break;
                case GoToType.Magic:
                    setToTypeBG(8);
                    break;
                case GoToType.Tower:
                    setToTypeBG(9);
                    break;
                case GoToType.Kill:
                    setToTypeBG(10);
                    break;
                case GoToType.Gulf:
                    setToTypeBG(11);
                    break;
                case GoToType.Monster:
                    setToTypeBG(12);
                    break;
                case GoToType.MonsterChange:
                    setToTypeBG(13);
                    break;
                case GoToType.GuildShop:
                    setToTypeBG(14);
                    break;
                case GoToType.GuildFight:
                    setToTypeBG(15);
                    break;
                case GoToType.WorldBoss:
                    setToTypeBG(16);
                    break;
                case GoToType.Rune:
                    setToTypeBG(17);
                    break;
                case GoToType.Despair:
                    setToTypeBG(18);
                    break;
                case GoToType.Copy:
                    setToTypeBG(0);
                    // Only the Copy case fills tempName, appending one of two localized labels
                    // depending on whether the copy is a main copy.
                    tempName = vo.name + " - " + (vo.copyType == Base_copy.TYPE_MAIN ? Language.Get(11034) : Language.Get(11035));
                    //判断是否开启
                    if (!vo.isOpen)
                    {
                        tempName += Language.Get(11036);
                        // A closed copy gets an extra localized suffix and a go button that cannot
                        // be pressed.
                        btn_go.interactable = false;
                    }

                    break;
                default:
                    setToTypeBG(0);
                    break;
                case GoToType.ShopFighter:
                    setToTypeBG(19);
                    break;
                case GoToType.ShopChallenger:
                    setToTypeBG(20);
                    break;
                case GoToType.ShopExplorer:
                    setToTypeBG(21);
                    break;
                case GoToType.ShopKing:
                    setToTypeBG(22);
                    break;
                case GoToType.KingBattle:
                    setToTypeBG(23);
                    break;
                case GoToType.Ladder:
                    setToTypeBG(24);
                    break;
                case GoToType.GuildBoss:
                    setToTypeBG(25);
                    break;
                case GoToType.ArtifactWish:
                    setToTypeBG(26);
                    break;
            }

            // An empty tempName means the entry is not a copy, so the plain name from the data is
            // shown.
            if (tempName == string.Empty)
            {
                txt_name.text = vo.name;
            }
            else
            {
                txt_name.text = tempName;
            }
            txt_info.text = vo.info;
        }

        /// <summary>
        /// Sets BG to the sprite at index id; when id is past the end of sprites, BG keeps whatever
        /// sprite it had.
        /// </summary>
        private void setToTypeBG(int id)
        {
            for (int i = 0; i < sprites.Length; i++)
            {
                if (id == i)
                {
                    BG.sprite = sprites[i];
                }
            }
            // The name and info labels are shown only for background 0, the copy and default
            // style.
            txt_name.gameObject.SetActive(id == 0);
            txt_info.gameObject.SetActive(id == 0);
        }
        public void onClickTo()
        {

            DataPort.getWay.ToSys(vo);

            // Reports the click to WeakTip with a key built from "GetWayTo" and the destination
            // type.
            WeakTip.onClickBtnNext(this.gameObject, "GetWayTo" + vo.gotoType);
        }
        public void onClickToRecharge()
        {
            // When the Charge panel is already open, it shows a tip and returns before the WeakTip
            // call is reached.
            UIView temp = UIViewManager.FindPanel("Charge");
            //当正在打开Recharge
            if (temp != null)
            {
                DataPort.tip.ViewSys(Language.Get(11037), false);
                return;
            }
            else
            {
                //关闭自己
                if (GetWayTo.instance)
                {
                    // Closes the GetWayTo panel, if there is one, before opening Charge.
                    GetWayTo.instance.OnClickClose();
                }
                MainController.OpenUI("Charge");
            }

            WeakTip.onClickBtnNext(this.gameObject, "GetWayTo" + vo.gotoType);
        }


    }
}
