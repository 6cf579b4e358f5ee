/*
 * Handles the back action for the whole UI through a single instance. Update turns Escape into
 * OnClickBack when no SDK is active, and OnClickBack passes the key to the newest visible view,
 * toggles the fight pause, or shows an exit prompt. Views are recorded in the static listView,
 * newest last, through AddViewHistory and RemoveViewHistory. The list outlives any instance and is
 * emptied by OnDestroy and ClearData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MainTopBtn : MonoBehaviour {
    public static string CAN_TEACH = "TeachCanvas";

    /// <summary>
    ///     静态变量 在不销毁场景 软件关闭才销毁 称为持久
    ///     对象名
    /// </summary>
    private static MainTopBtn _instance;
    /// <summary>
    ///     公开的访问属性（只读） _instance 是外界不可见的， 但是外界可以通过这个属性来访问到带有这个脚本的对象
    /// </summary>
    public static MainTopBtn instanceCreator
    {
        // Creates an object named KeyDownManage carrying this component when none exists, while
        // instance may return null.
        get
        {
            if (_instance == null) {
                _instance = new GameObject("KeyDownManage").AddComponent<MainTopBtn>();
            }

            return _instance;
        }
    }

    public static MainTopBtn instance
    {
        get
        {
            return _instance;
        }
    }


    public static List<TopVO> listView = new List<TopVO>();

    private static Action cvc;

    public bool isOpen = true;

    /// <summary>
    ///  唤醒时执行
    /// </summary>
    private void Awake()
    {
        // Only the first instance registers itself, and later ones never replace it.
        if (_instance == null) {
            _instance = this;
        }
    }




    /// <summary>
    /// Names are stored without "(Clone)" so a spawned copy matches its prefab name. A name already
    /// present is moved to the end instead of being added twice; for example, [A, B, C] plus A
    /// becomes [B, C, A].
    /// </summary>
    public void AddViewHistory(string _viewname, GameObject _obj)
    {
        if (_viewname.Contains("(Clone)")) {
            _viewname = _viewname.Replace("(Clone)", string.Empty);
        }
        

        if (listView.Count != 0) {
            for (int i = 0; i < listView.Count; i++) {
                if (listView[i].viewName.Equals(_viewname)) {
                    TopVO topVO = listView[i];
                    listView.RemoveAt(i);
                    listView.Add(topVO);
                    return;
                }
            }
            TopVO lastTopVO = listView[listView.Count - 1];
            if (lastTopVO.viewName.Equals(_viewname)) {
                return;
            }
        }
        listView.Add(new TopVO(_viewname, _obj));
    }

    /// <summary>
    /// Removes only the first entry with that name, after the same "(Clone)" stripping.
    /// </summary>
    public void RemoveViewHistory(string _viewname)
    {
        if (_viewname.Contains("(Clone)")) {
            _viewname = _viewname.Replace("(Clone)", string.Empty);
        }
        
        if (listView.Count != 0) {
            for (int i = 0; i < listView.Count; i++) {
                if (listView[i].viewName.Equals(_viewname)) {
                    listView.RemoveAt(i);
                    return;
                }
            }
        }
    }

    public void OnClickBack()
    {
        // The key passed to views defaults to Escape. With base settings loaded, a mainTopBtn of 0
        // turns back handling off, and a "back" key code other than -1 replaces the default.
        int keyValue = (int)KeyCode.Escape;
        if (DataPort.BaseInit != null) {
            if (DataPort.BaseInit.mainTopBtn == 0) {
                return;
            } else {
                int KeyId = DataPort.BaseInit.GetKeyCode("back");
                if (KeyId != -1) {
                    keyValue = KeyId;
                }
            }
        }

        // A lost connection goes to the exit prompt ahead of the busy, block and loader checks.
        if (!Server.SocketServer.connected) {
            OpenDiaglog();
            return;
        }


        // The press is ignored while a request is running, a blocking tip is up or a loader is
        // showing.
        if (Server.API.MsgTimer.GetInstance() != null) {
            // 正在进行通信
            if (Server.API.MsgTimer.GetInstance().isRun) {
                return;
            }
        }


        if (Tip_Block.instance != null) {
            return;
        }

        if (LoaderController.instance != null) {
            return;
        }


        bool isTeach = false;
        if (TeachStepManage.IsTeach()) {
            isTeach = true;
        }

        FightEntrance fieEntrance = null;
        if (Camera.main != null) {
            fieEntrance = Camera.main.GetComponent<FightEntrance>();
        }
        // In a fight outside the tutorial, an open view takes the key first; if none does, the key
        // toggles between pause and continue.
        if (fieEntrance != null && !isTeach) {
            if (!OnClickBackAfter(keyValue)) {
                if (!FightPause.isPause) {
                    fieEntrance.OnClickPause();
                } else {
                    fieEntrance.OnClickContinue();
                }
            }
            return;
        }

        // During the tutorial, back offers the exit prompt instead of closing views.
        if (isTeach) {
            OpenDiaglog();
            return;
        }
        if (!OnClickBackAfter(keyValue)) {
            OpenDiaglog();
        }

    }
    
    private void OpenDiaglog()
    {
        // Package 1 means the SDK is active and its own exit dialog is used. Otherwise a game
        // dialog is built whose confirm button quits the application.
        int package = currentPackage();
        switch (package)
        {
            case 0:
                TipDialogVo tipDialogVo = new TipDialogVo();
            tipDialogVo.content = LanguageCoverData.GetCover(153, null, '#');
            tipDialogVo.enterBtnName = LanguageCoverData.GetCover(94, null, '#');
            tipDialogVo.cancelBtnName = LanguageCoverData.GetCover(95, null, '#');
            tipDialogVo.isClickBackClose = true;
            tipDialogVo.isAnswer = true;
            tipDialogVo.onEnter = () =>
            {
                  Application.Quit();
            };
            DataPort.tip.ViewExitGame(tipDialogVo);
            break;
            case 1:
                VelvaRaSDK.SDKConnect.StarSDKShowExitDialog();
                break;
        }
    }

    private void Update(){
        if (Input.GetKeyDown(KeyCode.Escape) && currentPackage()==0)
		{
            OnClickBack();
        }
    }

    private int currentPackage(){
        int package = 0;
        if(VelvaRaSDK.SDKConnect.IsSDK){
            return 1;
        }
        return package;
    }

   

    /// <summary>
    /// Walks from the newest entry and hands the key to the first view that exists, is active in
    /// the hierarchy and has a UIView or else a MainKeyDown. Inactive or destroyed entries are
    /// skipped but stay in the list. Returns false when no view took the key.
    /// </summary>
    private bool OnClickBackAfter(int keycode=-1)
    {
        if (listView.Count == 0)
        {
            return false;
        }
        for (int i = listView.Count - 1; i >= 0; i--)
        {
            if (listView.Count == 0)
            {
                return false;
            }
            
            TopVO topVO = listView[i];
            if(topVO.view != null && topVO.view.activeSelf && topVO.view.activeInHierarchy){
                UIView uiComp = topVO.view.GetComponent<UIView>();
                if (uiComp != null) {
                    uiComp.keyDownCheck(keycode);
                    return true;
                }        
                
                MainKeyDown mainKeyComp = topVO.view.GetComponent<MainKeyDown>();
                if (mainKeyComp) {
                    mainKeyComp.keyDownCheck(keycode);
                    return true;
                }
            }
        }

        return false;
    }


    public bool IsHasData()
    {
        if (listView.Count == 0) {
            return true;
        }
        return false;
    }


    /// <summary>
    /// 当脚本被销毁时调用一次
    /// </summary>
    private void OnDestroy()
    {
        // listView is static, so it is emptied here to keep stale views out of the next instance.
        listView.Clear();
        _instance = null;
    }


    public void ClearData()
    {
        isOpen = true;
        listView.Clear();
    }


    public void Open()
    {
        isOpen = true;
    }

    public void Close()
    {
        isOpen = false;
    }
}
