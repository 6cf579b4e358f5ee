/*
 * Player info popup. OnBeforeEnter takes a TipUserInfoVo from UIViewPipeline. GetData uses vo.data
 * directly or, when it is null, requests Chat.GetChatPlayerData with ouid and renders the reply in
 * ShowData. ShowData fills in placeholder name, fight and lv when the reply has noPlayer, and
 * shows add-friend only for a found player who is neither a friend nor the current user. The
 * avatar comes from the role pet in "pets" when present, otherwise from the head icon bundle.
 * makeFriendAskFor sends a friend request and shows a system tip in its callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;

public class TipUserInfoVo
{
    public string uid = string.Empty;
    public string name = string.Empty;
    public string urlPic = string.Empty;
    /// <summary>
    /// -1 means the fight value is taken from the player data instead.
    /// </summary>
    public int fight = -1;
    public JsonData data;
    public object originData;
}

public class TipUserInfo : MonoBehaviour
{
    TipUserInfoVo vo;

    [SerializeField]
    GameObject icon;
    [SerializeField]
    List<SocialInfoRole> pets;

    [SerializeField]
    Text nameTxt;
    [SerializeField]
    Text fight;

    [SerializeField] Button addFriend;

    User_pet iconPet;
    List<User_pet> upets;

    CommonCell commonCell;

    public void OnBeforeEnter()
    {
        vo = UIViewPipeline.Get(UIResNames.TipUserInfo) as TipUserInfoVo;
        GetData();
    }

    public void GetData()
    {
        addFriend.gameObject.SetActive(false);
        if (vo.data == null)
        {
            JsonData api = new JsonData();
            api["ouid"] = vo.uid;
            // ShowData becomes the socket callback, so rendering happens when the reply arrives.
            SocketController.api("Chat.GetChatPlayerData", api, ShowData, true);
            return;
        }
        ShowData(vo.data);
    }

    private void ShowData(JsonData data)
    {
        bool noPlayer = false;
        if (data.Keys.Contains("noPlayer"))
        {
            // An empty name is replaced by text 130; any other value, including null, is copied as
            // is.
            if (vo.name != null && vo.name.Equals(string.Empty))
                data["name"] = Language.Get(130);
            else
                data["name"] = vo.name;

            data["fight"] = Language.Get(130);
            data["lv"] = "0";

            noPlayer = true;
        }
        // Uids are compared as strings against the friend id list and the current user's uid.
        if (!DataPort.social.uSocial.fids.Contains(vo.uid + "") && !noPlayer && !DataPort.user.data.uid.ToString().Equals(vo.uid + "")) //玩家可添加为好友
        {
            addFriend.gameObject.SetActive(true);
        }
        else
        {
            addFriend.gameObject.SetActive(false);
        }

        nameTxt.text = (string)data["name"];
        // A vo.fight other than -1 overrides the fight value from the data.
        fight.text = Language.Get(106) + (vo.fight != -1 ? vo.fight.ToString() : (string)data["fight"]);
        if (commonCell == null)
        {
            commonCell = CommonCell.Create(icon.transform);
        }
        commonCell.enabled = false;
        if (data.Keys.Contains("pets") && data["pets"].Count > 0)
        {
            // Loops over the fixed slots; slots beyond the reply's pet count keep their previous
            // data, e.g. 5 slots and 2 pets leave slots 2 to 4 untouched.
            int length = pets.Count;
            for (int i = 0; i < length; i++)
            {
                if (i < data["pets"].Count)
                {
                    var _petData = new User_pet(data["pets"][i]);
                    pets[i].Data = _petData;
                    pets[i].commonCell.enabled = false;
                    // Only a role pet sets the avatar; if none is a role, commonCell keeps its
                    // earlier data.
                    if (_petData.IsRole())
                    {
                        CommonCellData _ccd = new CommonCellData(_petData);
                        // lv must parse as an int; the noPlayer path sets it to "0".
                        _ccd.lv = int.Parse(data["lv"].ToString());
                        commonCell.Data = _ccd;
                    }
                }
            }
        }
        else
        {
            var _ccd = new CommonCellData(data, 99);
            _ccd.lv = int.Parse(data["lv"].ToString());
			_ccd.hideNum = true;
            _ccd.urlPicBundle = "icon/head";
            // An empty urlPic falls back to "B_tadpole"; any other value, including null, is used
            // as is.
            if (vo.urlPic != null && vo.urlPic.Equals(string.Empty))
                _ccd.urlPic = "B_tadpole";
            else
                _ccd.urlPic = vo.urlPic;
            commonCell.Data = _ccd;
        }
    }

    public void makeFriendAskFor()
    {
        DataPort.social.MakeFriendAskFor(vo.uid, makeFriendAskFor_cb);
    }

    void makeFriendAskFor_cb()
    {
        DataPort.tip.ViewSys(Language.Get(131), false);
    }

    private void OnDestroy()
    {
        if (this.upets != null)
        {
            for (int i = 0; i < 5; i++)
            {
                upets[i] = null;
            }
            upets = null;
        }
        if (commonCell != null)
        {
            commonCell.Clear();
        }
        commonCell = null;
    }

    #region MyRegion

    public void OnClickClose()
    {
		MainController.CloseUI(UIResNames.TipUserInfo);
    }

    #endregion


}
