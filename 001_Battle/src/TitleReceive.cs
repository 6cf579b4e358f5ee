/*
 * Queues titles the player has just earned and shows them one at a time in the "TipTitle" popup.
 * AddVo adds items and skips ids already waiting. NextStep takes the oldest item, but only after
 * setRun(true) and while no popup is open. Closing the popup clears the open flag and reports the
 * title to the server; the next title waits for another NextStep call.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class TitleReceive
{
    /// <summary>
    /// NextStep does nothing while this is false, so callers can hold back popups until
    /// setRun(true).
    /// </summary>
    private bool _isRunning = false;
    static TitleReceive instance;
    /// <summary>
    /// True from Open until the popup reaches its Hide state, which keeps a single popup on screen.
    /// </summary>
    private bool _isOpenView = false;
    private bool _isInit = false;

    private List<TitleReceiveVo> _listVo = new List<TitleReceiveVo>();
    public TitleReceive()
    {
        _isInit = true;
    }

    public void AddVo(TitleReceiveVo trvo)
    {
        // Only ids still waiting are checked, so an id that was already taken and shown can be
        // queued again.
        int index = _listVo.FindIndex((d) =>
        {
            return trvo.id == d.id;
        });
        if(index == -1)
        {
            _listVo.Add(trvo);
        }
    }

    #region static 构造
    /// <summary>
    /// Creates one shared instance on first call. clearInstance empties its queue but keeps the
    /// instance and its flags.
    /// </summary>
    public static TitleReceive getInstance()
    {
        if(instance == null)
        {
            instance = new TitleReceive();
        }
        return instance;
    }
    #endregion
    /// <summary>
    /// Returns _isInit, which the constructor sets to true, so it is true for any created instance.
    /// </summary>
    public bool IsOpen()
    {
        return _isInit;
    }

    public void setRun(bool value)
    {
        _isRunning = value;
    }
    
    /// <summary>
    /// Removes and returns the head of the queue, or returns null when the queue is empty.
    /// </summary>
    public TitleReceiveVo GetVo()
    {
        TitleReceiveVo tr = null;
        if (_listVo != null && _listVo.Count > 0)
        {
            tr = _listVo[0];
            _listVo.RemoveAt(0);
        }
        return tr;
    }

    public void NextStep()
    {
        if(_isRunning == false || _isOpenView == true)
        {
            return;
        }
        if(isHasVo() == false)
        {
            return;
        }
        var vo = GetVo();
        if(vo != null)
        {
            _isOpenView = true;
            Open(vo);
        }
    }

    private void Open(TitleReceiveVo vo)
    {
        // The view is loaded on the front canvas with the vo as its data. The Hide listener is
        // attached in the load callback, once the view object exists.
        UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "TipTitle", ViewState.Show, vo, true, false, false, delegate (GameObject o)
        {
            var view = o.GetComponent<UIView>();
            // When the popup reaches its Hide state, the open flag is cleared and the server is told the
            // title was received. The next NextStep call can then show another title.
            view.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(() =>
            {
                JsonData jd = new JsonData();
                jd["tid"] = vo.id;
                _isOpenView = false;
                // On reply, the title's Base_title is found by id. Type 1 raises OnReceiveTitle
                // with "role/property/title", type 2 with "menu/title/flower", each with 1; other
                // types raise nothing.
                SocketController.api("Title.UpdateGetStatus", jd, delegate (JsonData na)
                {
                    if(DataPort.title.OnReceiveTitle != null)
                    {
                        Base_title bt = DataPort.title.GetBaseTitle.Find((dd) =>
                        {
                            return dd.id == vo.id;
                        });
                        if(bt.type == 1)
                        {
                            DataPort.title.OnReceiveTitle("role/property/title", 1);
                        }
                        else if(bt.type == 2)
                        {
                            DataPort.title.OnReceiveTitle("menu/title/flower", 1);
                        }
                    }
                });
            });
        });
    }

    public void clearInstance()
    {
        clearAll();
    }

    private void clearAll()
    {
        if (_listVo != null)
        {
            _listVo.Clear();
        }

    }

    public bool isHasVo()
    {
        return _listVo.Count > 0;
    }

    public List<TitleReceiveVo> GetTitleReceiveVo
    {
        get { return _listVo; }
    }
}
