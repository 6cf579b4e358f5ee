/*
 * Lets the player pick a guild icon from a grid of all base_guild_icon rows. OnBeforeEnter reads
 * the current icon id from UIViewPipeline and loads the rows. Each cell is drawn against selectID
 * and reports clicks to SelectCell, which reloads the grid so the highlight moves. OnClickYes
 * applies a changed choice.
 */
using LitJson;
using M;
using System;
using UnityEngine;
using UnityEngine.UI;

public class Guild_ChangeIcon : GridDataListController<Base_guildIcon>
{
    int selectID;
    private int oldID;


    protected override void Awake()
    {
        base.Awake();
    }

    void Start()
    {
        tbView.ReloadData();
    }

    public void OnBeforeEnter()
    {
        object a = UIViewPipeline.Get("GuildChangeIcon", false);
        // A non-int pipeline value returns early, leaving selectID, oldID and the list unset.
        if (a.GetType() != typeof(int))
        {
            return;
        }
        selectID = (int)a;
        oldID = selectID;
        dataList = M.BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_guildIcon>("base_guild_icon", "1", "");

       
    }

    protected override void OnNewCell(RectTransform cell, int i)
    {
        cell.gameObject.SetActive(true);
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        Guild_ChangeIconCell cic = cell.GetComponent<Guild_ChangeIconCell>();
        cic.setData(dataList[i], selectID, delegate (int p) {
            SelectCell(p);
        });
    }

    void SelectCell(int id)
    {
        selectID = id;

        Reload();
    }

    public void OnClickCell()
    {
        
    }

    public void OnClickYes()
    {
        // An unchanged choice just closes. When a Guild_List instance exists, the change is
        // applied only locally through changeIcon. Otherwise it goes to the server, and the view
        // closes only after a reply containing user_guild.
        if (oldID != selectID)
        {
            if (Guild_List.instance != null)
            {
                DataPort.guild.changeIcon(selectID);
            }
            else
            {
                toServer();
                return;
            }

        }
        OnClickClose();
    }

    public void OnClickClose()
    {
        MainController.CloseUI("GuildChangeIcon", false);

    }

    void toServer()
    {
        JsonData j = new JsonData();
        j["iconid"] = selectID;
        j["gid"] = DataPort.guild.userGuild.id;
        SocketController.api("Guild.changeIcon", j, delegate (JsonData p) {
            if (p.Contains("user_guild"))
            {
                DataPort.guild.changeIcon(selectID);
                OnClickClose();
            }
        });
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }
}
