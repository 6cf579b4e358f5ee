/*
 * Holds the 2D chapter map and the camera-drag components used around it. CopySelectMapV2 fills
 * one Cell_CopyMap2D per base_copy row of the current type, shows only cells below the current
 * stage's part, hands each cell the click callback set through SetFuncCB, and places a shared
 * marker on the cell of the player's latest copy. Its effect switching works as in CopySelectMap:
 * instant for the first two calls, delayed half a second afterward. MapDragAb turns EasyTouch
 * drags into an X tilt of cameraCont between soft and hard limits, eases back inside the soft
 * limits while no touch is down, and tells taps from drags. MapDrag repeats that behaviour, and
 * MapDragY slides the camera's local Y instead. MapDragYV2 clamps a RectTransform's Y each frame
 * and moves a map by a scaled copy of it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DB;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;

public class CopySelectMapV2 : MonoBehaviour
{
    #region UI属性
    //标题UI
    [SerializeField]
    private Cell_CopyMap2D[] cellMapObjs;
    //关卡数据
    private Vo_CopySelect vo;
    //以开启的Copy
    private List<User_copy> listUserOpen;
    #endregion

    /// <summary>
    /// Set in Awake and cleared in OnDestroy; the last instance to wake holds it.
    /// </summary>
    public static CopySelectMapV2 single;

    #region 引导的提示属性

    [SerializeField]
    private GameObject tipRes;
    [SerializeField]
    private Sprite[] tipImgs;

    #endregion

    // 特效相关逻辑
    // 特效包括 背光(底光) 角色光(主画面) 云(材质替换)
    // 普通、精英、困难 三组背光
    // 背光分为按顺序从前、后开启的，和同时开启的(以 Base 区分)
    #region 特效对象

    [SerializeField]
    GameObject[] effBaseAll;
    [SerializeField]
    GameObject[] effBaseMain;
    [SerializeField]
    GameObject[] effBaseElite;
    [SerializeField]
    GameObject[] effBaseHard;

    [SerializeField]
    GameObject[] effMain;
    [SerializeField]
    GameObject[] effElite;
    [SerializeField]
    GameObject[] effHard;

    [SerializeField]
    GameObject changeEff;

    #endregion


    //引导提示管理对象
    GameObject tipImgUP;
    //播放特效的回调函数
    Action CB;
    //点击单个地图
    Action<GameObject, Base_copy> onClickMap;


    private int copyType = Base_copy.TYPE_MAIN;   //当前状态
    /// <summary>
    /// Awake and Start each call setEliteEff once, taking this from 2 to 0, so only later calls use
    /// the delayed, input-blocking path.
    /// </summary>
    private int isFrist = 2;   //是否第一次进入(0表示第一次进入，1表示附设Copy标签打开界面，2是第一次打开)
    private bool isMain = true;
    //初始化位置
    #region 函数逻辑
    void Awake()
    {
        // Dragging the scroll view is switched off while a tutorial step is running; the flag is
        // read only once, in Awake.
        GetComponent<ScrollRect>().enabled = !TeachStepManage.IsTeach();
        // The template stays hidden; the marker is an instance of it and is activated explicitly
        // in updataUI.
        tipRes.gameObject.SetActive(false);
        single = this;
        setEliteEff(Base_copy.TYPE_MAIN);
    }
    //--------播放特效------------
    private void Start()
    {
        setEliteEff(copyType);
    }
    /// <summary>
    /// A null vo falls back to the main copy type before the map is refreshed.
    /// </summary>
    public void setData(Vo_CopySelect _vo = null)
    {
        vo = _vo;
        if (vo != null)
        {
            copyType = vo.typePass;
        }
        else
        {
            copyType = Base_copy.TYPE_MAIN;
        }

        updataUI();
    }
    public void setData(int _copyType)
    {
        copyType = _copyType;
        updataUI();
    }

    //播放特效
    public void setEliteEff(int _type, Action _CB = null)
    {
        // Shared with the coroutine. A second call inside the half-second delay replaces it, so
        // the first coroutine to finish runs the latest callback and clears it.
        CB = _CB;
        if (isFrist > 0)
        {   //第一次进窗口不播没有顺序的背光
            setEffShow(_type);
            isFrist--;
            changeEff.gameObject.SetActive(false);
        }
        else
        {
            // Coroutines need an object active in the hierarchy, so the view block and the delay
            // are taken only then; otherwise the cloud effect is hidden and the method returns.
            if (gameObject && gameObject.activeSelf && gameObject.activeInHierarchy)
            {
                DataPort.tip.ViewBlock();
                //播放背光指示特效
                StartCoroutine(delayShowEff(_type));
            }
            else
            {
                delayShowEff(_type);
                changeEff.gameObject.SetActive(false);
                return;
            }

            //播放云消失动画
            changeEff.gameObject.SetActive(false);
            // Turning the cloud effect off before on makes it enabled anew even when it was
            // already active.
            changeEff.gameObject.SetActive(true);
        }
    }
    //是否播放特效
    IEnumerator delayShowEff(int _type)
    {
        //特效播放时间
        yield return new WaitForSeconds(0.5f);
        // Effects switch before the callback runs, and ViewUnblock releases the block taken in
        // setEliteEff.
        setEffShow(_type);


        if (CB != null)
        {
            CB();
            CB = null;
        }

        DataPort.tip.ViewUnblock();
    }
    //消失动画状态
    public void setYunEffVisable(bool isShow)
    {
        changeEff.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// The shared base lights are on, except the first one when the version's map activity type is
    /// cest. Each per-type group is on only for its own type, so TYPE_HARD shows effBaseHard and
    /// effHard and hides the main and elite groups.
    /// </summary>
    private void setEffShow(int _type)
    {
        // 背光
        for (int i = 0; i < effBaseAll.Length; i++)
        {
            bool isVisible = true;
            #region 隐藏第一个主线的特效
            if (i == 0)
            {
                if (VersionInit.Instance.versionVo.mapActivityOpenType == VersionEnum.MapActivityOpenType.cest)
                {
                    isVisible = false;
                }
            }
            #endregion

            effBaseAll[i].gameObject.SetActive(isVisible);
        }

        for (int i = 0; i < effBaseMain.Length; i++)
        {
            effBaseMain[i].gameObject.SetActive((_type == Base_copy.TYPE_MAIN));
        }

        for (int i = 0; i < effMain.Length; i++)
        {
            effMain[i].gameObject.SetActive((_type == Base_copy.TYPE_MAIN));
        }

        for (int i = 0; i < effBaseElite.Length; i++)
        {
            effBaseElite[i].gameObject.SetActive((_type == Base_copy.TYPE_ELITE));
        }

        for (int i = 0; i < effElite.Length; i++)
        {
            effElite[i].gameObject.SetActive((_type == Base_copy.TYPE_ELITE));
        }

        for (int i = 0; i < effBaseHard.Length; i++)
        {
            effBaseHard[i].gameObject.SetActive((_type == Base_copy.TYPE_HARD));
        }

        for (int i = 0; i < effHard.Length; i++)
        {
            effHard[i].gameObject.SetActive((_type == Base_copy.TYPE_HARD));
        }
    }

    //-------是否播放特效-------
    public void onUISetEffShow(bool _isShow)
    {
        // Cells get the same flag first; then true restores the effect state for copyType, while
        // false hides the shared base lights and the three character-light groups.
        for (int i = 0; i < cellMapObjs.Length; i++)
        {
            cellMapObjs[i].SetShowBox(_isShow);
        }
        if (_isShow)
        {
            setEffShow(copyType);
        }
        else
        {
            for (int i = 0; i < effBaseAll.Length; i++)
            {
                effBaseAll[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < effMain.Length; i++)
            {
                effMain[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < effElite.Length; i++)
            {
                effElite[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < effHard.Length; i++)
            {
                effHard[i].gameObject.SetActive(false);
            }
        }
    }

    //更新标题-转向指示也会调用此函数，拖拽滑动
    private void updataUI()
    {
        //拿到激活、通过的Copy
        List<User_copy> list = DataPort.copy.GetCopyAll();
        if (listUserOpen == null)
            listUserOpen = new List<User_copy>();
        listUserOpen.Clear();
        // Keeps records whose chapter equals the next expected number: chapters 1,1,2,4,3 keep the
        // first 1, then 2, skip 4 and keep 3.
        int index = 1;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].chapter == index)
            {
                index++;
                listUserOpen.Add(list[i]);
            }
        }

        // 2D地图上图片取代渐变
        List<Base_copy> lstBaseCopy = DBManager.I.DBH.SelectDB<Base_copy>("base_copy", "type=" + copyType + " and pass=1", string.Empty);

        // 获取阶段的关数据
        var stageCopy = DataPort.copy.ListBaseCopy.Find(d => d.nextPass == 0);

        //获取当前最后一个关
        var curLastCopy = DataPort.copy.getLastCopy(copyType, false);
        // Falls back to the query with true when the false one finds nothing; if both return null,
        // no cell matches and the marker is hidden.
        if (curLastCopy == null)
            curLastCopy = DataPort.copy.getLastCopy(copyType, true);


        int lstBaseCount = lstBaseCopy.Count;
        int curTipIndex = -1;

        for (int i = 0; i < lstBaseCount; i++)
        {
            // Rows beyond the cellMapObjs array are skipped, and cells beyond the last row keep
            // whatever state they had.
            if (i < cellMapObjs.Length)
            {
                // curTipIndex ends at the last cell whose part equals the latest copy's chapter.
                if (curLastCopy != null && lstBaseCopy[i].part == curLastCopy.chapter)
                {
                    curTipIndex = i;
                }

                // onClickMap is passed as it is at this moment, so SetFuncCB has to run before
                // setData for the cells to receive the click handler.
                cellMapObjs[i].SetData(lstBaseCopy[i], onClickMap);
                // stageCopy is the first base copy with nextPass 0, and its part sets how many
                // cells show: part 3 shows cells 0, 1 and 2. Such a record is expected to exist.
                cellMapObjs[i].gameObject.SetActive(stageCopy.part > i);
            }
        }

        //设置倒计时UI
        if (curTipIndex != -1)
        {

            // The marker is instantiated once and reused; its picture follows the role's career,
            // with career 1 taking tipImgs[0].
            if (tipImgUP == null)
            {
                tipImgUP = Instantiate(tipRes);
                tipImgUP.gameObject.SetActive(true);
                Image tipImg = tipImgUP.transform.Find("UIP").GetComponent<Image>();
                tipImg.sprite = tipImgs[(DataPort.user.Role.BasePet.career - 1)];
            }
            // Set before reparenting: SetParent with worldPositionStays false keeps the local
            // position, so the marker ends 170 units up along TipImgTransform's local Y.
            tipImgUP.transform.localPosition = new Vector3(0f, 170f, 0f);
            tipImgUP.transform.SetParent(cellMapObjs[curTipIndex].TipImgTransform, false);
            // Needed because an earlier refresh may have hidden the marker.
            tipImgUP.gameObject.SetActive(true);

        }
        else if (tipImgUP != null)
        {
            // The marker is hidden when no cell matches.
            tipImgUP.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only stores the handler; cells receive it on the next updataUI.
    /// </summary>
    internal void SetFuncCB(Action<GameObject, Base_copy> _onClickMap)
    {
        onClickMap = _onClickMap;
    }

    public void OnClickActiv()
    {
        // WeakTip is told about the CopyChapter step before the panel opens, and the flag is set
        // after it.
        WeakTip.onClickBtnNext(this.gameObject, "CopyChapter");
        MainController.OpenUI("CopyActivPanel");
        MainController.IsCopyClickAct = true;
        MasterAudio.PlaySound("Click2");
    }

    void OnDestroy()
    {
        // Releases the view block in case a delayed effect switch was still pending.
        DataPort.tip.ViewUnblock();
        StopCoroutine(delayShowEff(copyType));
        single = null;
    }
    #endregion
}

/// <summary>
/// 地图拖拽
/// </summary>
public class MapDrag : MapDragAb
{
    /// <summary>
    /// Every override in MapDrag repeats the MapDragAb body unchanged; this one starts the camera
    /// tilted to downValue around X.
    /// </summary>
    protected override void Start()
    {
        Quaternion rotatIndex = cameraCont.transform.rotation;
        rotatIndex.eulerAngles = new Vector3(downValue, 0, 0);
        cameraCont.transform.rotation = rotatIndex;
    }

    protected override void Update()
    {
        if (!isDown)
        {
            //向上区间
            if (cameraCont.transform.rotation.eulerAngles.x > 300)
            {
                if (cameraCont.transform.rotation.eulerAngles.x < downValue)
                {
                    SetRotate(dis);
                    return;
                }
            }
            //向下区间 距离
            if (cameraCont.transform.rotation.eulerAngles.x > topValue)
            {
                if (cameraCont.transform.rotation.eulerAngles.x < 100)
                {
                    SetRotate(-dis);
                }
            }
        }
    }
    public override void setFuncCB(Action<GameObject> act)
    {
        onClickBack = act;
    }
    public override void OnEnable()
    {
        HedgehogTeam.EasyTouch.EasyTouch.On_Drag
        += EasyTouch_Drag;
    }

    public override void OnDisable()
    {
        HedgehogTeam.EasyTouch.EasyTouch.On_Drag
        -= EasyTouch_Drag;
    }
    public override void OnTouch_Down()
    {
        isDown = true;
    }
    /// <summary>
    /// Same tap-or-drag split as in MapDragAb: a release after a drag is swallowed.
    /// </summary>
    public override void EasyTouch_Up(GameObject obj)
    {
        if (!isDown)
        {
            return;
        }
        isDown = false;
        //非点击
        if (!isCanClick)
        {
            isCanClick = true;
            return;
        }
        //点击
        if (onClickBack != null)
        {
            onClickBack(obj);
        }

    }
    public override void EasyTouch_Drag(HedgehogTeam.EasyTouch.Gesture gesture)
    {
        if (TeachStepManage.IsTeach())
        {
            return;
        }

        if (Math.Abs(gesture.startPosition.y - gesture.position.y) < 10)
        {
            return;
        }
        isCanClick = false;
        d_roate = -gesture.deltaPosition.y / 19;
        SetRotate(d_roate);

    }
    protected override void SetRotate(float rotate)
    {
        cameraCont.Rotate(new Vector3(rotate, 0, 0));
        //界限映射
        if (cameraCont.transform.rotation.eulerAngles.x < 0)
        {
            Quaternion rotatIndex = cameraCont.transform.rotation;
            rotatIndex.eulerAngles = new Vector3(0, 0, 0);
            cameraCont.transform.rotation = rotatIndex;
        }
        //向下区间做强制纠正  角度
        if (cameraCont.transform.rotation.eulerAngles.x < downMaxValue)
        {
            if (cameraCont.transform.rotation.eulerAngles.x > 310)
            {
                Quaternion rotatIndex = cameraCont.transform.rotation;
                rotatIndex.eulerAngles = new Vector3(downMaxValue, 0, 0);
                cameraCont.transform.rotation = rotatIndex;
                return;
            }
        }
        //向上区间做强制纠正  角度
        if (cameraCont.transform.rotation.eulerAngles.x > topMaxValue)
        {
            if (cameraCont.transform.rotation.eulerAngles.x < 100)
            {
                Quaternion rotatIndex = cameraCont.transform.rotation;
                rotatIndex.eulerAngles = new Vector3(topMaxValue, 0, 0);
                cameraCont.transform.rotation = rotatIndex;
                return;
            }
        }
    }
    protected override void OnDestroy()
    {
        onClickBack = null;
    }
}
/// <summary>
/// 地图拖拽模板
/// </summary>
public class MapDragAb : MonoBehaviour
{
    /// <summary>
    /// The transform that is tilted by MapDragAb and MapDrag, or moved along local Y by MapDragY.
    /// </summary>
    [SerializeField]
    protected Transform cameraCont;
    /// <summary>
    /// Camera local positions by chapter index, read by SetCurPosion.
    /// </summary>
    [SerializeField]
    protected Vector3[] vec_position;
    protected float d_roate;
    /// <summary>
    /// Step applied each frame while easing back: degrees in MapDragAb, local units in MapDragY.
    /// </summary>
    [SerializeField]
    protected float dis;
    /// <summary>
    /// topValue and downValue are soft limits that Update eases back to after release; topMaxValue
    /// and downMaxValue are hard limits enforced during a drag.
    /// </summary>
    [SerializeField]
    protected float topValue;
    [SerializeField]
    protected float topMaxValue;
    [SerializeField]
    protected float downValue;
    [SerializeField]
    protected float downMaxValue;
    protected bool isDown;
    protected Action<GameObject> onClickBack;
    /// <summary>
    /// Cleared by a drag and restored on the next release, so a release only counts as a click when
    /// no drag happened since the touch began.
    /// </summary>
    protected bool isCanClick = true;

    protected virtual void Start()
    {
        // Starts tilted to downValue around X, with Y and Z zeroed.
        Quaternion rotatIndex = cameraCont.transform.rotation;
        rotatIndex.eulerAngles = new Vector3(downValue, 0, 0);
        cameraCont.transform.rotation = rotatIndex;
    }

    protected virtual void Update()
    {
        // While no touch is down, the tilt eases back by dis per frame. An angle between 300 and
        // downValue rises toward downValue, and one between topValue and 100 falls toward
        // topValue; for example, with downValue 350 and dis 2, 340 becomes 342, 344 and so on
        // until it reaches 350.
        if (!isDown)
        {
            //向上区间
            if (cameraCont.transform.rotation.eulerAngles.x > 300)
            {
                if (cameraCont.transform.rotation.eulerAngles.x < downValue)
                {
                    SetRotate(dis);
                    return;
                }
            }
            //向下区间 距离
            if (cameraCont.transform.rotation.eulerAngles.x > topValue)
            {
                if (cameraCont.transform.rotation.eulerAngles.x < 100)
                {
                    SetRotate(-dis);
                }
            }
        }
    }
    public virtual void setFuncCB(Action<GameObject> act)
    {
        onClickBack = act;
    }
    public virtual void OnEnable()
    {
        // Subscribed on enable and removed on disable, so a disabled component stops receiving
        // drags.
        HedgehogTeam.EasyTouch.EasyTouch.On_Drag
        += EasyTouch_Drag;
    }

    public virtual void OnDisable()
    {
        HedgehogTeam.EasyTouch.EasyTouch.On_Drag
        -= EasyTouch_Drag;
    }
    public virtual void OnTouch_Down()
    {
        isDown = true;
    }
    public virtual void EasyTouch_Up(GameObject obj)
    {
        // A release only counts after OnTouch_Down. A release after a drag resets isCanClick and
        // is swallowed; otherwise onClickBack gets the released object.
        if (!isDown)
        {
            return;
        }
        isDown = false;
        //非点击
        if (!isCanClick)
        {
            isCanClick = true;
            return;
        }
        //点击
        if (onClickBack != null)
        {
            onClickBack(obj);
        }

    }
    public virtual void EasyTouch_Drag(HedgehogTeam.EasyTouch.Gesture gesture)
    {
        if (TeachStepManage.IsTeach())
        {
            return;
        }

        // Drags are ignored during tutorials and until the touch has moved 10 units vertically
        // from its start, so small jitter still counts as a tap.
        if (Math.Abs(gesture.startPosition.y - gesture.position.y) < 10)
        {
            return;
        }
        isCanClick = false;
        // Each 19 units of vertical delta give one degree of opposite sign: a delta of 38 tilts by
        // -2 degrees.
        d_roate = -gesture.deltaPosition.y / 19;
        SetRotate(d_roate);

    }
    /// <summary>
    /// 设置相机到绝对值的位置
    /// </summary>
    /// <param name="index"></param>
    public virtual void SetCurPosion(int index)
    {
        // Indexes past the array are ignored, leaving the camera where it is.
        if (index < vec_position.Length)
        {
            cameraCont.transform.localPosition = vec_position[index];
        }
    }
    protected virtual void SetRotate(float rotate)
    {
        // Rotate works in local space, and the result is then read back from world Euler angles,
        // which lie between 0 and 360.
        cameraCont.Rotate(new Vector3(rotate, 0, 0));
        //界限映射
        if (cameraCont.transform.rotation.eulerAngles.x < 0)
        {
            Quaternion rotatIndex = cameraCont.transform.rotation;
            rotatIndex.eulerAngles = new Vector3(0, 0, 0);
            cameraCont.transform.rotation = rotatIndex;
        }
        //向下区间做强制纠正  角度
        if (cameraCont.transform.rotation.eulerAngles.x < downMaxValue)
        {
            // An angle between 310 and downMaxValue snaps to downMaxValue, and one between
            // topMaxValue and 100 snaps to topMaxValue; for example, with topMaxValue 40, a drag
            // reaching 43 is set back to 40.
            if (cameraCont.transform.rotation.eulerAngles.x > 310)
            {
                Quaternion rotatIndex = cameraCont.transform.rotation;
                rotatIndex.eulerAngles = new Vector3(downMaxValue, 0, 0);
                cameraCont.transform.rotation = rotatIndex;
                return;
            }
        }
        //向上区间做强制纠正  角度
        if (cameraCont.transform.rotation.eulerAngles.x > topMaxValue)
        {
            if (cameraCont.transform.rotation.eulerAngles.x < 100)
            {
                Quaternion rotatIndex = cameraCont.transform.rotation;
                rotatIndex.eulerAngles = new Vector3(topMaxValue, 0, 0);
                cameraCont.transform.rotation = rotatIndex;
                return;
            }
        }
    }
    protected virtual void OnDestroy()
    {
        onClickBack = null;
    }
}

/// <summary>
/// 地图拖拽
/// </summary>
public class MapDragY : MapDragAb
{
    /// <summary>
    /// Set by each accepted drag; cleared on release when already inside the soft range, or once
    /// Update has eased back to a soft limit.
    /// </summary>
    bool IsUpdate = false;  // 是否需要自动复原
    /// <summary>
    /// Scale from touch delta to local Y: a delta of 20 moves the camera by -10 with the default
    /// 0.5.
    /// </summary>
    public float touchDis = 0.5f;
    /// <summary>
    /// Empty, so the camera keeps its scene position instead of being tilted as in MapDragAb.
    /// </summary>
    protected override void Start()
    {

    }

    protected override void Update()
    {
        // 没按下且需要自动复原
        if (!isDown && IsUpdate)
        {
            float curPosition = cameraCont.transform.localPosition.y;
            if (curPosition > topValue && curPosition <= topMaxValue)
            {
                float value = curPosition - dis;
                if (value <= topValue)
                {
                    SetPosition(topValue);
                    IsUpdate = false;
                }
                else
                {
                    SetToPosition(-dis);
                }
            }
            else if (curPosition < downValue && curPosition >= downMaxValue)
            {
                float value = curPosition + dis;
                if (value >= downValue)
                {
                    SetPosition(downValue);
                    IsUpdate = false;
                }
                else
                {
                    SetToPosition(dis);
                }
            }
        }
    }
    public override void setFuncCB(Action<GameObject> act)
    {
        onClickBack = act;
    }
    public override void OnEnable()
    {
        HedgehogTeam.EasyTouch.EasyTouch.On_Drag
        += EasyTouch_Drag;
    }

    public override void OnDisable()
    {
        HedgehogTeam.EasyTouch.EasyTouch.On_Drag
        -= EasyTouch_Drag;
    }
    public override void OnTouch_Down()
    {
        isDown = true;
    }
    public override void EasyTouch_Up(GameObject obj)
    {
        if (!isDown)
        {
            return;
        }
        // The range check runs before the click test, so easing is settled for taps and drags
        // alike.
        isDown = false;

        //自动复原
        CheckInRange();

        //非点击
        if (!isCanClick)
        {
            isCanClick = true;
            return;
        }
        //点击
        if (onClickBack != null)
        {
            onClickBack(obj);
        }
    }

    private void CheckInRange()
    {
        var curPosition = cameraCont.transform.localPosition.y;
        // Inside downValue to topValue no easing is needed; this range expects downValue not to
        // exceed topValue.
        if (curPosition <= topValue && curPosition >= downValue)
        {
            IsUpdate = false;
        }
    }

    public override void EasyTouch_Drag(HedgehogTeam.EasyTouch.Gesture gesture)
    {

        if (TeachStepManage.IsTeach())
        {
            return;
        }

        if (Math.Abs(gesture.startPosition.y - gesture.position.y) < 10)
        {
            return;
        }
        isCanClick = false;
        d_roate = -gesture.deltaPosition.y * touchDis;
        SetToPosition(d_roate);
        // Set after every accepted drag frame so Update can ease back once the touch is released.
        IsUpdate = true;
    }
    private void SetToPosition(float rotate)
    {
        float curPosition = cameraCont.transform.localPosition.y;
        curPosition += rotate;

        // Clamps to the hard limits, so a drag never leaves downMaxValue to topMaxValue; Update
        // later restores the soft range.
        if (curPosition > topMaxValue)
        {
            curPosition = topMaxValue;
        }
        else if (curPosition < downMaxValue)
        {
            curPosition = downMaxValue;
        }
        SetPosition(curPosition);
    }
    /// <summary>
    /// Y轴偏移量
    /// </summary>
    /// <param name="value"></param>
    private void SetPosition(float value)
    {
        cameraCont.transform.SetLocalPositionY(value);
    }
    protected override void OnDestroy()
    {
        onClickBack = null;
    }
}
public class MapDragYV2 : MonoBehaviour
{
    /// <summary>
    /// The dragged content whose anchored Y is clamped each frame.
    /// </summary>
    [SerializeField]
    private RectTransform drawrect;
    [SerializeField]
    private RectTransform map;
    [SerializeField]
    private int topMax = -150;
    /// <summary>
    /// With the defaults, drawrect's Y is kept between -150 and 100.
    /// </summary>
    [SerializeField]
    private int downMax = 100;
    [SerializeField]
    private float mapSpeed = 0.8f;

    void Start()
    {

    }

    void Update()
    {
        // Clamping runs in Update, so a position past a limit is pulled back on the next frame
        // rather than prevented.
        if (drawrect.anchoredPosition.y > downMax)
        {
            drawrect.anchoredPosition = new Vector2(drawrect.anchoredPosition.x, downMax);
        }
        else if (drawrect.anchoredPosition.y < topMax)
        {
            drawrect.anchoredPosition = new Vector2(drawrect.anchoredPosition.x, topMax);
        }
        // The map follows at mapSpeed times the content's Y: with the default 0.8, a content Y of
        // 100 puts the map at 80, so the map moves slower than the content.
        map.anchoredPosition = new Vector2(map.anchoredPosition.x, drawrect.anchoredPosition.y * mapSpeed);
    }
}
