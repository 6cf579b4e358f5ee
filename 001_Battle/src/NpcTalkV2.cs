/*
 * Runs the NPC dialog view, with NPC and player portraits, a speech bubble advanced line by line,
 * expression effects, and the NpcTalkEndCell panel shown when the lines run out. OnBeforeEnter
 * takes the view data from UIViewPipeline, and setData branches on its runtime type. A Base_npc
 * goes straight to the end panel. An NpcMissionVO starts onClickNextTalk, which uses currTalkCout
 * to walk the start lists, or the End lists once the mission is completed. Category 19 missions
 * insert a rename step through MissionResetName between the two. The file also holds
 * CharacterColor and RunTalkDialog, a typewriter text runner driven by a coroutine loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
using System;
using DORVILIO.Walk;
using System.Linq;

public class NpcTalkV2 : MonoBehaviour
{
    [SerializeField]
    private Image imgNpc;
    [SerializeField]
    private Image imgMe;
    [SerializeField]
    private TalkPoPoV2 talkPopo;
    [SerializeField]
    private NpcTalkEndCell talkEndCell;
    [SerializeField]
    private MissionResetName resetName;
    [SerializeField]
    private GameObject bgImg;
    [SerializeField]
    private GameObject talkObj;

    /// <summary>
    /// Expression prefabs indexed by GetExpressionObj; it reads indexes 0 to 10, so at least eleven
    /// entries are needed.
    /// </summary>
    [SerializeField]
    private GameObject[] objExpression;
    [SerializeField]
    private GameObject ObjMeExpression;
    [SerializeField]
    private GameObject ObjNpcExpression;
    NpcMissionVO Vo;
    Base_npc npcVo;
    /// <summary>
    /// Index of the next line to show in whichever talk list is active; reset by setData and after
    /// the rename step.
    /// </summary>
    int currTalkCout = 0;
    private User_pet pet;

    /// <summary>
    /// Set in OnBeforeEnter and cleared in OnDestroy; isOpenIng reads it.
    /// </summary>
    public static NpcTalkV2 instance;
    string npcName = string.Empty;
    string myName = string.Empty;
    string mypid;

    GameObject meExpression;
    GameObject npcExpression;

    void Awake()
    {
    }

    void Start()
    {
    }

    /// <summary>
    /// Maps a one-letter expression key to a prefab, e.g. "p" to index 1; any unlisted key falls
    /// back to index 0, the same prefab as "a".
    /// </summary>
    private GameObject GetExpressionObj(string _key)
    {
        GameObject obj = null;
        switch (_key)
        {
            case "a":
                obj = objExpression[0];
                break;
            case "h":
                obj = objExpression[3];
                break;
            case "j":
                obj = objExpression[4];
                break;
            case "p":
                obj = objExpression[1];
                break;
            case "b":
                obj = objExpression[2];
                break;
            case "q":
                obj = objExpression[5];
                break;
            case "l":
                obj = objExpression[6];
                break;
            case "m":
                obj = objExpression[7];
                break;
            case "u":
                obj = objExpression[8];
                break;
            case "k":
                obj = objExpression[9];
                break;
            case "g":
                obj = objExpression[10];
                break;
            default:
                obj = objExpression[0];
                break;
        }
        return obj;
    }

    
    /// <summary>
    /// Input is blocked for the entry transition and released again in OnAfterEnter.
    /// </summary>
    public void OnBeforeEnter()
    {
        instance = this;
        talkEndCell.gameObject.SetActive(false);
        LocalRoleCreater.singleton.stopUserRole();
        DataPort.tip.ViewUnblock();
        DataPort.tip.ViewBlock();
        Teach.StepNext(5);

        myName = DataPort.user.data.name;

        object _vo = UIViewPipeline.Get("NpcTalkV2", true);
        setData(_vo);
    }

    public void OnAfterEnter()
    {
        DataPort.tip.ViewUnblock();
    }
    public void OnAfterLeave()
    {
    }
    /// <summary>
    /// Uses exact type comparison, so an object whose runtime type is neither of the two exact
    /// types reaches neither branch; null leaves the view unchanged.
    /// </summary>
    public void setData(object _vo)
    {
        if (_vo == null)
        {
            return;
        }
        currTalkCout = 0;
        talkEndCell.gameObject.SetActive(false);
        talkPopo.gameObject.SetActive(true);
        if (talkPopo)
        {
            talkPopo.resetAll();
        }
        if (_vo.GetType() == typeof(NpcMissionVO))
        {
            setMissionUI(_vo as NpcMissionVO);
        }
        else if (_vo.GetType() == typeof(Base_npc))
        {
           
            setMissionUI(_vo as Base_npc);
        }
    }

    private void setMissionUI(Base_npc _vo)
    {
        if (_vo == null)
        {
            return;
        }
        npcVo = _vo;
        pet = DataPort.user.Role;

        npcName = npcVo.name;
        talkEndCell.setData(npcVo);
        talkEndCell.gameObject.SetActive(true);

        // Portrait keys are "npc" plus the nid and the player's BasePet id; the NPC side is
        // highlighted.
        setImgColor2(true, npcVo.nid, "npc" + npcVo.nid, pet.BasePet.id.ToString());
    }

    private void setMissionUI(NpcMissionVO _vo)
    {
        if (_vo == null)
        {
            return;
        }
        Vo = _vo;
        pet = DataPort.user.Role;
        setNpcName();
        onClickNextTalk();
    }

    /// <summary>
    /// Before the mission is received, or while status is 0, the start NPC's name is used; after
    /// that, the end NPC's name is used when npcEnd is non-zero.
    /// </summary>
    void setNpcName()
    {
        if (Vo == null)
        {
            return;
        }

        if (Vo.userMission.status == 0 || !Vo.userMission.isReceive)
        {
            npcName = Vo.nameNpc;
        }
        else
        {
            if (Vo.userMission.BaseMission.npcEnd != 0)
            {
                npcName = Vo.baseNpcEnd.name;
            }
            else
            {
                npcName = Vo.nameNpc;
            }
        }
    }

    /// <summary>
    /// Each click shows one line. It picks the End lists for completed missions (received, or
    /// category 19) and the start lists otherwise, then fills the bubble, portraits and expression,
    /// and advances currTalkCout. When a list runs out it shows the end panel, the rename step or
    /// the main mission.
    /// </summary>
    public void onClickNextTalk()
    {
        bool isNpc = true;
        string talk = string.Empty;
        string face = string.Empty;

        if (Vo == null || (Vo != null && Vo.userMission == null))
        {
            MainController.CloseUIToView("NpcTalkV2");
            return;
        }

        bool isEnd = false;
        if (Vo.userMission.status == 1)
        {
            if (Vo.userMission.isReceive || Vo.userMission.BaseMission.c_id == 19)
            {
                // End lines exhausted: category 19 closes the view and goes to the main mission,
                // and any other category shows the end panel in claim form.
                if (currTalkCout >= Vo.ListTalkDictEnd.Count)
                {
                    if (Vo.userMission.BaseMission.c_id == 19)
                    {
                        if (!talkPopo.isCandNext())
                        {
                            return;
                        }
                        MainController.CloseUI("NpcTalkV2", false);
                        Teach.StepNext(-1);
                        Teach.StepNext(0);

                        MissionListController.ToMainMission(null);
                    }
                    else
                    {
                        talkPopo.gameObject.SetActive(false);
                        talkEndCell.setData(Vo);
                        talkEndCell.gameObject.SetActive(true);
                        setImgColor(true);
                        Teach.ShowHideFinger(true);
                    }
                    
                    return;
                }
                // Each entry is a dictionary keyed by speaker, where key true means the NPC
                // speaks; the face lists are indexed in parallel.
                isNpc = Vo.ListTalkDictEnd[currTalkCout].ContainsKey(true);
                talk = Vo.ListTalkDictEnd[currTalkCout][isNpc];
                face = Vo.ListFaceDictEnd[currTalkCout][isNpc];
                isEnd = true;
            }
        }
        if (!isEnd)
        {
            // For category 19, reaching exactly the end of the start lines opens the rename panel
            // and hides the dialog; missionResetNameComp then sets status 1 and restarts at 0, so
            // the End lines play.
            if(currTalkCout == Vo.ListTalkDict.Count && Vo.userMission.BaseMission.c_id == 19)
            {
                if (resetName)
                {
                    resetName.Show(resetNameComp);
                }
                setBGActiv(false);
                return;
            }
            if (currTalkCout >= Vo.ListTalkDict.Count )
            {
                if (!talkPopo.isCandNext())
                {
                    return;
                }
                talkPopo.gameObject.SetActive(false);
                talkEndCell.setData(Vo);
                talkEndCell.gameObject.SetActive(true);
                Teach.ShowHideFinger(true);
                return;
            }
            isNpc = Vo.ListTalkDict[currTalkCout].ContainsKey(true);
            talk = Vo.ListTalkDict[currTalkCout][isNpc];
            face = Vo.ListFaceDict[currTalkCout][isNpc];
        }

        Teach.ShowHideFinger(false);
        // While the bubble reports it cannot advance, the click is ignored and currTalkCout does
        // not move.
        if (!talkPopo.isCandNext())
        {
            return;
        }

        talkPopo.OnClickNext();

        setNpcName();
        // The player pid and name lists share the same index as the talk list in use.
        mypid = isEnd ? Vo.ListPidMyEnd[currTalkCout].ToString() : Vo.ListPidMy[currTalkCout].ToString();
        string name = string.Empty;
        if (isNpc)
        {
            name = npcName;
        }
        else
        {
            name = isEnd ? Vo.ListNameMyEnd[currTalkCout] : Vo.ListNameMy[currTalkCout];
        }
        talkPopo.addOneData(!isNpc, name, talk);
        
        setImgColor(isNpc, face);
        SetExpression(isNpc, isEnd);
        // Incremented last so SetExpression above still reads the current line's index.
        currTalkCout++;
    }

    private void ClearExpression()
    {
        if (meExpression != null)
        {
            Destroy(meExpression.gameObject);
        }
        if (npcExpression != null)
        {
            Destroy(npcExpression.gameObject);
        }
        
    }

    /// <summary>
    /// Removes the previous expressions and, when the current line has a non-empty key for the
    /// speaker, spawns one: under the NPC anchor turned 180 degrees on Y, or under the player
    /// anchor at 0.
    /// </summary>
    private void SetExpression(bool _isnpc, bool _isEnd = false)
    {
        ClearExpression();
        if (Vo == null)
        {
            return;
        }
        if (_isnpc)
        {
            if (_isEnd)
            {
                if (Vo.ListExpressionEnd.Count <= currTalkCout)
                {
                    return;
                }
                if (Vo.ListExpressionEnd[currTalkCout][_isnpc] != string.Empty)
                {
                    npcExpression = Instantiate(GetExpressionObj(Vo.ListExpressionEnd[currTalkCout][_isnpc]));
                    npcExpression.transform.SetParent(ObjNpcExpression.transform, false);
                    npcExpression.transform.SetEulerAnglesY(180f);
                }
            }
            else
            {
                if (Vo.ListExpression.Count <= currTalkCout)
                {
                    return;
                }
                if (Vo.ListExpression[currTalkCout][_isnpc] != string.Empty)
                {
                    npcExpression = Instantiate(GetExpressionObj(Vo.ListExpression[currTalkCout][_isnpc]));
                    npcExpression.transform.SetParent(ObjNpcExpression.transform, false);
                    npcExpression.transform.SetEulerAnglesY(180f);
                }
            }
            
        }
        else
        {
            if (_isEnd)
            {
                if (Vo.ListExpressionEnd.Count <= currTalkCout)
                {
                    return;
                }
                if (Vo.ListExpressionEnd[currTalkCout][_isnpc] != string.Empty)
                {
                    meExpression = Instantiate(GetExpressionObj(Vo.ListExpressionEnd[currTalkCout][_isnpc]));
                    meExpression.transform.SetParent(ObjMeExpression.transform, false);
                    meExpression.transform.SetEulerAnglesY(0f);
                }
            }
            else
            {
                if (Vo.ListExpression.Count <= currTalkCout)
                {
                    return;
                }
                if (Vo.ListExpression[currTalkCout][_isnpc] != string.Empty)
                {
                    meExpression = Instantiate(GetExpressionObj(Vo.ListExpression[currTalkCout][_isnpc]));
                    meExpression.transform.SetParent(ObjMeExpression.transform, false);
                    meExpression.transform.SetEulerAnglesY(0f);
                }
            }
            

        }

    }

    /// <summary>
    /// Hiding adds a CanvasGroup if needed and makes the dialog invisible and click-through;
    /// showing only restores an existing group.
    /// </summary>
    public void setBGActiv(bool value)
    {
        bgImg.gameObject.SetActive(value);
        CanvasGroup cq = talkObj.GetComponent<CanvasGroup>();
        if(!value)
        {
            if (cq == null)
            {
                cq = talkObj.AddComponent<CanvasGroup>();
            }
            cq.blocksRaycasts = false;
            cq.alpha = 0;
        }
        else if (cq)
        {
            cq.blocksRaycasts = true;
            cq.alpha = 1;
        }
    }
    void resetNameComp()
    {
        missionResetNameComp(null);
    }

    void missionResetNameComp(JsonData p)
    {
        if (resetName)
        {
            resetName.gameObject.SetActive(false);
        }
        
        Vo.userMission = Vo.userMission;
        // Only category 19 missions continue into their End lines after renaming.
        if (Vo.userMission.BaseMission.c_id != 19)
        {
            return;
        }

        Vo.userMission.status = 1;
        currTalkCout = 0;
        setBGActiv(true);
        onClickNextTalk();
    }
    /// <summary>
    /// The NPC id is npcEnd for a received, completed mission with npcEnd set, and npc otherwise.
    /// The face suffix goes only on the speaker's key, e.g. npc 7 speaking with face "b" gives
    /// "npc7b" and the player's plain pid.
    /// </summary>
    private void setImgColor(bool isNpc, string face = "")
    {
        string id = string.Empty;
        string pet_id = string.Empty;
        int __npcid = 0;

        if (isNpc)
        {
            if (Vo.userMission.status == 1 && Vo.userMission.isReceive)
            {
                if (Vo.userMission.BaseMission.npcEnd != 0)
                {
                    __npcid = Vo.userMission.BaseMission.npcEnd;
                    id = "npc" + Vo.userMission.BaseMission.npcEnd.ToString() + face;
                }
                else
                {
                    __npcid = Vo.userMission.BaseMission.npc;
                    id = "npc" + Vo.userMission.BaseMission.npc.ToString() + face;
                }
            }
            else
            {
                __npcid = Vo.userMission.BaseMission.npc;
                id = "npc" + Vo.userMission.BaseMission.npc.ToString() + face;
            }
            pet_id = pet.pid.ToString();
        }
        else
        {
            if (Vo.userMission.status == 1 && Vo.userMission.isReceive)
            {
                if (Vo.userMission.BaseMission.npcEnd != 0)
                {
                    __npcid = Vo.userMission.BaseMission.npcEnd;
                    id = "npc" + Vo.userMission.BaseMission.npcEnd.ToString();
                }
                else
                {
                    __npcid = Vo.userMission.BaseMission.npc;
                    id = "npc" + Vo.userMission.BaseMission.npc.ToString();
                }
            }
            else
            {
                __npcid = Vo.userMission.BaseMission.npc;
                id = "npc" + Vo.userMission.BaseMission.npc.ToString();
            }
            pet_id = pet.pid.ToString() + face;
        }
        setImgColor2(isNpc, __npcid, id, pet_id);
    }

    /// <summary>
    /// Loads both portraits from the "town/ui" bundle and falls back to the plain keys when a face
    /// variant is missing. The speaker is drawn white at scale 1, the listener gray at 0.9.
    /// </summary>
    private void setImgColor2(bool isNpc, int npcid, string npcUrl, string meUrl)
    {
        imgNpc.sprite = LoadManager.GetBundleAsset<Sprite>("town/ui", npcUrl);
        imgMe.sprite = LoadManager.GetBundleAsset<Sprite>("town/ui", meUrl);
        if (imgNpc.sprite == null)
        {
            imgNpc.sprite = LoadManager.GetBundleAsset<Sprite>("town/ui", "npc" + npcid.ToString());
        }
        if (imgMe.sprite == null)
        {
            imgMe.sprite = LoadManager.GetBundleAsset<Sprite>("town/ui", pet.pid.ToString());
        }

        if (isNpc)
        {
            imgNpc.color = Color.white;
            imgMe.color = Color.gray;
            imgNpc.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            imgMe.gameObject.GetComponent<RectTransform>().localScale = new Vector3(0.9f, 0.9f, 1);
        }
        else
        {
            imgNpc.color = Color.gray;
            imgMe.color = Color.white;
            imgNpc.gameObject.GetComponent<RectTransform>().localScale = new Vector3(0.9f, 0.9f, 1);
            imgMe.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        }
    }



    /// <summary>
    /// remove this view
    /// </summary>
    public void remove()
    {
        UIViewPipeline.Remove("NpcTalkV2");
        MainBarShowHide.SetStatus("NpcTalkV2", false);
        if (!UIViewManager.IsDestroy())
        {
            UIViewManager.instance.RemoveViews(gameObject);
        }
        UIViewLoader.Unload("NpcTalkV2");
    }

    /// <summary>
    /// jude whether this view is open
    /// </summary>
    /// <returns></returns>
    public static bool isOpenIng
    {
        get
        {
            if (instance == null)
            {
                return false;
            }
            if (instance)
            {
                if (instance.gameObject.transform.parent == null)
                {
                    return false;
                }
                if (!instance.gameObject.activeSelf)
                {
                    return false;
                }
            }
            return true;
        }
    }
    void OnDestroy()
    {
        instance = null;
    }
    public void OnClickClose()
    {
        // Closing is ignored while the rename panel is open.
        if (resetName.gameObject.activeSelf)
        {
            return;
        }

        MainController.CloseUI("NpcTalkV2", false);
    }

}
/// <summary>
/// Pairs a set of character indexes with a color name; IsColor scans the set linearly and is false
/// when the set is null.
/// </summary>
class CharacterColor
{
    private int[] indexs;
    private string color;

    public CharacterColor(int[] idxs, string cl)
    {
        indexs = idxs;
        color = cl;
    }
    public bool IsColor(int index)
    {
        if (indexs == null)
        {
            return false;
        }
        foreach (int idx in indexs)
        {
            if (idx == index)
            {
                return true;
            }
        }
        return false;
    }
    public string charColor
    {
        get { return color; }
    }
}
/// <summary>
/// Types each dialog string one character at a time, lets a click finish the current string or move
/// to the next, and calls finishAction after the last.
/// </summary>
public class RunTalkDialog : MonoBehaviour
{
    public static bool isLoseDialog;
    public Text txt_talk;

    public Action finishAction;

    private int[] colorLineIndex;
    private CharacterColor[] colorCharIndex;

    private int colorline = 0;

    private string[] dialogs;
    private Func<bool> funcShow;
    private int dialogIndex = 0;

    private bool canClick = false;

    void Awake()
    {
    }

    void Start()
    {
    }

    public void setData(string[] talks, Action finish)
    {
        finishAction = finish;

        canClick = false;
        dialogIndex = 0;
        dialogs = talks;

        // colorLineIndex lists dialog indexes and colorCharIndex holds the matching CharacterColor
        // at the same position; here dialog 1 is paired with characters 10 to 13 in yellow.
        colorLineIndex = new int[] { 1 };
        colorCharIndex = new CharacterColor[] { new CharacterColor(new int[] { 10, 11, 12, 13 }, "yellow") };
        Init();
    }

    /// <summary>
    /// Reads dialogs[0], so setData needs at least one string.
    /// </summary>
    void Init()
    {
        colorline = 0;
        funcShow = ShowText(dialogs[dialogIndex]);
        canClick = true;
    }

    /// <summary>
    /// Returns a closure that appends one character per call and is called by DelayLoop every 0.03
    /// seconds until it returns true. The same closure is kept in funcShow so a click can drain it
    /// at once. For "Hi", calls one and two type the text and call three finishes. On finishing, it
    /// clears funcShow and, on the last dialog, disables clicks and calls finishAction. Later calls
    /// return true without repeating this.
    /// </summary>
    private Func<bool> ShowText(string text)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder(string.Empty);
        bool __colorLine = false;
        CharacterColor __colorChar = null;

        // A color entry is consumed when the current dialog index equals the next index in
        // colorLineIndex.
        if (colorLineIndex != null && colorline < colorLineIndex.Length && colorLineIndex[colorline] == dialogIndex)
        {
            __colorChar = colorCharIndex[colorline];
            colorline++;
        }


        int len = 0;
        bool done = false;
        Func<bool> fun = () =>
        {
            if (len >= text.Length)
            {
                if (done)
                {
                    return true;
                }
                done = true;
                funcShow = null;
                int d = dialogIndex;
                if (dialogIndex >= (dialogs.Length - 1))
                {
                    canClick = false;
                    if (finishAction != null)
                    {
                        finishAction.Invoke();
                    }
                }

                return true;
            }

            sb.Append(text[len]);
            txt_talk.text = sb.ToString();
            len++;

            return false;
        };

        DelayLoop(this, 0.03f, fun);
        return fun;
    }


    public void OnClickNext()
    {

        if (!canClick)
        {
            return;
        }

        // Calling the closure until it clears funcShow completes the current text at once; the
        // coroutine then sees it done on its next tick and stops.
        if (funcShow != null)
        {
            while (funcShow != null)
            {
                funcShow();
            }
            return;
        }

        dialogIndex++;
        // Past the last dialog the finish action runs instead of showing more text.
        if (dialogIndex >= dialogs.Length)
        {
            if (finishAction != null)
            {
                finishAction();
            }
            return;
        }

        if (dialogIndex < dialogs.Length)
        {
            funcShow = ShowText(dialogs[dialogIndex]);
        }
    }

    /// <summary>
    /// Runs the action once after the given delay.
    /// </summary>
    private IEnumerator RunFunction(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);

        if (action != null)
        {
            action();
        }
    }

    private Coroutine DelayRun(MonoBehaviour behaviour, float secnods, Action action)
    {
        return behaviour.StartCoroutine(RunFunction(secnods, action));
    }

    /// <summary>
    /// Waits before each call and stops on the first call that returns true.
    /// </summary>
    private IEnumerator LoopRunFunction(float seconds, Func<bool> func)
    {
        while (true)
        {
            yield return new WaitForSeconds(seconds);

            if (func != null)
            {
                if (func())
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// The coroutine is started on the given behaviour, so Unity stops it if that behaviour's
    /// object is deactivated or destroyed.
    /// </summary>
    private void DelayLoop(MonoBehaviour behaviour, float seconds, Func<bool> func)
    {
        var coroutine = behaviour.StartCoroutine(LoopRunFunction(seconds, func));
    }
}
