/*
 * Runs a role selection screen around one HeroModel whose content is reloaded for the selected
 * slot. Awake hides the selection effect and the effect templates and turns off input on the
 * canvas. Start loads the slot-0 role. CameraAnimEnd plays its intro, turns input on and attaches
 * the slot's effect. OnClickChangeRole jumps straight to a slot index, reloading model, voice and
 * effect. Choosing uses the same throttle and ten-second retry window as ChooseRoleController, and
 * the reply plays Win and loads the battle scene.
 */
using M.Common;
using DB;
using UnityEngine;
using System.Collections;
using LitJson;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UnityEngine.EventSystems;
using DarkTonic.MasterAudio;
using Object = UnityEngine.Object;

public class ChooseRoleControllerV2 : MonoBehaviour {

    /// <summary>
    /// One model reused for every slot; loadRole replaces its content.
    /// </summary>
    [SerializeField]
    private HeroModel models;

    [SerializeField]
    private CanvasGroup canvasGroupAll;

    [SerializeField]
    private GameObject[] selectObj;

    [SerializeField]
    private GameObject effSelect;

    [SerializeField]
    private Button startGame;

    /// <summary>
    /// Per-slot effect templates, kept inactive; AddEff clones the one for currentPosition.
    /// </summary>
    [SerializeField]
    private GameObject[] effWinRes;

    private Base_pet bPet;

    private bool _isEnteringGame = false;

    [SerializeField]
    private AudioClip chooseVoice;

    private bool entering = false;

    private PlaySoundResult completeSound;
    private bool soundPlay;

    bool isChoose = false;

    DeviceInfo dif;

    /// <summary>
    /// Clone made by the last AddEff; it is destroyed before the next is made, so at most one
    /// exists.
    /// </summary>
    private GameObject currSelectEff;

    private void Awake()
    {
        effSelect.gameObject.SetActive(false);
        // Canvas input stays off until CameraAnimEnd sets blocksRaycasts back to true.
        canvasGroupAll.blocksRaycasts = false;

        for (int i = 0; i < effWinRes.Length; i++)
        {
            effWinRes[i].gameObject.SetActive(false);
        }
    }

    void Start () {
        DataPort.num2str.Reset();

        SoundManager.I.PlayKeyList("PlaylistController", chooseVoice, null);
        UpdateUI();
    }

    /// <summary>
    /// Looks up the role for currentPosition and reloads the model, using _1 as the suffix for
    /// zh_CN and _3 otherwise. The load callback is reassigned on each call, so the latest one
    /// applies.
    /// </summary>
    public void loadRole()
    {
        bPet = DBManager.I.DBH.GetBaseData<Base_pet>(BaseIDSet.MAIN_ROLE[currentPosition]);

        models.onLoadModelComplete = (d) =>
        {
            d.Play("Idle2", false);
            d.person.SetBodyDressUI();
        };

        var temp = "_3";
        switch (VersionInit.Instance.versionVo.languageType)
        {
            case VersionEnum.LanguageType.zh_CN:
                temp = "_1";
                break;
            default:
                break;
        }

        models.UpdateUI(bPet.urlSwf + temp, true, bPet.id.ToString());
    }

    /// <summary>
    /// Until this runs, blocksRaycasts is false and the canvas's buttons get no clicks.
    /// </summary>
    public void CameraAnimEnd()
    {
        PlayRoleSound();
        models.Play("Win2", false);
        canvasGroupAll.blocksRaycasts = true;

        AddEff();
    }

    /// <summary>
    /// Marks only the selected slot's object active and reloads the model for it.
    /// </summary>
    void UpdateUI()
    {
        for (int i = 0; i < selectObj.Length; i++)
        {
            selectObj[i].gameObject.SetActive(currentPosition == i);
        }
        loadRole();
    }
    void PlayRoleSound()
    {
        StopAllRoleSounds();
        switch (currentPosition)
        {
            case 0:
                MasterAudio.PlaySound("剑士选人");
                break;
            case 2:
                MasterAudio.PlaySound("弓箭手选人");
                break;
            case 1:
                MasterAudio.PlaySound("法师选人");
                break;
            default:
                break;
        }
    }

    void StopAllRoleSounds()
    {
        MasterAudio.StopAllOfSound("剑士选人");
        MasterAudio.StopAllOfSound("弓箭手选人");
        MasterAudio.StopAllOfSound("法师选人");
    }

    /// <summary>
    /// Checks in order: the one-unit server-time throttle, then entering, then a single pending
    /// request.
    /// </summary>
    public void OnClickBtnChoose()
    {
        if (Singleton.Instance.curServerTime - currTime < 1)
        {
            return;
        }

        currTime = Singleton.Instance.curServerTime;

        if (entering) return;

        if (!isChoose)
        {
            isChoose = true;
        }
        else
        {
            return;
        }

        SendToServer();
        StartCoroutine(WaitForServer());
    }

    IEnumerator WaitForServer()
    {
        yield return new WaitForSeconds(10f);
        isChoose = false;
    }

    /// <summary>
    /// 向服务器发送
    /// </summary>
    void SendToServer()
    {

        DeviceInfo info = DeviceInfo.deviceInfo;
        JsonData data = new JsonData();
        data["deviceid"] = info.deviceid;
        data["SystemHardward"] = info.SystemHardward;
        data["SystemSoftware"] = info.SystemSoftware;
        data["resolution"] = info.resolution;
        data["network"] = info.network;
        data["TelcomOper"] = info.TelcomOper;

        data["name"] = Number2String.CAREER_NAME[currentPosition];
        data["clientVersion"] = GameStartConfig.Instance.GameVersion;

        data["roleId"] = BaseIDSet.MAIN_ROLE[currentPosition];

        // On reply the role's "<id>win" sound plays, entering locks the screen, and the battle
        // scene loads when the current state is Win at completion.
        SocketController.api("Main.test", data, (j) =>
        {
            VelvaRaSDK.Instance.submitLogin(StarExtendDataInfo.Type_CreateRole, string.Empty);
            StopAllRoleSounds();

            string str = bPet.id + "win";

            MasterAudio.PlaySound(str);
            soundPlay = true;
            entering = true;
            models.Play("Win", (o, a) =>
            {
                if (a.GetCurrentAnimatorStateInfo(0).IsName("Win"))
                {
                    o.AnimationComplete = null;
                    _isEnteringGame = true;
                    GameVO.status = GameVO.GameStatus.InGame;
                    GameInfo.LoadBattleScene(DataPort.copy.GetSection(1011), 0);

                }
            });
            DataPort.user.CreateTextUID();
        }, true);

    }

    int currentPosition = 0;
    int currTime = 0;


    /// <summary>
    /// value is an absolute slot index here, and reselecting the current slot does nothing.
    /// </summary>
    public void OnClickChangeRole(int value)
    {

        if (entering) return;
        if (isChoose) return;

        if (currentPosition == value) return;

        currentPosition = value;
        UpdateUI();
        PlayRoleSound();
        models.Play("Win2", true);
        MasterAudio.PlaySound("TopFigureShow");
        AddEff();
    }

    /// <summary>
    /// Deactivating then reactivating effSelect re-runs its enable handlers. The new clone is
    /// activated because the templates were switched off in Awake, and it is parented to the model
    /// keeping its local transform.
    /// </summary>
    void AddEff()
    {
        effSelect.gameObject.SetActive(false);
        effSelect.gameObject.SetActive(true);

        if (currSelectEff != null)
        {
            Destroy(currSelectEff.gameObject);

        }
        currSelectEff = Instantiate(effWinRes[currentPosition]);
        currSelectEff.gameObject.SetActive(true);
        currSelectEff.transform.SetParent(models.transform, false);

    }

}
