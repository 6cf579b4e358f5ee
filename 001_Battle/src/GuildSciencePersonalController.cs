/*
 * Drives the scrolling list of personal-science rows and sends upgrade requests. The list is built
 * in two steps. BaseInitData makes one level-0 entry per base science row, then SetUserData
 * overwrites the entries the player has levels for, matched by sort, so it must run second. Each
 * cell receives its entry and the upgrade callback. A confirmed upgrade goes to the server, and on
 * reply the controller plays a sound and effect, fires onUpgradeData, and rebuilds and reloads the
 * list.
 */
using System;
using System.Collections.Generic;
using M;
using UnityEngine;
using LitJson;

public class GuildSciencePersonalController : DataListController<GuildSciencePersonalCellVo>
{
    [SerializeField] private GameObject[] preEffSkill;
    public Action onUpgradeData;
    [SerializeField] private AudioClip[] audioClips;

    protected override void Awake()
    {
        SetTableView();
        // The version setting picks the cell load mode: by_career uses LOAD_DIFFERENT, and every
        // other type, including old, ends at LOAD_DEFAULT.
        GetInstanceObj = (i =>{
            switch (VersionInit.Instance.versionVo.sciencePersonType)
            {
                case VersionEnum.SciencePersonType.old:
                    
                    break;
                case VersionEnum.SciencePersonType.by_career:
                    return DataListLoadMode.LOAD_DIFFERENT;
            }
            return DataListLoadMode.LOAD_DEFAULT;
        });
    }

    private void Start()
    {
        BaseInitData();
        SetUserData();
        ReloadToTop();
    }

    private void Update()
    {
    }

    protected override void OnBeforeShow()
    {
        base.OnBeforeShow();
    }

    protected override void OnAfterShow()
    {
        base.OnAfterShow();
    }

    public void BaseInitData()
    {
        if (dataList == null)
        {
            dataList = new List<GuildSciencePersonalCellVo>();
        }

        dataList.Clear();
        for (int i = 0; i < DataPort.sciencePerson.BaseSciencePerson.Count; i++)
        {
            var data = DataPort.sciencePerson.BaseSciencePerson[i];
            GuildSciencePersonalCellVo vo = new GuildSciencePersonalCellVo();
            vo.sort = data.sort;
            vo.career = data.career;
            vo.type = data.type;
            vo.lv = 0; 
            dataList.Add(vo);
        }
    }
    
    private void SetUserData()
    {
        List<User_sciencePersonData> ugspdAll = DataPort.sciencePerson.UserSciencePerson.ListUserPerson;
        if (ugspdAll != null)
        {
            for (int i = 0; i < ugspdAll.Count; i++)
            {
                var ugspd = ugspdAll[i];
                if (ugspd != null)
                {
                    var vo = dataList.Find(d => d.sort == ugspd.BaseData.sort);
                    vo.sort = ugspd.BaseData.sort;
                    vo.lv = ugspd.lv;
                    vo.career = ugspd.BaseData.career;
                    vo.type = ugspd.BaseData.type;
                }
            }
        }
    }

    protected override void OnNewCell(RectTransform cell, int i)
    {
        base.OnNewCell(cell, i);
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        base.OnUpdateCell(cell, i);
        GuildSciencePersonalBaseCell cscs = cell.GetComponent<GuildSciencePersonalBaseCell>();
        cscs.Data = dataList[i];
        // The callback is set only when the cell has none, so a handler already on the cell is
        // kept.
        if (cscs.OnClickBtnAct == null)
        {
            cscs.OnClickBtnAct = OnClickBtnContribute;
        }
    }

    private void OnClickBtnContribute(int sid,Vector3 v)
    {
        Vector3 v3 = new Vector3();
        v3.x = v.x;
        v3.y = v.y;
        v3.z = v.z;
        var obj = new JsonData();
        // The server gets the science sort as "index". The list changes only in the reply handler,
        // so nothing is refreshed locally until a reply arrives.
        obj["index"] = sid;
        SocketController.api("Guild.updatePlv", obj, delegate(JsonData p)
            {
                M.BaseINetSingleton<M.Common.SoundManager>.I.PlayKeySound2D(audioClips[0]);
                var EffCoin = ObjectPoolManager.Spawn(preEffSkill[0]);
                Transform coinTrans = EffCoin.transform;
                coinTrans.parent = transform;
                coinTrans.position = v3;
                // The effect is spawned from the pool at the clicked icon's position, parented
                // under the list, and given ObjectDestroyInPool with a delayTime of 3.
                EffCoin.AddComponent<ObjectDestroyInPool>().delayTime = 3;
                onUpgradeData?.Invoke();
                // Base entries are rebuilt before the user levels are applied, so each entry shows
                // the level after the upgrade.
                BaseInitData();
                SetUserData();
                Reload();
            });
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        onUpgradeData = null;
        if (dataList != null)
            dataList.Clear();
    }
}
