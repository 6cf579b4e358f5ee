/*
 * Central per-tag registry that the drag classes report to. Each tag maps to a FollowObjVoSetting
 * holding an isProcessing flag and optional callbacks; spawners, resources and targets call the
 * static methods here, which look up the setting by the object's tag and invoke the matching
 * callback. Tags without a setting are ignored: callbacks are skipped and the processing flag
 * stays false.
 */
using System.Collections.Generic;
using UnityEngine;

public class FollowObjVoSetting
{
    /// <summary>
    /// True while an object of this tag is being dragged; one flag per tag, so all objects of that
    /// tag share it.
    /// </summary>
    public bool isProcessing;

    public System.Action<FollowObjDrag, FollowObjRes> onNewRes;
    public System.Action<FollowObjRes> onBeginDragRes;
    public System.Action<FollowObjTarget, FollowObjRes> onPutRes;
    public System.Action<FollowObjRes, FollowObjRes> onReplaceRes;
    public System.Action<FollowObjRes> onRemoveRes;
    public System.Action<FollowObjRes, bool> onCancelRes;
    public System.Action<FollowObjRes> onClickRes;
}

public class FollowObjVo
{
    /// <summary>
    /// Holds at most one setting per tag.
    /// </summary>
    public static Dictionary<int, FollowObjVoSetting> settings = new Dictionary<int, FollowObjVoSetting>();

    public static void AddSetting(int tag, FollowObjVoSetting setting)
    {
        // Replaces any setting already registered for the tag.
        settings[tag] = setting;
    }

    public static void RemoveSetting(int tag)
    {
        settings.Remove(tag);
    }

    public static bool IsProcessing(int tag)
    {
        if (settings.ContainsKey(tag))
        {
            return settings[tag].isProcessing;
        }

        return false;
    }

    /// <summary>
    /// Has no effect for unregistered tags, so IsProcessing keeps returning false and dragged
    /// objects of that tag never move.
    /// </summary>
    public static void SetProcessing(int tag, bool processing)
    {
        if (settings.ContainsKey(tag))
        {
            settings[tag].isProcessing = processing;
        }
    }

    public static void NewResource(FollowObjDrag drag, FollowObjRes res)
    {
        if (settings.ContainsKey(res.tag))
        {
            FollowObjVoSetting s = settings[res.tag];

            if (s.onNewRes != null)
            {
                s.onNewRes(drag, res);
            }
        }
    }

    public static void BeginDragResource(FollowObjRes res)
    {
        if (settings.ContainsKey(res.tag))
        {
            FollowObjVoSetting s = settings[res.tag];

            if (s.onBeginDragRes != null)
            {
                s.onBeginDragRes(res);
            }
        }
    }

    public static void PutResource(FollowObjTarget fromTarget, FollowObjRes res)
    {
        if (settings.ContainsKey(res.tag))
        {
            FollowObjVoSetting s = settings[res.tag];

            if (s.onPutRes != null)
            {
                s.onPutRes(fromTarget, res);
            }
        }
    }

    /// <summary>
    /// Looked up by from's tag; from is the incoming object and to the one it displaced.
    /// </summary>
    public static void ReplaceResource(FollowObjRes from, FollowObjRes to)
    {
        if (settings.ContainsKey(from.tag))
        {
            FollowObjVoSetting s = settings[from.tag];

            if (s.onReplaceRes != null)
            {
                s.onReplaceRes(from, to);
            }
        }
    }

    public static void RemoveResource(FollowObjRes res)
    {
        if (settings.ContainsKey(res.tag))
        {
            FollowObjVoSetting s = settings[res.tag];

            if (s.onRemoveRes != null)
            {
                s.onRemoveRes(res);
            }
        }
    }

    /// <summary>
    /// forceCancel is true when a drop was refused or a locked object snapped back, false when an
    /// object was dropped on its own slot.
    /// </summary>
    public static void CancelResource(FollowObjRes res, bool forceCancel)
    {
        if (settings.ContainsKey(res.tag))
        {
            FollowObjVoSetting s = settings[res.tag];

            if (s.onCancelRes != null)
            {
                s.onCancelRes(res, forceCancel);
            }
        }
    }

    public static void ClickResource(FollowObjRes res)
    {
        if (settings.ContainsKey(res.tag))
        {
            FollowObjVoSetting s = settings[res.tag];

            if (s.onClickRes != null)
            {
                s.onClickRes(res);
            }
        }
    }

}
