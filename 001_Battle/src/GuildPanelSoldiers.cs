/*
 * Shows guild mercenaries in a scrolling list, with a separate slot for the player's own
 * mercenary. Awake subscribes setData to DataPort.guild.onChangedMercenary, shows the empty-state
 * tips and hides the own cell and the row template. It then sends GuildMercenary.getMercList. The
 * reply handler cb does nothing, so rows only appear when setData runs. setData rebuilds dataList,
 * and updateUI toggles the tips and the own cell before Reload calls OnUpdateCell for each row.
 * OnDestroy removes the subscription.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class GuildPanelSoldiers : DataListController<GuildSoldiersCell_VO>
{
    /// <summary>
    /// Passed as the payload when the HeroPet view is opened from onClickChange.
    /// </summary>
    public static string TypeSoldiers = "DespairSoldiers";
    [SerializeField]
    private GameObject noOther;
    [SerializeField]
    private GameObject noTipMy;
    [SerializeField]
    private GuildSoldiersCell cellMy;

    protected override void Awake()
    {
        DataPort.guild.onChangedMercenary += setData;
        noTipMy.gameObject.SetActive(true);
        cellMy.gameObject.SetActive(false);
        noOther.gameObject.SetActive(true);
        prefabCell.gameObject.SetActive(false);
        base.Awake();
        getData();
    }


    void Start()
    {

    }

    void getData()
    {
        JsonData _data = new JsonData();

        SocketController.api("GuildMercenary.getMercList", _data, (JsonData p) => { cb(p); }, true);
    }

    void cb(JsonData p)
    {

    }

    public void setData()
    {
        List<User_guild_mercenary> _list = DataPort.guild.GetMercenaryAll(true);


        dataList = new List<GuildSoldiersCell_VO>();


        for (int i = 0; i < _list.Count; i++)
        {
            // Entries whose pid is 0 are skipped and never become rows.
            if (_list[i].pid != 0)
            {
                GuildSoldiersCell_VO _cvo = new GuildSoldiersCell_VO(_list[i]);
                dataList.Add(_cvo);

            }
        }

        updateUI();
    }

    void updateUI()
    {

        // An empty list hides the own-mercenary cell even when GetMercenaryMy has an entry,
        // because this branch returns before that lookup.
        if (dataList == null || dataList.Count == 0)
        {
            noTipMy.gameObject.SetActive(true);
            cellMy.gameObject.SetActive(false);
            noOther.gameObject.SetActive(true);
            Reload();
            return;
        }

        noOther.gameObject.SetActive(false);

        User_guild_mercenary _userMy = DataPort.guild.GetMercenaryMy();

        // A pid of 0 counts as having no mercenary of your own.
        if (_userMy != null && _userMy.pid != 0)
        {
            noTipMy.gameObject.SetActive(false);
            cellMy.gameObject.SetActive(true);
            cellMy.setData(new GuildSoldiersCell_VO(_userMy), true);

        }
        else
        {
            noTipMy.gameObject.SetActive(true);
            cellMy.gameObject.SetActive(false);

        }

        Reload();
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        // Rows are cloned from the template that Awake hid, so a row may arrive inactive and must
        // be switched on before it is filled.
        if (!cell.gameObject.activeSelf)
        {
            cell.gameObject.SetActive(true);
        }
        GuildSoldiersCell _cell = cell.GetComponent<GuildSoldiersCell>();
        _cell.setData(dataList[i]);
    }


    public void onClickChange()
    {
        MainController.OpenUI("HeroPet", MainController.ContainerFrontTop, TypeSoldiers);
    }


    public override void OnDestroy()
    {
        base.OnDestroy();
        DataPort.guild.onChangedMercenary -= setData;
    }

}
