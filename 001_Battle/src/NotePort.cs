/*
 * Holds base_note rows for the scrolling notice and drives the Note UI singleton. Load merges
 * server rows into the list by id, and GetData turns them into "title content" strings. Text
 * reaches Note only while its singleton is valid. Open loads and instantiates the Note prefab from
 * an asset bundle when no valid singleton exists yet.
 */
using System.Collections.Generic;
using LitJson;
using M;
using DB;
using UnityEngine;

/// <summary>
/// 跑马灯数据
/// </summary>
public class NotePort : IPort
{
    private List<Base_note> _listBaseNote;
    public bool isEnteredFirstLogin = false;

    /// <summary>
    /// Note's lists and timer are static, so constructing a port clears them for every Note
    /// instance.
    /// </summary>
    public NotePort()
    {
        Note.listData = new List<string>();
        Note.listWait = new List<string>();
        Note.listTmp = new List<string>();
        Note.nextTime = 0;
    }

#region 数据处理

    /// <summary>
    /// base_note
    /// 从服务器获取的数据Load到前端，用于填充前端base_note表
    /// </summary>
    /// <param name="jd"></param>
    public void Load(JsonData jd)
    {
        if (jd.IsArray)
        {
            for (int i = 0; i < jd.Count; i++)
            {
                Base_note bn = convertToBase_note(jd[i]);
                // Upsert by id: a row with a known id replaces the old one in place, otherwise it
                // is appended. A non-array jd is ignored.
                var pos = GetListBaseNote.FindIndex(d => d.id == bn.id);
                if (pos != -1)
                {
                    GetListBaseNote[pos] = bn;
                }
                else
                {
                    GetListBaseNote.Add(bn);
                }
            }
        }
        else
        {
        }
    }

    ~NotePort()
    {
    }

    /// base_note 
    /// 获取跑马灯本地表数据
    public List<Base_note> GetListBaseNote
    {
        get
        {
            if (_listBaseNote == null)
            {
                _listBaseNote = new List<Base_note>();
            }
            return _listBaseNote;
        }
    }

    private Base_note convertToBase_note(JsonData jd)
    {
        // Each field is cast directly, so the JSON value must already have the matching type, such
        // as a bool for isSwitch.
        return new Base_note()
        {
            id = (int)jd["id"],
            title = (string)jd["title"],
            content = (string)jd["content"],
            breakTime = (int)jd["breakTime"],
            time_s = (int)jd["time_s"],
            time_e = (int)jd["time_e"],
            date_s = (string)jd["date_s"],
            date_e = (string)jd["date_e"],
            isSwitch = (bool)jd["isSwitch"],
        };
    }
    #endregion

    #region 控制

    /// <summary>
    /// 加入跑马灯内容
    /// </summary>
    /// <param name="data"></param>
    public void AddNote(string data)
    {
        // Text sent while no valid Note exists is dropped, not queued.
        if (BaseISingleton<Note>.IsValid())
        {
            BaseISingleton<Note>.I.AddNoteData(data);
        }
    }

    public void AddNote(JsonData data)
    {
        if (BaseISingleton<Note>.IsValid())
        {
            // The explicit cast expects a JSON string value.
            BaseISingleton<Note>.I.AddNoteData((string)data);
        }
    }

    public void OpenNote()
    {
        if (OpenFunc.IsOpen(BtnFuncCellType.p跑马灯))
        {
            Open();
        }
    }

    /// <summary>
    /// 创建或者显示
    /// </summary>
    public void Open()
    {
        if (!BaseISingleton<Note>.IsValid())
        {
            // The prefab arrives asynchronously. The copy is parented to the main canvas without
            // keeping world position and moved to sibling index 0, so it draws beneath the
            // canvas's other children.
            AppLoad.LoadAsset("town/ui", "Note",
                () =>
                {
                    Note note = LoadManager.GetBundleAsset<GameObject>("town/ui", "Note").GetComponent<Note>();
                    note = UnityEngine.Object.Instantiate<Note>(note);
                    note.transform.SetParent(UIController.instance.canvasMain.transform, false);
                    note.transform.SetSiblingIndex(0);
                });
        }
        else
        {
            // A valid singleton with no NoteInstance is left as it is.
            if (Note.NoteInstance != null)
            {
                View(true);
            }
        }
    }

    public List<string> GetData()
    {
        List<string> list = new List<string>();
        foreach (Base_note item in GetListBaseNote)
        {
            // Title "A" and content "B" give "A B".
            list.Add(item.title + " " + item.content);
        }
        return list;
    }
    /// <summary>
    /// 显示隐藏ui上的正文  只有父节点有正文
    /// </summary>
    /// <param name="view"></param>
    public void ViewContainer(bool view)
    {
        if (BaseISingleton<Note>.IsValid() && Note.NoteInstance != null)
        {
            BaseISingleton<Note>.I.ViewContainer(view);
        }
    }

    /// <summary>
    /// 这会显示或者隐藏整个节点
    /// </summary>
    /// <param name="view"></param>
    public void View(bool view)
    {
        if (BaseISingleton<Note>.IsValid() && Note.NoteInstance != null)
        {
            BaseISingleton<Note>.I.View(view);
        }
    }
    #endregion

    public void Destroy()
    {
        if (_listBaseNote != null)
        {
            _listBaseNote.Clear();
        }
        // Sets isEnteredFirstLogin to true after clearing the cached rows; Note's static lists are
        // not reset here.
        isEnteredFirstLogin = true;
    }
}
