/*
 * Maps the player's tutorial progress, DataPort.user.data.teachID, to the objects that drive each
 * step. IsTeach and TeachCanClick compare teachID with ID_Max. GetStepData passes it through
 * getData, which picks a Teach_Step subclass from a table for the version's teach type and, at
 * fight steps, from whether MainController.instance exists. The field defaults match teach type
 * One, and InitData overwrites the thresholds for type Two. The other static methods build fixed
 * SLGTutorialStep sequences of positions, touch and mask sizes and required screen states for
 * scripted guidance. SetBgmVolume lowers playlist volume while the tutorial is active.
 */
using UnityEngine;
using System.Collections.Generic;
using TeachStep;

public class TeachStepManage
{

    /// <summary>
    /// Last teachID still inside the tutorial: IsTeach uses &lt;= and TeachCanClick uses &lt;, so
    /// at teachID == ID_Max the player is in the tutorial yet may click.
    /// </summary>
    public static int ID_Max = 18;
    public static int ID_ChangScene = 17;
    /// <summary>
    /// InitData leaves this value as it is for both teach types.
    /// </summary>
    public static int ID_EquipStrong = 25;
    public static int ID_Fight1 = 2;
    public static int ID_Fight2 = 10;
    /// <summary>
    /// Stays -1 until getData serves step 6 under teach type Two, which sets it to 6 for good.
    /// </summary>
    public static int DragSkill_ID = -1;
    public const int In_MainUI = 0;
  
    private static SLGTutorialStep noTouchStep;
    /// <summary>
    /// Read and reset to false by getData at fight steps, so it affects a single lookup.
    /// </summary>
    public static bool isFightOue = false;

    /// <summary>
    /// Any other teach type keeps the current values.
    /// </summary>
    public static void InitData()
    {
        if (VersionInit.Instance.versionVo.teachType == VersionEnum.TeachType.One)
        {
            ID_Max = 18;

            ID_ChangScene = 17;
            ID_Fight1 = 2;
            ID_Fight2 = 10;
        }
        else if (VersionInit.Instance.versionVo.teachType == VersionEnum.TeachType.Two)
        {
            ID_Max = 14;
            ID_ChangScene = 13;

            ID_Fight1 = 2;
            ID_Fight2 = 10;
        }
    }

    //是否在新手指导
    public static bool IsTeach()
    {
        // A null user or null data counts as outside the tutorial.
        return DataPort.user != null && DataPort.user.data != null &&
            DataPort.user.data.teachID <= ID_Max;
    }

    //获取新手指导
    private static TeachStep.Teach_Step getData(int TeachID)
    {
        // Each teach type has its own table. An ID outside it, an unknown teach type, step 17 in
        // type One, step 13 in type Two and steps 22 and 29 without MainController.instance all
        // give null. Several IDs share a class; Teach_Step4 serves 3, 11, 23, 26, 30 and 33.
        if (VersionInit.Instance.versionVo.teachType == VersionEnum.TeachType.One)
        {
            switch (TeachID)
            {
                case 0:
                    return new Teach_Step1();
                case 1:
                    return new Teach_Step2();

                case 2://打开战斗界面2
                    // With MainController.instance present, isFightOue set yields
                    // Teach_StepFigntLostOut once and then clears the flag; otherwise Teach_Step2.
                    // Without it, Teach_Step3.
                    if (MainController.instance)
                    {
                        if (isFightOue)
                        {
                            isFightOue = false;
                            return new Teach_StepFigntLostOut();
                        }
                        return new Teach_Step2();
                    }
                    else
                    {
                        return new Teach_Step3();
                    }

                case 3://点击上阵跳转宠物
                    return new Teach_Step4();

                case 4://打开宠物装备界面5
                    return new Teach_Step5();

                case 5://点击武器装备属性2
                    return new Teach_Step17();

                case 6://hide装备界面
                    return new Teach_Step18();

                case 7:
                    return new Teach_Step4_Close();


                case 8:
                    return new Teach_Step11();
                case 9:

                    return new Teach_Step12();

                case 10://打开战斗界面2
                    if (MainController.instance)
                    {
                        if (isFightOue)
                        {
                            isFightOue = false;
                            return new Teach_StepFigntLostOut();
                        }
                        return new Teach_Step12();
                    }
                    else
                    {
                        return new Teach_Step13();
                    }
                case 11://点击上阵跳转宠物
                    return new Teach_Step4();

                case 12://打开宠物装备界面5
                    return new Teach_Step5();

                case 13://点击Return4
                    return new Teach_Step14();
                case 14://强化确认3
                    return new Teach_Step15();
                case 15:
                    return new Teach_Step4_Close();

                case 16://打开宠物装备界面5
                    return new Teach_Step5();

                case 17:
                    // Step 17 equals ID_ChangScene for type One and has no step object.
                    return null;

                case 18://jump到Main界面5
                    return new Teach_ChangeScene();

                case 19://起名字
                    return new Teach_ChangeName();

                case 20:

                    return new Teach_Step11();

                case 21://接任务1
                    return new Teach_StepMissionToFight();
                case 22://打开战斗界面2
                    if (MainController.instance)
                    {
                        // The flag is cleared but the returned step is the same either way.
                        if (isFightOue)
                        {
                            isFightOue = false;
                        }
                        return new Teach_StepMissionToFight();
                    }
                    else
                    {
                        return null;
                    }

                case 23://点击上阵跳转宠物
                    return new Teach_Step4();

                case 24://点击TaskWithBack领取奖励
                    return new Teach_StepGetMission();

                case 25://打开宠物强化界面
                    return new Teach_Step16();
                
                case 26://领取2个奖励
                    return new Teach_Step4();
                    
                case 27://领取2个奖励
                    return new Teach_StepGetMission();
                    
                case 28://接任务1
                    return new Teach_StepMissionToFignt4();
                    
                case 29://打开战斗界面2
                    if (MainController.instance)
                    {
                        if (isFightOue)
                        {
                            isFightOue = false;
                        }
                        return new Teach_StepMissionToFignt4();
                    }
                    else
                    {
                        return null;
                    }
                    
                case 30:
                    return new Teach_Step4();
                    
                case 31://点击TaskWithBack领取奖励
                    return new Teach_StepGetMission();

                case 32://点击Return4
                    return new Teach_Step6();
                    
                case 33:
                    return new Teach_Step4();
                    
                case 34:
                    return new Teach_StepGetMission();
                    
                case 35:
                    return new Teach_Step9();

            }
        }
        else if (VersionInit.Instance.versionVo.teachType == VersionEnum.TeachType.Two)
        {
            // Type Two covers IDs 0 to 14 only, ending with Teach_ChangeScene at ID_Max 14.
            switch (TeachID)
            {
                case 0:
                    return new Teach_Step1();
                case 1:
                    return new Teach_Step2();

                case 2://打开战斗界面2
                    if (MainController.instance)
                    {
                        if (isFightOue)
                        {
                            isFightOue = false;
                            return new Teach_StepFigntLostOut();
                        }
                        return new Teach_Step2();
                    }
                    else
                    {
                        return new Teach_Step3();
                    }

                case 3://点击上阵跳转宠物
                    return new Teach_Step4();

                case 4://打开宠物装备界面5
                    return new Teach_Step5();

                case 5://点击武器装备属性2
                    return new Teach_Step17();

                case 6://hide装备界面
                    // The only place DragSkill_ID changes, and it keeps 6 for later lookups.
                    DragSkill_ID = 6;
                    return new Teach_Step18();

                case 7:
                    return new Teach_Step4_Close();


                case 8:
                    return new Teach_Step11();
                case 9:

                    return new Teach_Step12();

                case 10://打开战斗界面2
                    if (MainController.instance)
                    {
                        if (isFightOue)
                        {
                            isFightOue = false;
                            return new Teach_StepFigntLostOut();
                        }
                        return new Teach_Step12();
                    }
                    else
                    {
                        return new Teach_Step13();
                    }
                case 11://点击上阵跳转宠物
                    return new Teach_Step4();

                case 12://打开宠物装备界面5
                    return new Teach_Step5();

                case 13://点击Return4
                    // Step 13 is ID_ChangScene for type Two and, like step 17 in type One, has no
                    // step object.
                    return null;

                case 14://jump到Main界面5
                    return new Teach_ChangeScene();

            }
        }
        return null;
    }

    public static bool isTeachChangName()
    {
        // Compares with 19, the name step in type One's table; requires DataPort.user and its data
        // to be non-null.
        return DataPort.user.data.teachID == 19;
    }
    //true能点     false不能点
    public static bool TeachCanClick(bool isRole)
    {
        // Example with ID_Max 18: teachID 17 gives false, 18 and above give true; user and data
        // must be non-null.
        if (DataPort.user.data.teachID < ID_Max) return false;
        return true;
    }

    public static TeachStep.Teach_Step GetStepData()
    {
        TeachStep.Teach_Step data = null;
        // Same non-null precondition as TeachCanClick; the result may be null, as described in
        // getData.
        data = getData(DataPort.user.data.teachID);
        return data;
    }

    /* ◆新手指引特殊数据◆ */

    //主界面去选关打开列表
    public static List<SLGTutorialStep> MainToFight()
    {
        // Six steps in order, with one reassigned to a fresh instance before each, so entries
        // share no state. Only the last has end = true. The second and fifth have no follow
        // position or sizes, and the fifth has no currBefor entry.
        List<SLGTutorialStep> list = new List<SLGTutorialStep>();

        SLGTutorialStep one = new SLGTutorialStep();
        one.name = "中间按钮";
        one.currBefor.Add((int)TutorialType.IsInMainCity);
        // Fixed positions and sizes; touchSize and maskSize may differ, here 144x128 against
        // 100x100.
        one.setFollow(new Vector3(
             -2.8f, -565f, 0));
        one.maskSize = new Vector2(100f, 100f);
        one.touchSize = new Vector2(144, 128);
        one.mask = false;
        one.end = false;
        list.Add(one);

        one = new SLGTutorialStep();
        one.currBefor.Add((int)TutorialType.IsInMainCity);
        one.mask = false;
        one.end = false;
        list.Add(one);

        one = new SLGTutorialStep();
        one.name = "打开选关卡后";
        one.currBefor.Add((int)TutorialType.InChouKaPanel);
        one.setFollow(new Vector3(
            41.1f, -360.2f, 0));
        one.touchSize = new Vector2(195, 160);
        one.mask = false;
        one.end = false;
        list.Add(one);

        one = new SLGTutorialStep();
        one.name = "列表选关";
        one.currBefor.Add((int)TutorialType.InSelectStory);
        one.setFollow(new Vector3(
            0, 226, 0));
        one.touchSize = new Vector2(617, 162);
        one.maskSize = new Vector2(617, 162);
        one.mask = false;
        one.end = false;
        list.Add(one);

        one = new SLGTutorialStep();
        one.mask = false;
        one.end = false;
        list.Add(one);

        one = new SLGTutorialStep();
        one.name = "进入战斗按钮";
        one.currBefor.Add((int)TutorialType.InPlot);
        one.setFollow(new Vector3(173f, -464f, 0));
        one.touchSize = new Vector2(204,75);
        one.maskSize = new Vector2(204, 75);
        one.mask = false;
        one.end = true;
        list.Add(one);

        return list;

    }

    //主界面到和NPC剧情对话
    public static List<SLGTutorialStep> MainToNpcTalk()
    {
        // Four steps, none with end = true; the dialog step sets touchPierced true and the accept
        // step sets it back to false.
        List<SLGTutorialStep> list = new List<SLGTutorialStep>();

        SLGTutorialStep one = new SLGTutorialStep();
        one.name = "点击中间按钮";
        one.currBefor.Add((int)TutorialType.IsInMainCity);
        one.setFollow(new Vector3(
            -2.8f, -565f, 0));
        one.maskSize = new Vector2(100f, 100f);
        one.touchSize = new Vector2(144, 128);
        one.mask = false;
        one.end = false;
        list.Add(one);

        one = new SLGTutorialStep();
        one.name = "前往过程";
        one.currBefor.Add((int)TutorialType.IsInMainCity);
        one.mask = false;
        one.end = false;
        list.Add(one);

        one = new SLGTutorialStep();
        one.name = "打开任务对话框";
        one.currBefor.Add((int)TutorialType.InMainMission);
        one.touchPierced = true;
        one.mask = false;
        one.end = false;
        list.Add(one);

        one = new SLGTutorialStep();
        one.name = "接受任务";
        one.currBefor.Add((int)TutorialType.InMission);
        one.setFollow(new Vector3(
            0, -560f, 0));
        one.touchSize = new Vector2(200, 66);
        one.maskSize = new Vector2(200, 66);
        one.mask = false;
        one.end = false;
        one.touchPierced = false;
        list.Add(one);

        return list;

    }

    //老NPC剧情对话
    public static List<SLGTutorialStep> MainCompToNpcTalk()
    {
        // The same last two steps as MainToNpcTalk, preceded by one step that requires InCartoon
        // instead of the main-city steps.
        List<SLGTutorialStep> list = new List<SLGTutorialStep>();

        SLGTutorialStep one = new SLGTutorialStep();
        one.name = "点击领奖界面继续任务按钮";
        one.currBefor.Add((int)TutorialType.InCartoon);
        one.setFollow(new Vector3(
            0, -560f, 0));
        one.maskSize = new Vector2(100f, 100f);
        one.touchSize = new Vector2(144, 128);
        one.mask = false;
        one.end = false;
        list.Add(one);

        one = new SLGTutorialStep();
        one.name = "打开任务对话框";
        one.currBefor.Add((int)TutorialType.InMainMission);
        one.touchPierced = true;
        one.mask = false;
        one.end = false;
        list.Add(one);

        one = new SLGTutorialStep();
        one.name = "接受任务";
        one.currBefor.Add((int)TutorialType.InMission);
        one.setFollow(new Vector3(
                0, -560f, 0));
        one.touchSize = new Vector2(200, 66);
        one.maskSize = new Vector2(200, 66);
        one.mask = false;
        one.end = false;
        one.touchPierced = false;
        list.Add(one);

        return list;

    }

    //领取奖励
    public static SLGTutorialStep FinshMission()
    {
        // A single step rather than a list, built fresh on each call.
        SLGTutorialStep one = new SLGTutorialStep();
        one.name = "接上一任务中间按钮";
        one.currBefor.Add((int)TutorialType.InCartoon);
        one.setFollow(new Vector3(
            0, -199f, 0));
        one.maskSize = new Vector2(200, 66);
        one.touchSize = new Vector2(200, 66);
        one.mask = false;
        one.end = false;

        return one;
    }

    public static SLGTutorialStep NoTouch()
    {
        // Cached in noTouchStep: every call after the first returns the same instance, so a change
        // made by one caller is seen by later callers.
        if (noTouchStep != null)
        {
            return noTouchStep;
        }
        // currBefor = { ... } in an object initializer adds to the list the new instance already
        // holds rather than replacing it.
        noTouchStep = new SLGTutorialStep() { currBefor = { (int)TutorialType.IsInMainCity }, mask = false, end = false };
        return noTouchStep;
    }
    
    /// <summary>
    /// Starts false, so the first call changes volume only if the tutorial is active.
    /// </summary>
    private static bool lastTeachForVol = false;
    public static void SetBgmVolume()
    {
        // Volume is written only when the tutorial state flips, leaving other changes to
        // PlaylistMasterVolume in place between flips.
        if (lastTeachForVol == IsTeach()) return;

        lastTeachForVol = IsTeach();
        if (lastTeachForVol)
        {
            DarkTonic.MasterAudio.MasterAudio.PlaylistMasterVolume = 0.6f;
        }
        else
        {
            DarkTonic.MasterAudio.MasterAudio.PlaylistMasterVolume = 1;
        }
    }
}
