/*
 * Keeps the GM shop catalogue sent by the server and the player's purchase records for it.
 * LoadBaseData stores the raw catalogue and drops the filtered view; ListBaseShopGM rebuilds that
 * view on the next access, hiding dress rewards meant for other careers. Load then adds or updates
 * user records by gmid, skipping any gmid not found in the filtered view, so base data must be
 * loaded first; it passes the whole list to OnValueChanged.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class Port_ShopGM : IPort
{


    private List<Base_Shop_GM> _listBaseShopGM;
    private List<Base_Shop_GM> listServerData = new List<Base_Shop_GM>();
    public Action<List<User_shop_gm>> OnValueChanged;

    public List<User_shop_gm> listUserShopGM = new List<User_shop_gm>();


    public Port_ShopGM()
    {
    }

    public List<Base_Shop_GM> ListBaseShopGM
    {
        get
        {
            if (_listBaseShopGM == null)
            {
                var tempDatas = listServerData;
                // Needs the main role to be loaded on first access. An award containing d_ is
                // split on '_' and its second field is read as a dress id; the item is kept only
                // if that dress exists and matches the role's career, and every other award is
                // kept.
                var curRoleCareer = DataPort.pet.GetRoleMain().BasePet.career;
                _listBaseShopGM = tempDatas.FindAll(d =>
                {
                    if (d.award.IndexOf("d_") != -1)
                    {
                        string[] s = d.award.ToArray('_');
                        var did = int.Parse(s[1]);
                        var bd = DataPort.dress.ListBaseDress.Find((dd) => dd.id == did);
                        if (bd == null)
                        {
                            return false;
                        }
                        return bd.career == curRoleCareer;
                    }
                    return true;
                });

            }
            return _listBaseShopGM;
        }
    }

    public void LoadBaseData(JsonData jdata)
    {
        listServerData.Clear();
        ClearLocalData();
        if (jdata.IsArray)
        {
            for (int i = 0; i < jdata.Count; i++)
            {
                listServerData.Add(new Base_Shop_GM(jdata[i]));
            }
        }
        else
        {
            listServerData.Add(new Base_Shop_GM(jdata));
        }
    }

    private void ClearLocalData()
    {
        if (_listBaseShopGM != null)
        {
            _listBaseShopGM.Clear();
        }
        _listBaseShopGM = null;
    }

    public void Load(JsonData jdata)
    {
        if (jdata.IsArray)
        {
            for (int i = 0; i < jdata.Count; i++)
            {

                LoadUserData(jdata[i]);
            }

        }
        else
        {
            LoadUserData(jdata);
        }
        if (OnValueChanged != null)
        {
            OnValueChanged(listUserShopGM);
        }
    }


    private void LoadUserData(JsonData jdata)
    {
        var id = (int)jdata["gmid"];
        var haveBaseData = this.ListBaseShopGM.Find((d) => { return d.id == id; }) != null;
        if (!haveBaseData)
        {
            return;
        }
        // An existing record with the same gmid is updated in place; otherwise a new one is
        // appended before SetData fills it.
        var index = listUserShopGM.FindIndex((d) => { return d.gmid == id; });
        User_shop_gm userShopGm;
        if (index != -1)
        {
            userShopGm = listUserShopGM[index];
        }
        else
        {
            userShopGm = new User_shop_gm();
            listUserShopGM.Add(userShopGm);
        }
        userShopGm.SetData(jdata);
    }

    public void InitAPI(JsonData data, Action<JsonData> callBack)
    {
        // A null payload is replaced by an empty JsonData before the GMShop.gmUserData request is
        // sent.
        JsonData temData = null;
        if (data == null)
        {
            temData = new JsonData();
        }
        else
        {
            temData = data;
        }
        SocketController.api("GMShop.gmUserData", temData, callBack, true);
    }

    /// <summary>
    /// Empties all three lists; the filtered view is set to null, so the next access rebuilds it
    /// from the now empty server list.
    /// </summary>
    public void Destroy()
    {
        if (listServerData != null)
        {
            listServerData.Clear();
        }
        ClearLocalData();
        if (listUserShopGM != null)
        {
            listUserShopGM.Clear();
        }
    }

    /// <summary>
    /// True when the player has no record for the item; otherwise true only while surplus is above
    /// 0.
    /// </summary>
    public bool IsItemHave(int id)
    {
        var item = listUserShopGM.Find((d) => d.BaseData.id == id);
        if (item == null)
        {
            return true;
        }
        return item.surplus > 0;
    }

}
