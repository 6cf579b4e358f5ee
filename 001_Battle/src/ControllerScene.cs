/*
 * Starts a scene on load: it stores the scene type, maps it to ControllerMap.curSence and roomId,
 * and leaves the walk room. It then either moves the user to the scene's town on the server or
 * sets LocalRoleCreater.npcCopy directly. setShowHideScene shows or hides the scene together with
 * fog and role movement, and OnDestroy leaves the walk room with a flag chosen by the scene name.
 */
using DORVILIO.Walk;
using DORVILIO.Walk.Net;
using M.Common;
using LitJson;
using System;
using UnityEngine;


/// <summary>
/// 主控制器
/// </summary>
public class ControllerScene : MonoBehaviour
{
    /// <summary>
    /// 单例
    /// </summary>
    public static ControllerScene instance = null;
    /// <summary>
    /// 当前房间的场景id 也就是当前是哪个场景 除客户端切换场景外不能修改这个值
    /// </summary>
    public static int roomId;
    /// <summary>
    /// 当前场景类型
    /// </summary>
    public static string curSceneType = "scene_1";

    public string curScene;
    public Camera camera;
    public AudioClip audioClip;

    void Awake()
    {
        instance = this;

        //设置当前的场景
        curSceneType = curScene;
        // Has to follow the assignment above, because changeCurSence reads curSceneType.
        changeCurSence();

        string[] data = curSceneType.ToArray('_', true, true);
        WalkServerAPI.LeaveRoom(true);
        // For "gulftreasure" there is no second piece, so the else branch runs; for "scene_2" the
        // piece "2" is compared with the user's town. npcCopy is the town followed by "00", so
        // town 3 gives "300". When a move is requested, it is set only in the server reply.
        if(data.Length > 1 && DataPort.user.data.town != int.Parse(data[1]))
        {
            var json = new JsonData();
            json["town"] = data[1];
            SocketController.api("Main.GotoTown", json, (jd) => {
                LocalRoleCreater.npcCopy = DataPort.user.data.town + "00";
            });
        }
        else
        {
            LocalRoleCreater.npcCopy = DataPort.user.data.town + "00";
        }
    }

    public void setShowHideScene(bool _isShow, bool _isSetRolePos = false)
    {
        if (DataPort.option.isFog)
        {
            RenderSettings.fog = _isShow;
        }
        gameObject.SetActive(_isShow);
        if (!_isShow && _isSetRolePos)
        {
            LocalRoleCreater.singleton.isInitRoleCopyPos = _isShow;
            LocalRoleCreater.singleton.setRolePos();
        }
        // Hiding always stops the local role, even when the position is not reset.
        if (!_isShow)
        {
            LocalRoleCreater.singleton.SetStopMove();
        }
    }

    void OnDestroy()
    {
        instance = null;
        if(!curScene.Equals("gulftreasure"))
        {
            WalkServerAPI.LeaveRoom(true);
        }   
        else
        {
            WalkServerAPI.LeaveRoom(false);
        }
    }

    public void PlaySceneSound()
    {
        SoundManager.I.PlayKeyList("PlaylistController", audioClip);
    }

    //根据当前的scene name设置 当前的场景ID
    private void changeCurSence()
    {
        // Unknown names change neither value, so roomId keeps the previous scene's value;
        // "gulftreasure" sets roomId to 101 and leaves curSence unchanged.
        switch (curSceneType)
        {
            case "scene_1":
                ControllerMap.curSence = 1;
                roomId = 1;
                break;
            case "scene_2":
                ControllerMap.curSence = 2;
                roomId = 2;
                break;
            case "scene_3":
                ControllerMap.curSence = 3;
                roomId = 3;
                break;
            case "gulftreasure":
                roomId = 101;
                break;
            default:
                break;
        }
    }



}
