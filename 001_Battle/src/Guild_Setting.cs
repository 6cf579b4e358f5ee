/*
 * A dialog for the guild's join rules. Start copies the auto flag and the power and level
 * requirements from userGuild into the inputs and keeps them as a snapshot. On close the inputs
 * are compared to that snapshot: if nothing changed the dialog is destroyed at once; otherwise
 * only the changed fields go to Guild.changeClaim and the dialog is destroyed on reply. Show
 * creates the dialog from the "town/ui" bundle, loading the bundle first if the asset is not
 * available yet.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System;
using System.Text.RegularExpressions;

public class Guild_Setting : MonoBehaviour
{
    [SerializeField]
    Toggle tickAutio;
    [SerializeField]
    Toggle tickHand;
    [SerializeField]
    InputField txtPower;
    [SerializeField]
    InputField txtLv;

    bool oldAuto;    //是否自动加入
    int oldPower;     //战力需求
    int oldLV;       //等级需求

    void Awake()
    {
     

    }

    void Start()
    {
        oldAuto = DataPort.guild.userGuild.auto;
        oldPower = DataPort.guild.userGuild.fightclaim;
        oldLV = DataPort.guild.userGuild.lvclaim;
        tickAutio.isOn = oldAuto;
        txtPower.text = oldPower.ToString();
        txtLv.text = oldLV.ToString();
    }

    //去除负号
    public void onChangeTextPower()
    {
        // Removes every "-" so the value cannot be entered as negative; for example "-50" becomes
        // "50".
        string s = txtPower.text;
        Regex r = new Regex("-");
        txtPower.text = r.Replace(s, string.Empty); //将校验过的字符赋值回输入框
    }

    public void onChangeTextLv()
    {
        string s = txtLv.text;
        Regex r = new Regex("-");
        txtLv.text = r.Replace(s, string.Empty); //将校验过的字符赋值回输入框
    }

    public void OnClickClose()
    {
        // The comparison is on text, so "050" against a stored 50 counts as a change.
        if (txtLv.text.Equals(oldLV.ToString()) && txtPower.text.Equals(oldPower.ToString()) && tickAutio.isOn == oldAuto)
        {
            GameObject.Destroy(gameObject);
            return;
        }
        ToJava();
    }

    public void ToJava()
    {
        JsonData data = new JsonData();
        data["gid"] = DataPort.guild.userGuild.id;
        // gid is always sent; lv, fight and auto are added only when they differ from the
        // snapshot.
        if (!txtLv.text.Equals(oldLV.ToString()))
            data["lv"] = txtLv.text;
        if (!txtPower.text.Equals(oldPower.ToString()))
            data["fight"] = txtPower.text;
        if (tickAutio.isOn != oldAuto)
            data["auto"] = tickAutio.isOn ? 1 : 0;
        SocketController.api("Guild.changeClaim", data, delegate (JsonData _p)
        {
            // The dialog stays open until the server replies.
            GameObject.Destroy(gameObject);
        },true);

        
    }

    public static void Show(Transform _parent)
    {
        string viewName = "GuildSetting";
        // If the asset is already loaded it is created at once. Otherwise the bundle is loaded and
        // the lookup is tried once more; if that also fails, no dialog appears.
        GameObject res = LoadManager.GetBundleAsset<GameObject>("town/ui", viewName);
        if (res)
        {
            GameObject go = GameObject.Instantiate(res);
            go.transform.SetParent(_parent, false);
            return;
        }

        AppLoad.LoadAsset("town/ui", viewName, () =>
        {
            res = LoadManager.GetBundleAsset<GameObject>("town/ui", viewName);
            if (res != null)
            {
                GameObject go = GameObject.Instantiate(res);
                go.transform.SetParent(_parent, false);
            }
        });
    }

    void OnDestroy()
    {
       
    }
}
