/*
 * Drives a three-slot role selection screen. Start loads role data and models for each main role
 * id, fades the screen in, and plays the first role's intro. The player turns a spinner in one of
 * two ways: dragging rotates it within a clamped range and picks a snap angle on release, while
 * OnClickChangeRole steps it by buttons. Update eases the spinner to that angle, then maps it to a
 * slot and refreshes sprites, voice and animations. While rotTarY is not -1 a snap is running and
 * drags are ignored. Choosing sends the role to the server, and the reply plays Win and loads the
 * battle scene.
 */
using M.Common;
using DB;
using UnityEngine;
using System.Collections;
using LitJson;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;
using DarkTonic.MasterAudio;
using Object = UnityEngine.Object;

public class ChooseRoleController : UIViewController, IBeginDragHandler, IDragHandler, IEndDragHandler {

    /// <summary>
    /// Hero models indexed by slot; Start sets up every entry whose role data loads.
    /// </summary>
    [SerializeField]
    private HeroModel[] models;

    /// <summary>
    /// Per-slot objects; UpdateUI keeps only the one at position active.
    /// </summary>
    [SerializeField]
    private GameObject[] spines;

    /// <summary>
    /// spCareer, spProps and spCareerBg are all read with position in UpdateUI, so each needs an
    /// entry for every position reached.
    /// </summary>
    [SerializeField]
    private Sprite[] spCareer;

    [SerializeField]
    private Sprite[] spProps;

    [SerializeField]
    private Sprite[] spCareerBg;
    /// <summary>
    /// 职业背景
    /// </summary>
    [SerializeField]
    private Image imgCareerBg;

    [SerializeField]
    private Image imgCareer;

    [SerializeField]
    private Image imgProp;

    [SerializeField]
    private InputField inputName;
    [SerializeField]
    private Text txtCareer;
    [SerializeField]
    private Text txtInfo;

    [SerializeField]
    private Transform spinner;
    [SerializeField]
    private Animator animatorCam;

    [SerializeField]
    private CanvasGroup canvasGroupAll;

    [SerializeField]
    private CanvasGroup canvasGroupTop;

    [SerializeField]
    private RectTransform rectTransBtm;

    /// <summary>
    /// Index 0 animates the top figure and index 1 the bottom panel; both stay disabled until the
    /// Start fade finishes.
    /// </summary>
    [SerializeField]
    private Animator[] animatorUI;

    [SerializeField]
    private GameObject objNotOpenReminder;

    [SerializeField]
    private GameObject startGame;

    [SerializeField]
    private GameObject[] objButtons;

    

    /// <summary>
    /// Index into models, spines, the sprite arrays and lsBasePet; Update sets it to 0 or 1 when a
    /// snap finishes.
    /// </summary>
    int position = 0;

    /// <summary>
    /// Screen position of the previous drag sample; the 9999 vector means no drag is in progress,
    /// and OnDrag then does nothing.
    /// </summary>
    private Vector3 lastPos = new Vector3(9999, 9999, 9999);

    /// <summary>
    /// Signed sum of drag angles since OnBeginDrag; OnEndDrag uses its sign to tell which way the
    /// player turned.
    /// </summary>
    private float rotTotalY = 0;
    /// <summary>
    /// Snap target angle for Update; -1 means idle, and any other value blocks all drag handlers
    /// until the snap completes.
    /// </summary>
    private float rotTarY = -1;

    /// <summary>
    /// Role rows in the order Start adds them, read with position.
    /// </summary>
    private List<Base_pet> lsBasePet = new List<Base_pet>();

    private bool _isEnteringGame = false;

    [SerializeField]
    private AudioClip chooseVoice;

    /// <summary>
    /// Set once the server accepts the chosen role; from then on choosing, dragging and role
    /// changes are ignored.
    /// </summary>
    private bool entering = false;

    private PlaySoundResult completeSound;
    private bool soundPlay;
    /// <summary>
    /// Matches one or more ASCII letters, digits or characters in the CJK range 一 to 龥;
    /// inputNameOnValidateInput tests single characters against it.
    /// </summary>
    private System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("^[a-zA-Z0-9一-龥]+$");
    /// <summary>
    /// Set when a choose request goes out and cleared ten seconds later by WaitForServer; while set
    /// it also blocks dragging and role changes.
    /// </summary>
    bool isChoose = false;

    DeviceInfo dif;
    /// <summary>
    /// Runs as a coroutine, so the one-second wait and the per-frame fade spread the intro over
    /// several frames before the UI animators are enabled.
    /// </summary>
    IEnumerator Start() {
        DataPort.num2str.Reset();

        for (int i = 0; i < BaseIDSet.MAIN_ROLE.Length; i++)
        {
            Base_pet data = DBManager.I.DBH.GetBaseData<Base_pet>(BaseIDSet.MAIN_ROLE[i]);
            // Roles without a data row, and role 2001, are skipped: their model slot is left
            // untouched and nothing is added to lsBasePet.
            if (data == null)
            {
                continue;
            }
          
            if(data.id == 2001)
            {
                continue;
            }
            
            // Once a model loads it idles, and every model except 2001 gets its body dress
            // applied.
            models[i].onLoadModelComplete = (d) =>
            {
                d.Play("Idle2", false);

                if(d.urlId != "2001")
                {
                    d.person.SetBodyDressUI();
                }
            };

            // Resource suffix by language: zh_CN uses _1 and every other language _3, appended to
            // urlSwf.
            var temp = "_3";
            switch (VersionInit.Instance.versionVo.languageType)
            {
                case VersionEnum.LanguageType.zh_CN:
                    temp = "_1";
                    break;
                default:
                    break;
            }


            models[i].UpdateUI(data.urlSwf + temp, true, data.id.ToString());

            if (data.id == 2001)
            {
                models[i].gameObject.SetActive(false);
            }

            lsBasePet.Add(data);
        }
        SoundManager.I.PlayKeyList("PlaylistController", chooseVoice, null);
        UpdateUI();

        MasterAudio.PlaySound("ScrollCity");

        // After one second alpha rises by 0.075 per frame; starting from 0 it reaches 1 on the
        // 14th frame, since 13 × 0.075 = 0.975 is still below 1.
        yield return new WaitForSeconds(1f);

        while (canvasGroupAll.alpha < 1)
        {
            canvasGroupAll.alpha += 0.075f;
            yield return new WaitForEndOfFrame();
        }
        
        PlayRoleSound();

        models[position].Play("Win2", false);

        animatorCam.enabled = false;

        // The UI animators are switched on only here, after the fade and the first role's Win2, so
        // the top and bottom panels animate in last.
        animatorUI[0].enabled = true;
        animatorUI[1].enabled = true;
        MasterAudio.PlaySound("TopFigureShow");
    }

    /// <summary>
    /// Validation hook for the name field: a character the regex rejects is turned into a space
    /// rather than dropped, and that space is whitespace changeTxt removes.
    /// </summary>
    char inputNameOnValidateInput(string text, int charIndex, char addedChar)
    {
        if (!r.IsMatch(addedChar.ToString()))
        {
            addedChar = ' ';
        }
        return addedChar;
    }

    /// <summary>
    /// Refreshes the slot view from position and the buttons from currentPosition; position must be
    /// a valid index into every per-slot array and into lsBasePet.
    /// </summary>
    void UpdateUI()
    {
        for (int i = 0; i < spines.Length; i++)
        {
            if(i == position)
            {
                spines[i].SetActive(true);
            }
            else
            {
                spines[i].SetActive(false);
            }
        }

        imgCareer.sprite = spCareer[position];
        imgCareer.SetNativeSize();
        imgCareerBg.sprite = spCareerBg[position];
        imgProp.sprite = spProps[position];
        txtInfo.text = LanguageKit.GetLabel(formatInfo(lsBasePet[position].info));
        
        SetButton(currentPosition);
    }

    /// <summary>
    /// Breaks str into lines of lineNum characters for every language except ja. With 30
    /// characters, lineNumEx = 30/12+1 = 3, giving characters 0–11 and 12–23, each followed by a
    /// newline, then the last 6. With exactly 24 characters lineNumEx is also 3, so the text ends
    /// with a newline and an empty last piece.
    /// </summary>
    string formatInfo(string str, int lineNum = 12)
    {
        switch (VersionInit.Instance.versionVo.languageType)
        {
            case VersionEnum.LanguageType.ja:
                return str;
            default:
                break;
        }

        int strNum = str.Length;
        string outStr = string.Empty;
        int lineNumEx = strNum / lineNum + 1;

      
        string str1 = str;
        for (int i = 0; i < lineNumEx; i++)
        {
            if(i == lineNumEx - 1)
            {
                outStr += str1.Substring(lineNum * i);
            }
            else
            {
                outStr += str1.Substring(lineNum * i, lineNum) + '\n';
            }
        }

        return outStr;
    }

    /// <summary>
    /// Stops any selection voice, then sets the career text and voice for position: 0 uses
    /// CAREER[1], 1 uses CAREER[3] and 2 uses CAREER[2]. Other positions leave the text unchanged
    /// and play nothing.
    /// </summary>
    void PlayRoleSound()
    {
        StopAllRoleSounds();
        switch (position)
        {
            case 0:
                txtCareer.text = Number2String.CAREER[1];
                MasterAudio.PlaySound("剑士选人");
                break;
            case 2:
                txtCareer.text = Number2String.CAREER[2];
                MasterAudio.PlaySound("弓箭手选人");
                break;
            case 1:
                txtCareer.text = Number2String.CAREER[3];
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
    /// Runs after a snap lands and plays the top-figure entry animation for position. For position
    /// 2 it shows the not-open reminder and hides the prop, its parent and the start button instead
    /// of showing the bottom panel.
    /// </summary>
    void OnAnimationShowUI()
    {
        switch (position)
        {
            case 0:
                animatorUI[0].Play("Leon_In");
                break;
            case 2:
                animatorUI[0].Play("Nina_In");
                break;
            case 1:
                animatorUI[0].Play("Elsa_In");
                break;
            default:
                break;
        }
        MasterAudio.PlaySound("TopFigureShow");

        //角色开服前开放时增加判断
        if (position == 2)
        {
            objNotOpenReminder.SetActive(true);
            imgProp.gameObject.SetActive(false);

            imgProp.transform.parent.gameObject.SetActive(false);
            startGame.SetActive(false);
            return;
        }
        else
        {
            objNotOpenReminder.SetActive(false);
            imgProp.gameObject.SetActive(true);

            imgProp.transform.parent.gameObject.SetActive(true);
            startGame.SetActive(true);
            animatorUI[1].Play("UIChooseRoleBtmShow");
        }
    }

    /// <summary>
    /// Counterpart of OnAnimationShowUI, run when the spinner starts moving; it always hides the
    /// top, but for position 2 it skips the bottom hide animation.
    /// </summary>
    void OnAnimationHideUI()
    {
        animatorUI[0].Play("UIChooseRoleTopHide");

        //角色开服前开放时增加判断
        if (position == 2)
        {
            objNotOpenReminder.SetActive(true);
            imgProp.gameObject.SetActive(false);

            imgProp.transform.parent.gameObject.SetActive(false);
            return;
        }
        else
        {
            objNotOpenReminder.SetActive(false);
            imgProp.gameObject.SetActive(true);

            imgProp.transform.parent.gameObject.SetActive(true);
            animatorUI[1].Play("UIChooseRoleBtmHide");
        }
    }

    /// <summary>
    /// Builds a name from three random base_name rows: name1 from the first, name2 from the second,
    /// name3 from the third. Integer Random.Range excludes its upper bound, so with a count of 100
    /// the ids drawn run from 1 to 99.
    /// </summary>
    public void OnClickBtnRandomName()
    {
        Base_count c = DBManager.I.DBH.SelectFirstDB<Base_count>("(SELECT COUNT(*) AS `count` FROM `base_name`)");

        Base_name[] n = new Base_name[3];

        n[0] = DBManager.I.DBH.GetBaseData<Base_name>(UnityEngine.Random.Range(1, c.count));
        n[1] = DBManager.I.DBH.GetBaseData<Base_name>(UnityEngine.Random.Range(1, c.count));
        n[2] = DBManager.I.DBH.GetBaseData<Base_name>(UnityEngine.Random.Range(1, c.count));
        inputName.text = n[0].name1 + n[1].name2 + n[2].name3;
    }

    /// <summary>
    /// Removes all whitespace from the name field whatever the argument is, including spaces put in
    /// by inputNameOnValidateInput.
    /// </summary>
    public void changeTxt(string aaa) {
        inputName.text = Regex.Replace(inputName.text, @"\s", "");
    }

    /// <summary>
    /// Server time of the last click that passed the throttle check.
    /// </summary>
    int currTime = 0;

    public void OnClickBtnChoose()
    {
        // Clicks less than one server-time unit after the last recorded one are dropped. The time
        // is recorded before the entering check, so even a click ignored while entering restarts
        // the throttle.
        if (Singleton.Instance.curServerTime - currTime < 1)
        {
            return;
        }

        currTime = Singleton.Instance.curServerTime;

        if (entering) return;

        // Only one request may be pending; isChoose stays set until WaitForServer clears it.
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

    /// <summary>
    /// Lets the player try again ten seconds after a request; once entering is set,
    /// OnClickBtnChoose returns before reaching isChoose anyway.
    /// </summary>
    IEnumerator WaitForServer() {
        yield return new WaitForSeconds(10f);
        isChoose = false;
    }

    /// <summary>
    /// 向服务器发送
    /// </summary>
    void SendToServer()
    {

        // Payload holds the device fields, the career name and role id for position, and the
        // client version.
        DeviceInfo info = DeviceInfo.deviceInfo;
        JsonData data = new JsonData();
        data["deviceid"] = info.deviceid;
        data["SystemHardward"] = info.SystemHardward;
        data["SystemSoftware"] = info.SystemSoftware;
        data["resolution"] = info.resolution;
        data["network"] = info.network;
        data["TelcomOper"] = info.TelcomOper;

        data["name"] = Number2String.CAREER_NAME[position];
        data["clientVersion"] = GameStartConfig.Instance.GameVersion;

        data["roleId"] = BaseIDSet.MAIN_ROLE[position];

        // On reply it reports role creation to the SDK and swaps the selection voice for the
        // role's "<id>win" sound. It then sets entering to lock the screen and plays Win, whose
        // completion callback loads the battle scene.
        SocketController.api("Main.test", data, (j) =>
        {
            VelvaRaSDK.Instance.submitLogin(StarExtendDataInfo.Type_CreateRole, string.Empty);
            Base_pet battlePet = lsBasePet[position];
            StopAllRoleSounds();

            string str = battlePet.id + "win";

            MasterAudio.PlaySound(str);
            soundPlay = true;
            entering = true;
            models[position].Play("Win", (o, a) =>
            {
                // Acts only when the current animator state is Win, and clears o.AnimationComplete
                // before loading the scene.
                if (a.GetCurrentAnimatorStateInfo(0).IsName("Win"))
                {
                    o.AnimationComplete = null;
                    _isEnteringGame = true;
                    GameVO.status = GameVO.GameStatus.InGame;
                    GameInfo.LoadBattleScene(DataPort.copy.GetSection(1011), 0);

                }
            });
            // Runs right after Win starts, before the scene load in the completion callback.
            DataPort.user.CreateTextUID();
        }, true);

    }

    /// <summary>
    /// Slot the spinner shows: 1 at angle 0 or 360, 0 at 35 and -1 at 70. It drives SetButton and
    /// bounds OnClickChangeRole.
    /// </summary>
    int currentPosition = 0;

    /// <summary>
    /// A drag starts only when nothing is entering, pending or snapping; it records the screen
    /// position, resets the turn sum and hides the slot UI.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData) {
        if (entering) return;
        if (isChoose) return;

        if (rotTarY != -1)
        {
            return;
        }
        lastPos = Input.mousePosition;
        rotTotalY = 0;
        OnAnimationHideUI();
        MasterAudio.PlaySound("ScrollCity");
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (entering) return;
        if (isChoose) return;

        if (rotTarY != -1)
        {
            return;
        }  

        // No start position is recorded (no OnBeginDrag, or a click or drag end reset it), so
        // there is nothing to measure from.
        if(lastPos.Equals(new Vector3(9999, 9999, 9999)))
        {
            return;
        }

        Vector3 pointerM = Input.mousePosition;

        // Both points are projected through the UI camera onto this RectTransform's plane. This
        // overwrites lastPos with world coordinates, which is why it is set back to the screen
        // position at the end.
        RectTransformUtility.ScreenPointToWorldPointInRectangle(transform as RectTransform, lastPos, UIController.instance.cameraUI, out lastPos);
        RectTransformUtility.ScreenPointToWorldPointInRectangle(transform as RectTransform, pointerM, UIController.instance.cameraUI, out pointerM);

        // Zeroing y keeps the angle about the spinner in the horizontal plane.
        lastPos.y = 0;
        pointerM.y = 0;


        Vector3 direal = spinner.position;
        Vector3 tmpV3 = pointerM - direal;
        Vector3 srcV3 = lastPos - direal;

        // Vector3.Angle is unsigned, so the sign comes from the x change: a pointer moving toward
        // smaller x gives a negative turn.
        float angel = Vector3.Angle(tmpV3, srcV3);

        if((tmpV3 - srcV3).x < 0)
        {
            angel = -angel;
        }

        rotTotalY += angel;
        spinner.AddEulerAnglesY(angel);
        // Clamps the spinner to 350–360 or 0–50 as eulerAngles reports them: a reading of 300 is
        // set to 350, and 60 to 50.
        if (spinner.eulerAngles.y > 180)
        {
            if (spinner.eulerAngles.y < 350)
            {
                spinner.SetEulerAnglesY(350);
            }
        }
        else
        {
            if (spinner.eulerAngles.y > 50)
            {
                spinner.SetEulerAnglesY(50);
            }
        }
        lastPos = Input.mousePosition;
    }

    public void OnEndDrag(PointerEventData eventData) {
        if (entering) return;
        if (isChoose) return;

        if (rotTarY != -1)
        {
            return;
        }

        // Clearing the start position makes any further OnDrag calls idle until a new drag begins.
        lastPos = new Vector3(9999, 9999, 9999);

        // Snap target from the release angle and drag direction. Below 35 goes to 35 after a
        // positive total turn, else to 0. From 35 to 70 goes to 35, and from 70 to 180 goes to 70
        // or 0. From 180 up (the 350–360 band) goes to 35 or 360. For example, releasing at 20
        // after a positive drag snaps to 35, and at 355 after a negative one snaps to 360.
        float realY = spinner.eulerAngles.y;
        if (realY >= 0 && realY < 35)
        {
            rotTarY = rotTotalY > 0 ? 35 : 0;
        }
        else if (realY >= 35 && realY < 70)
        {
            rotTarY = 35;
        }
        else if (realY >= 70 && realY < 180)
        {
            rotTarY = rotTotalY > 0 ? 70 : 0;
        }
        else
        {
            rotTarY = rotTotalY > 0 ? 35 : 360;

        }
        rotTotalY = 0;
    }

    /// <summary>
    /// Runs the snap by easing toward rotTarY. Within one degree it pins the angle, maps it to a
    /// slot and refreshes the view, then sets rotTarY back to -1 so dragging works again.
    /// </summary>
    void Update()
    {
        if (rotTarY > -1)
        {
            if (Mathf.Abs(spinner.eulerAngles.y - rotTarY) <= 1)
            {
                spinner.SetEulerAnglesY(rotTarY);
                // 0 and 360 are the same pose and both give slot 1; 70 gives currentPosition -1
                // but reuses position 1 for the display.
                if (rotTarY == 0 || rotTarY == 360)
                {
                    currentPosition = 1;
                    position = 1;
                }
                else if (rotTarY == 35)
                {
                    currentPosition = 0;
                    position = 0;
                }
                else if (rotTarY == 70)
                {
                    currentPosition = -1;
                    position = 1;
                }

                UpdateUI();
                PlayRoleSound();
                models[position].Play("Win2", true);
                OnAnimationShowUI();

                rotTarY = -1;
            }
            else
            {
                float rotY = spinner.eulerAngles.y;
                // Covers 10 × deltaTime of the remaining gap each frame; at 60 fps that is about a
                // sixth, so turning from 0 toward 35 first moves about 5.8 degrees.
                spinner.SetEulerAnglesY((rotTarY - rotY) * 10 * Time.deltaTime + rotY);
            }
        }
    }

    /// <summary>
    /// value is a step added to currentPosition, and results outside 0..1 are ignored. It sets the
    /// snap target for Update, clears the drag start and hides the slot UI.
    /// </summary>
    public void OnClickChangeRole(int value) {

        if (entering) return;
        if (isChoose) return;

        int v = currentPosition + value;

        if (v < 0 || v > 1)
        {
            return;
        }
        else
        {
            currentPosition += value;
            if (currentPosition == -1)
            {
                rotTarY = 70;
            }
            else if (currentPosition == 0)
            {
                rotTarY = 35;
            }
            else if (currentPosition == 1)
            {
                rotTarY = 0;
            }
            lastPos = new Vector3(9999, 9999, 9999);
            OnAnimationHideUI();
            MasterAudio.PlaySound("ScrollCity");
        }
    }

    /// <summary>
    /// Slots -1 and 0 show only objButtons[1], slot 1 shows only objButtons[0], and other values
    /// leave both unchanged.
    /// </summary>
    void SetButton(int value)
    {
        switch (value)
        {
            case -1:
                objButtons[0].SetActive(false);
                objButtons[1].SetActive(true);
                break;
            case 0:
                objButtons[0].SetActive(false);
                objButtons[1].SetActive(true);
                break;
            case 1:
                objButtons[0].SetActive(true);
                objButtons[1].SetActive(false);
                break;
            default:
                break;
        }
    }

}
