/*
 * Asks Guild.guildLog for the guild's log and, on reply, loads DataPort's log list into the
 * inherited list controller and reloads it. Each visible row is filled through
 * GuildLogCell.SetContent.
 */
using LitJson;
using UnityEngine;

public class GuildLog : DataListController<User_guild_log>
{
    public void BeforeShowEnter()
    {
        JsonData data = new JsonData();
        data["gid"] = DataPort.guild.userGuild.id;
        SocketController.api("Guild.guildLog", data, (d) =>
        {
            UpdateUI();
        });
    }

    void UpdateUI()
    {
        dataList = DataPort.guild.GetUserGuildLog();
            
        Reload();
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        GuildLogCell guildLogCell = cell.GetComponent<GuildLogCell>();
        guildLogCell.SetContent(dataList[i]);
    }

    //点击关闭界面
    public void OnClickCloseUI()
    {
        MainController.CloseUI("GuildLog");
    }
}
