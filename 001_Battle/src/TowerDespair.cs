/*
 * Controls the tower overview, linking chapter list, stage list and info panel through two events.
 * Chapter selection goes through eventClickLayer to passView.setData, and stage clicks go through
 * eventClickPass to infoView.setData. On entry it requests the guild mercenary list, then restores
 * the last stage from the player's despairid, or the latest stage when that id is 0. It then
 * starts the chapter view.
 */
using System;
using DarkTonic.MasterAudio;
using LitJson;
using M.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TowerDespair : MonoBehaviour
{
    [SerializeField] private TowerD.TowerD_LayerView layerView;
    [SerializeField] private TowerD.TowerD_PassView passView;
    [SerializeField] private TowerD.TowerD_InfoView infoView;
    [SerializeField] private AudioClip bgm;
    /// <summary>
    /// Raised by TowerD_LayerView; subscribed to onClickLayer in Awake.
    /// </summary>
    public Action<TowerD.TowerD_LayerVO> eventClickLayer;
    /// <summary>
    /// Raised by stage cells; TowerD_PassView and onClickPass both listen.
    /// </summary>
    public Action<TowerD.TowerD_PassVO> eventClickPass;
    TowerD.TowerD_PassVO currVo;
    /// <summary>
    /// Stage id saved from the player data when entering; 0 means none.
    /// </summary>
    int initCID;
    private User_copyactivity_despair lastUser;
    public static TowerDespair instance;
    void Awake()
    {
        instance = this;
        eventClickPass += onClickPass;
        eventClickLayer += onClickLayer;
    }
    void Start()
    {
        MasterAudio.StopAllPlaylists();
        SoundManager.I.PlayKeyList("PlaylistController", bgm);
    }

    public void BeforEnter()
    {
        initCID = DataPort.user.data.despairid;
        toAPI();
    }
    void toAPI()
    {
        JsonData js = new JsonData();
        // The chapter view is built only in the reply callback, after the mercenary list has been
        // requested.
        SocketController.api("GuildMercenary.getMercList", js, cb);
    }

    private void cb(JsonData p)
    {
        if (initCID == 0)
        {
            lastUser = DataPort.towerDespair.getLastCopy();
        }
        else
        {
            lastUser = DataPort.towerDespair.GetCopyByID(initCID);
        }
        layerView.initData(lastUser);
    }

    void Update()
    {

    }

    public void initInfo(TowerD.TowerD_PassVO obj)
    {
        currVo = obj;
        infoView.setData(obj);
    }

    /// <summary>
    /// Redraws the info panel for the current stage, for example after the formation screen closes.
    /// </summary>
    public void refreshInfo()
    {
        if (currVo != null)
        {
            infoView.setData(currVo);
        }
    }
    void onClickLayer(TowerD.TowerD_LayerVO obj)
    {
        passView.setData(obj, lastUser);
        // Clearing lastUser means only the first chapter load restores the previous stage; later
        // chapter clicks select the first stage.
        lastUser = null;
    }
    void onClickPass(TowerD.TowerD_PassVO obj)
    {
        initInfo(obj);
    }

    public void onClickHelp()
    {
        DataPort.tip.ViewExplain(20);
    }
    public void onClickClose()
    {
        if (Copy.single)
        {
            Copy.single.setShowActiv(true);
        }

        MainController.CloseUI("TowerDespair");

    }

    private void OnDestroy()
    {
        // Only eventClickPass is cleared here, so TowerD_PassView's later unsubscribe finds an
        // empty event.
        eventClickPass = null;
        instance = null;
        if (MainController.instance)
        {
            MainController.instance.setAudio();
        }

    }
}
