/*
 * Drives touch reactions for a Live2D-style model by hit-testing each tap or flick against the
 * named areas head, hair, chest and body, starting a random motion from the matching group, and,
 * when PanelMaid.instance exists, asking it to show talk info. Touches are gated on vo: when vo is
 * set and its lv is below 1, moves and flicks are dropped silently, while taps and move events
 * also show a tip. The first area that matches wins, so test order decides which reaction a point
 * in overlapping areas gets.
 */
using UnityEngine;

public class Model_BZHW:LAppModel
{

    public Model_BZHW(LAppModelProxy p) : base(p)
    {

    }
    public const string WALK_OUT = "walk_out";
    public const string TAP_HEAD = "tap_head";
    public const string TAP_CHEST = "tap_chest";
    public const string TAP_BODY = "tap_body";


    /// <summary>
    /// refreshCurrPriority runs first so its effect is in place before the walk_out group is
    /// requested.
    /// </summary>
    public void playOut()
    {
        mainMotionManager.refreshCurrPriority();
        StartRandomMotion(WALK_OUT, 2, true);
    }
    /// <summary>
    /// action is used as the motion group name as is; it is not checked against the constants
    /// above.
    /// </summary>
    public void PlayBuyAction(string action)
    {
        StartRandomMotion(action, 2, true);
    }

    public override void TouchesMoved(Vector3 inputPos)
    {
        // A blocked model ignores drags without showing the tip, unlike TouchMoveEvent.
        if (dontTouch())
        {
            return;
        }
        base.TouchesMoved(inputPos);
    }
    public override void TouchMoveEvent(string HIT)
    {
        if (dontTouchTip())
        {
            //提示未开放
            return;
        }
        // The callback is optional; with none set, the event is dropped.
        if (touchMoveEventCB!=null)
        {
            touchMoveEventCB(HIT);
        }
    }
    public override void FlickEvent(float x, float y)
    {
        if (dontTouch())
        {
            return;
        }

        if (LAppDefine.DEBUG_LOG)
            Debug.Log("flick x:" + x + " y:" + y);

        // The head flick passes false as the last StartRandomMotion argument while chest and body
        // pass true; the head shows talk info 0 and the others show 1.
        if (HitTest("head", x, y))
        {

            if (LAppDefine.DEBUG_LOG)
                Debug.Log("抚摸脸部");
            if (PanelMaid.instance)
            {
                PanelMaid.instance.ShowTalkInfo(0);
            }
            StartRandomMotion(TAP_HEAD, 2, false);

        }
        else if (HitTest("chest", x, y))
        {

            if (LAppDefine.DEBUG_LOG)
                Debug.Log("抚摸胸部");
            if (PanelMaid.instance)
            {
                PanelMaid.instance.ShowTalkInfo(1);
            }
            StartRandomMotion(TAP_CHEST, 2, true);

        }
        else if (HitTest("body", x, y))
        {

            if (LAppDefine.DEBUG_LOG)
                Debug.Log("抚摸身体");
            if (PanelMaid.instance)
            {
                PanelMaid.instance.ShowTalkInfo(1);
            }
            StartRandomMotion(TAP_BODY, 2, true);

        }
    }

    public override bool TapEvent(float x, float y)
    {
        if (LAppDefine.DEBUG_LOG)
            Debug.Log("tapEvent view x:" + x + " y:" + y);

        // The lock is checked only after an area is hit, so taps outside every area show no tip;
        // the method returns true on every path.
        if (HitTest("head", x, y))
        {
            if (dontTouchTip())
            {
                //提示未开放
                return true;
            }

            if (PanelMaid.instance)
            {
                PanelMaid.instance.ShowTalkInfo(0);
            }
            if (LAppDefine.DEBUG_LOG)
                Debug.Log("点击脸部");
            StartRandomMotion(TAP_HEAD, 2, true);

        }
        else if (HitTest("hair", x, y))
        {
            if (dontTouchTip())
            {
                //提示未开放
                return true;
            }
            if (LAppDefine.DEBUG_LOG)
                Debug.Log("点击头发");
            StartRandomMotion("dialog", 2, true);

        }
        else if (HitTest("chest", x, y))
        {
            if (dontTouchTip())
            {
                //提示未开放
                return true;
            }

            if (PanelMaid.instance)
            {
                PanelMaid.instance.ShowTalkInfo(1);
            }
            if (LAppDefine.DEBUG_LOG)
                Debug.Log("点击胸部");
            StartRandomMotion(TAP_CHEST, 2, true);

        }
        else if (HitTest("body", x, y))
        {
            if (dontTouchTip())
            {
                //提示未开放
                return true;
            }
            if (LAppDefine.DEBUG_LOG)
                Debug.Log("点击下半身");
            if (PanelMaid.instance)
            {
                PanelMaid.instance.ShowTalkInfo(1);
            }
            StartRandomMotion(TAP_BODY, 2, true);
        }



        return true;
    }

    public override string IsTouchModule(float x, float y)
    {
        // Body is tested first here but last in TapEvent, so a point inside both the body and head
        // areas reports body here yet plays the head motion on tap.
        if (HitTest("body", x, y))
        {
            return "body";
        }
        else if (HitTest("chest", x, y))
        {
            return "chest";
        }

        else if (HitTest("head", x, y))
        {
            return "head";
        }
        else if (HitTest("hair", x, y))
        {
            return "hair";
        }

        return string.Empty;
    }

    bool dontTouch()
    {
        // A null vo leaves touches open; only a set vo with lv below 1 blocks them.
        if (vo != null && vo.lv < 1)
        {
            return true;
        }
        return false;
    }
    bool dontTouchTip()
    {
        if (dontTouch())
        {
            // Shows the text Language.Get returns for key 31046 through DataPort.tip.ViewSys, then
            // reports the block so callers stop.
            DataPort.tip.ViewSys(Language.Get(31046, null, '#'), false);
            return true;
        }
        return false;
    }
}
