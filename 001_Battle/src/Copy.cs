/*
 * Drives the copy selection screen. It builds a 3D chapter map once, reacts to map clicks and tab
 * buttons, and sends each incoming Vo_CopySelect request to the chapter list, the ready-fight
 * panel or an activity view. The static single field exposes the live screen, and tab changes also
 * set CopySelectMapV2.single's effect for the chosen copy type. closeSceneBG hides the background
 * scene while the screen is open, and OnClickClose and OnDestroy restore it. onCloseOther shuts
 * open sub-panels through their own static singletons when the tab changes or the screen closes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using DarkTonic.MasterAudio;

public class Copy : UIViewController<object> {
	
	public static Copy single;
	
	[SerializeField] Transform mapCont;
	[SerializeField] GameObject mapRes;
	
    [SerializeField] Panel_CopyList copyList;
    [SerializeField] GameObject containerPanel;
    [SerializeField] GameObject containerPanel2;
    //UI
    [SerializeField] GameObject barBG;
	[SerializeField] BtnManager btnManage;

    [SerializeField] AudioClip bgm;
    [SerializeField] GameObject containerList;
    /// <summary>
    /// ContainerList is the parent that UpdateUI gives to Panel_ReadyFight.
    /// </summary>
    public GameObject ContainerList {
        get {
            return containerList;
        }
    }

    public GameObject ContainerPanel {
        get {
            return containerPanel;
        }
    }

    public GameObject ContainerPanel2 {
        get {
            return containerPanel2;
        }
    }

    CopySelectMapV2 map3D;
    protected override void Awake()
    {
        WeakTip.onClickBtnNext(gameObject, "CopyOpen");
        // Playlists are stopped on creation, and the screen's own bgm starts only in OnAfterShow.
        DarkTonic.MasterAudio.MasterAudio.StopAllPlaylists();
        single = this;
        base.Awake();
    }

    private void Start()
	{
        // With no request data the screen opens on the normal tab with the main-copy map effect.
        if (data == null) {
            btnManage.selectIndex(0);
            if (CopySelectMapV2.single) {
                CopySelectMapV2.single.setEliteEff(Base_copy.TYPE_MAIN);
            }
        }
        // newMap returns early once the map exists, so the map is built only once for each screen.
        newMap();
		MainBarShowHide.SetStatus ("CopySelect", true);
    }

    protected override void OnAfterShow()
    {
        // The weak tip step advances only when UIViewPipeline.Get returns null for CopySelect.
        object currUI = UIViewPipeline.Get("CopySelect", false);
        if (currUI == null) {
            WeakTip.NextStep("copyChapter", false);
        }
        DarkTonic.MasterAudio.MasterAudio.StopAllPlaylists();
        M.BaseINetSingleton<M.Common.SoundManager>.I.PlayKeyList("PlaylistController", bgm, null, null, true, true);
		DataPort.tip.ViewUnblock ();
    }

    protected override void OnBeforeHide()
    {
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        Teach.StepNext(2);
        // Requests are not acted on while the tutorial is at or before ID_Fight2. The normal tab
        // is shown instead.
        if (data == null || DataPort.user.data.teachID <= TeachStepManage.ID_Fight2)
        {
            btnManage.selectIndex(0);
            if (CopySelectMapV2.single)
            {
                CopySelectMapV2.single.setEliteEff(Base_copy.TYPE_MAIN);
            }
        }
        else
        {
            Vo_CopySelect voData = data as Vo_CopySelect;
            // An elite request while the elite function is still locked clears the request data,
            // falls back to the normal tab and shows message 43011.
            if (voData.typePass == Base_copy.TYPE_ELITE && !OpenFunc.IsOpen(BtnFuncCellType.j精英副本))
            {
                data = null;
                btnManage.selectIndex(0);
                if (CopySelectMapV2.single)
                {
                    CopySelectMapV2.single.setEliteEff(Base_copy.TYPE_MAIN);
                }
                DataPort.tip.ViewSys(Language.Get(43011));
                return;
            }
            if (voData.orderActivVo != null)
            {
                // An activity request with an empty openViewName opens the default CopyActivPanel.
                // Otherwise the named view opens with its own data.
                if (voData.orderActivVo.openViewName.Equals(string.Empty))
                {
                    MainController.OpenUI("CopyActivPanel", null, null);
                }
                else
                {
                    MainController.OpenUI(voData.orderActivVo.openViewName, null, voData.orderActivVo.openViewData);
                }

                MainController.IsCopyClickAct = true;
                btnManage.selectIndex(0);
                if (CopySelectMapV2.single)
                {
                    CopySelectMapV2.single.setEliteEff(Base_copy.TYPE_MAIN);
                }
            }
            else
            {
                // next stays true unless the chapter check fails. A failing copy check returns
                // early instead.
                bool next = true;
                // A chapter of -1 means no chapter check. The chapter is checked with the
                // request's partType.
                if (voData.orderVo != null && voData.orderVo.id_chapter != -1)
                {
                    // 检查请求是否合乎规则
                    if (!DataPort.copy.isOpenChapterID(voData.orderVo.id_chapter, voData.orderVo.partType))
                    {
                        next = false;
                        if (voData.orderVo.partType == Base_copy.TYPE_ELITE)
                        {
                            // Elite chapters report 43012 and every other type reports 43013, the
                            // same split onClickMap uses.
                            DataPort.tip.ViewSys(Language.Get(43012));
                        }
                        else
                        {
                            DataPort.tip.ViewSys(Language.Get(43013));
                        }
                    }
                    else if (voData.orderVo.cid != 0 && !DataPort.copy.isOpenCopyID(voData.orderVo.cid))
                    {
                        // The chapter is open but the requested copy is not. The ready-fight panel
                        // opens for the last copy of that type instead, taken from getLastCopy
                        // and, when that is null, from getLastCopyB.
                        next = false;
                        User_copy lastCopy = DataPort.copy.getLastCopy(voData.orderVo.partType, false);
                        if (lastCopy == null)
                        {
                            lastCopy = DataPort.copy.getLastCopyB(voData.orderVo.partType);
                        }
                        // Only TYPE_MAIN selects tab 0. Elite, hard or any other type selects tab
                        // 1 here.
                        btnManage.selectIndex(voData.orderVo.partType == Base_copy.TYPE_MAIN ? 0 : 1);
                        if (CopySelectMapV2.single)
                        {
                            CopySelectMapV2.single.setEliteEff(voData.orderVo.partType);
                        }
                        
                        Panel_ReadyFight.showPanel(lastCopy.copyID, ContainerList);
                        return;
                    }
                }
                if (next)
                {
                    // A specific cid opens its ready-fight panel directly. Without one, the
                    // chapter list opens with the whole request as its data.
                    if (voData.orderVo != null && voData.orderVo.cid != 0)
                    {
                        btnManage.selectIndex(voData.orderVo.partType == Base_copy.TYPE_MAIN ? 0 : 1);
                        if (CopySelectMapV2.single)
                        {
                            CopySelectMapV2.single.setEliteEff(voData.orderVo.partType);
                        }
                        Panel_ReadyFight.showPanel(voData.orderVo.cid, ContainerList);
                    }
                    else
                    {
                        WeakTip.onClickBtnNext(gameObject, "CopyChapter");
                        // This branch also runs when orderVo is null, and then the normal tab is
                        // used.
                        btnManage.selectIndex(voData.orderVo == null || voData.orderVo.partType == Base_copy.TYPE_MAIN ? 0 : 1);
                        if (CopySelectMapV2.single)
                        {
                            CopySelectMapV2.single.setEliteEff(voData.orderVo == null ? Base_copy.TYPE_MAIN : voData.orderVo.partType);
                        }
                        UIViewSwitcher.SetState("Panel_CopyList", ViewState.Show, data, true, true);
                    }
                }
                else
                {
                    // The chapter was locked and its message is already shown, so only the normal
                    // tab and main effect are reset.
                    btnManage.selectIndex(0);
                    if (CopySelectMapV2.single)
                    {
                        CopySelectMapV2.single.setEliteEff(Base_copy.TYPE_MAIN);
                    }
                }
            }
        }
	}
	


	void newMap(){
		if( map3D ){			
			return;
		}
		// The background scene and notes are hidden before the map is built.
		closeSceneBG();
		
		GameObject map = Instantiate(mapRes);
		map.transform.SetParent(mapCont, false);
		map3D = map.GetComponent<CopySelectMapV2>();	
		
		// Clicks on the map come back through onClickMap, and the current request, if any,
		// preselects the map.
		map3D.SetFuncCB( onClickMap );
		map3D.setData( data == null ? null : data as Vo_CopySelect);

	}

	void onClickMap(GameObject obj, Base_copy _data)
	{
		// The clicked element's copy supplies the chapter (part) and the type. A new request for
		// that chapter is built only if the chapter is open. For example, clicking a locked elite
		// chapter shows 43012 and a locked main chapter shows 43013.
		int type = _data.type;
		int partID = _data.part;
		DarkTonic.MasterAudio.MasterAudio.PlaySound("Click2");
        WeakTip.onClickBtnNext(gameObject, "CopyChapter" + partID);

        if (DataPort.copy.isOpenChapterID(partID, type)){
            Vo_CopySelect cvo = new Vo_CopySelect(partID, type);
            WeakTip.NextStep(obj.name, false);
            UIViewSwitcher.SetState("Panel_CopyList", ViewState.Show, cvo, true, true);
		}else {
            if (type == Base_copy.TYPE_ELITE)
            {
                DataPort.tip.ViewSys(Language.Get(43012));
            }
            else
            {
                DataPort.tip.ViewSys(Language.Get(43013));
            }
		}
	}


	public void closeSceneBG(bool isShow = false ){
        // With isShow true the scene returns and the map is hidden. With false only the scene is
        // hidden and the map is untouched. Notes follow isShow even when no ControllerScene
        // exists.
        if (ControllerScene.instance) {
			ControllerScene.instance.setShowHideScene( isShow );
			
			if (map3D && isShow)
			{
                map3D.gameObject.SetActive(false);
            }
		}
        DataPort.note.View(isShow);
	}

	public void OnClickClose(){
		// The scene is restored and sub-panels are shut before the CopySelect UI itself is closed.
		closeSceneBG(true);
        onCloseOther();
        MainController.CloseUI("CopySelect", false);

       
    }

    public void OnClickNormal()
    {
        btnManage.selectIndex(0);
        if (CopySelectMapV2.single)
        {
            // The map reload is passed as a callback to the effect call. Without
            // CopySelectMapV2.single the tab still changes but the map is not reloaded.
            CopySelectMapV2.single.setEliteEff(Base_copy.TYPE_MAIN, () =>
             {
                 map3D.setData(Base_copy.TYPE_MAIN);
             });
        }
        onCloseOther();
    }

    public void OnClickElit()
    {
        btnManage.selectIndex(1);
        if (CopySelectMapV2.single)
        {
            CopySelectMapV2.single.setEliteEff(Base_copy.TYPE_ELITE, () =>
            {
                map3D.setData(Base_copy.TYPE_ELITE);
            });
        }
        onCloseOther();
    }

    public void OnClickHard()
    {
        // The hard tab uses index 2, while UpdateUI maps every non-main type to index 1.
        btnManage.selectIndex(2);
        if (CopySelectMapV2.single)
        {
            CopySelectMapV2.single.setEliteEff(Base_copy.TYPE_HARD, () =>
            {
                map3D.setData(Base_copy.TYPE_HARD);
            });
        }
        onCloseOther();
    }

    public void OnClickActiv()
    {
        // Returns while either activity panel singleton exists, which stops CopyActivPanel from
        // being opened a second time.
        if (Panel_copyActivBase.single != null || Panel_CopyActivList_boar.single != null)
        {
            return;
        }
        MainController.OpenUI("CopyActivPanel", containerPanel);
        MainController.IsCopyClickAct = true;
    }

    void onCloseOther()
    {
        // Each panel is closed only when its singleton exists and its object is active.
        if (Panel_CopyList.single && Panel_CopyList.single.gameObject.activeSelf)
        {
            Panel_CopyList.single.OnClickClose();
        }

        if (Panel_CopyActivList_boar.single && Panel_CopyActivList_boar.single.gameObject.activeSelf)
        {
            Panel_CopyActivList_boar.single.OnClickClose();
        }

        if (Panel_copyActivBase.single && Panel_copyActivBase.single.gameObject.activeSelf)
        {
            Panel_copyActivBase.single.OnClickClose();
        }

        if (Panel_CopyActivList.single && Panel_CopyActivList.single.gameObject.activeSelf)
        {
            Panel_CopyActivList.single.OnClickClose();
        }
    }
	
	public void onClickSelectMap()
    {
        MainController.OpenUI("SelectMap", null);
    }


    /// <summary>
    /// setShowActiv only toggles the map. setShow also re-shows Panel_CopyList, with 0 as data,
    /// when showing and when both the list reference and its singleton exist.
    /// </summary>
    public void setShowActiv(bool isShow)
    {
        if (map3D)
        {
            map3D.gameObject.SetActive(isShow);
        }
    }

    public void setShow( bool isShow ){
        if (map3D)
        {
            map3D.gameObject.SetActive(isShow);
        }
        if (copyList && isShow && Panel_CopyList.single) {
            UIViewSwitcher.SetState("Panel_CopyList", ViewState.Show, 0, false, false);
        }
    }

	void OnDestroy()
	{
		single = null;
		closeSceneBG(true);
        // Music is stopped and the main audio is restored unless the ready-fight panel is going
        // into a fight, in which case playback is left alone.
        if (Panel_ReadyFight.single == null || (Panel_ReadyFight.single && !Panel_ReadyFight.single.isGoFight))
        {
            DarkTonic.MasterAudio.MasterAudio.StopAllPlaylists();
            if (MainController.instance)
            {
                MainController.instance.setAudio();
            }
        }
        if (map3D != null && map3D.gameObject)
        {
            GameObject.Destroy(map3D.gameObject);
        }
        map3D = null;
	}
	
}
