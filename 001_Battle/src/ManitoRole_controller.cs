/*
 * Shows one ranked slot in the Manito view: the name, fight value, rank badge and a hero model for
 * the player in uData. Clicking the slot either opens the player tip menu or, while
 * DataPort.manito.userData.num is below Manito_controller.Instance.playNum, hides the roles and
 * status badges and opens Manito_controller's info panel with this slot's data.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ManitoRole_controller : MonoBehaviour {
    [SerializeField] private Text txt_none;
    [SerializeField] private Text txt_fight;
    [SerializeField] private Text txt_name;
    [SerializeField] private Image img_rank;
    [SerializeField] private Image img_none;

    [SerializeField] private Sprite[] numArr;

    [SerializeField] private HeroModel role;
    [HideInInspector] public User_guild_manito uData;
    private int rank;
    [SerializeField] public GameObject effects;

    [SerializeField] public GameObject leftPos;
    [SerializeField] public GameObject rightPos;

    public Action<Transform, bool> onEffectShow;

    public void setData(User_guild_manito data, int num) {
        uData = data;
        rank = num;
        this.txt_name.text = uData.name;
        this.txt_fight.text = Language.Get(23023, new string[] { Func.Obj2StringNumber(uData.fight_show) });
        img_rank.sprite = numArr[rank];
        img_rank.gameObject.SetActive(true);

        if (uData.user_pet != null) {
            // Once the model holds data, later calls still update the texts and badge but keep the
            // existing model.
            if (role.Data != null) {
                return;
            }

            // Dress data is attached to the pet before the pet is handed to the model.
            if (uData.user_dress != null) {
                uData.user_pet.UserDresses = this.uData.user_dress;
            }
            role.Data = this.uData.user_pet;
        }
    }

    public void setNone(bool isShow, int rank) {
        img_rank.sprite = numArr[rank];
        img_rank.gameObject.SetActive(isShow);
        txt_none.gameObject.SetActive(isShow);
        img_none.gameObject.SetActive(isShow);
    }

    public void OnClickInfo() {
        if (uData == null) {
            return;
        }
        // With the count at or above playNum, tip 23024 is shown, and for another player the tip
        // menu then opens; the user's own slot stops after the tip.
        if (DataPort.manito.userData.num >= Manito_controller.Instance.playNum) {
            DataPort.tip.ViewSys(Language.Get(23024), false);
            if (uData.uid == DataPort.user.data.uid) {
                return;
            }
            TipMenuData data = new TipMenuData();
            data.uid = uData.uid.ToString();
            // Rank 0 and odd ranks anchor the menu to rightPos and other even ranks to leftPos, so
            // ranks 0, 1 and 3 go right and ranks 2 and 4 go left.
            if (rank == 0 || rank % 2 == 1) {
                data.positionTranform = rightPos.transform;
            }
            else {
                data.positionTranform = leftPos.transform;
            }

            data.clickEnterCb = Manito_controller.Instance.OnMenuEnter;
            data.privateChatCb = Manito_controller.Instance.OnMenuAfter;
            data.sendFlowerCb = Manito_controller.Instance.OnMenuAfter;
            data.userInfoFight = uData.fight;
            if (MainController.ContainerFrontTop != null) {
                data.parent = MainController.ContainerFrontTop.transform;
            }
            DataPort.tip.ViewTipMenu(data);
            return;
        }

        Manito_controller.Instance.SetStatusActive(false);
        Manito_controller.Instance.SetRoleActive(false);
        Manito_controller.Instance.info.gameObject.SetActive(true);
        Manito_controller.Instance.info.setData(uData, rank);
    }


    public void effectsShow(bool lucky) {
        if (onEffectShow != null) {
            onEffectShow.Invoke(effects.transform, lucky);
        }
    }

    public void rolePlay() {
        role.Play("Win");
    }

    public void visbleRole(bool visble) {
        role.gameObject.SetActive(visble);
    }

    private void OnDestroy() {
        onEffectShow = null;
    }
}
