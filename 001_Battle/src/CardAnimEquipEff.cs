/*
 * Runs the equipment draw result screen. setData copies the drawn items, sorts them by quality,
 * picks single or multi-cell mode and swaps the action buttons for a skip button. Animation events
 * then reach playShowEquipBox and openBoxFirst, which start each cell's reveal, and each cell
 * reports back through CellCB so the buttons can return. onClickSkip jumps straight to the final
 * state, and chouAgain clears the cells and replays the animations for a new draw. The static
 * instance is set in Start and cleared in OnDestroy, so chouAgain returns false once the screen is
 * gone.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class CardAnimEquipEff : MonoBehaviour {

    [SerializeField]
    private GameObject btns;
    [SerializeField]
    private Button btn_skip;
    [SerializeField]
    private GameObject tensParent;
    [SerializeField]
    private CardEquip_Cell cellTenRes;
    private List<CardEquip_Cell> cellTenArrs;
    [SerializeField]
    private CardEquip_Cell cellOne;
    [SerializeField]
    private Animator fx_get;
    private static string cacheKey = "loadHeroCard";
    private CardAnimCtrl cardAnimCtrl;
    private bool isTen =false;
    public static CardAnimEquipEff instance;
    private Action againFunc;

    private List<Base_equip> oldList;
    private List<Base_equip> listData;
    /// <summary>
    /// Counts cell callbacks in multi-cell mode; setData resets it to zero for each draw.
    /// </summary>
    private int showNum;
    void Awake()
    {
        MasterAudio.StopAllPlaylists();
        btn_skip.gameObject.SetActive(false);
        // setData plays this same state again, so each new draw starts from it.
        fx_get.PlayInFixedTime("恭喜你获得不可见", 0, 0);
    }

    // Use this for initialization
    void Start () {
        instance = this;
        cardAnimCtrl = GetComponent<CardAnimCtrl>();
        CardAnimManager.instance.playSound("ChouCardBGM", true);
    }

    private void delayPlaySound()
    {
        CardAnimManager.instance.playSound("ChouCardBGM", true);
    }
    public void setData(List<Base_equip> _list, Action _againFunc)
    {
        if (_list == null) return;
        // oldList keeps the caller's list; listData is a new list that softPass sorts, so the
        // caller's list order is left as it was.
        this.oldList = _list;
        this.listData = new List<Base_equip>();
        this.listData.AddRange(oldList);
        softPass(this.listData);
        this.againFunc = _againFunc;

        isTen = false;
        showNum = 0;
        // One item uses cellOne. Two or more use scene cells found by name under tensParent's
        // parent: cellparent, then cellparent (1), cellparent (2) and so on, so a draw of 3 looks
        // up three cells.
        if (_list.Count >1)
        {
            // Cells are looked up again whenever a draw has more items than the current list.
            if (cellTenArrs == null || cellTenArrs.Count < _list.Count)
            {
                this.cellTenArrs = new List<CardEquip_Cell>();
                CardEquip_Cell cell = null;
                string cellparent = "cellparent";
                for (int i = 0; i < _list.Count; i++)
                {
                    if (i > 0)
                    {
                        cellparent = "cellparent (" + i + ")";
                    }
                    cell = tensParent.transform.parent.Find(cellparent).gameObject.GetComponent<CardEquip_Cell>();
                    cellTenArrs.Add(cell);
                }
            }
            isTen = true;
        }

        fx_get.PlayInFixedTime("恭喜你获得不可见", 0, 0);
        btns.gameObject.SetActive(false);
        btn_skip.gameObject.SetActive(true);
        CardAnimManager.instance.playSound("ChouCardStart", false);
    }

    public void playShowEquipBox()
    {
        cardAnimCtrl.playShowEquipBox();
    }

    public void openBoxFirst()
    {
        btn_skip.gameObject.SetActive(false);
        showCell();
    }
    private void showCell()
    {
        fx_get.PlayInFixedTime("恭喜你获得", 0, 0);
        if (isTen)
        {
            for (int i = 0; i < listData.Count; i++)
            {
                // Reveals are staggered by 0.3 seconds per index, with 0.5 passed for indices 0 to
                // 5 and 0.4 after that; index 7 gets 0.4 and a 2.1 second start.
                cellTenArrs[i].setDataOpenEff(listData[i],i <=5?0.5f:0.4f, i * 0.3f,CellCB);
            }
        }
        else
        {
            // A single draw shows listData[0], its only item.
            cellOne.setDataOpenEff(listData[0], 0.4f, 0, CellCB);
        }
    }

    /// <summary>
    /// 显示隐藏点击框
    /// </summary>
    /// <param name="_isShow"></param>
    public void showHideEff(bool _isShow)
    {
        if (isTen)
        {
            // Returns quietly before setData has run, when there is no data or no cell list yet.
            if (listData == null || cellTenArrs == null)
            {
                return;
            }
            for (int i = 0; i < listData.Count; i++)
            {
                cellTenArrs[i].setEffShow(_isShow);
            }
        }
        else
        {
            if (listData == null || cellOne == null)
            {
                return;
            }
           
            cellOne.setEffShow(_isShow);
        }
    }

    void CellCB()
    {
        if (isTen)
        {
            this.showNum++;
            // The buttons come back once every drawn item's cell has called back.
            if (showNum >= listData.Count)
            {
                this.btns.gameObject.SetActive(true);
            }
        }
        else
        {
            btns.gameObject.SetActive(true);
        }
    }
    public void onClickAgain()
    {
        if (this.againFunc != null)
        {
            this.againFunc();
        }
    }

    public void onClickBack()
    {
        if (CardAnimManager.instance)
        {
            CardAnimManager.instance.Close();
        }

        DataPort.titleRecevie.Open();
        DataPort.titleRecevie.NextStep();
    }

    public void onClickSkip()
    {
        // Skipping stops the card sound bus, forces the final animator states and fills the cells
        // through setData instead of the reveal, then shows the buttons here without waiting for
        // CellCB.
        fx_get.PlayInFixedTime("恭喜你获得", 0, 0);
        MasterAudio.StopBus("card");
        cardAnimCtrl.skipAnimEquip();
        if (isTen)
        {
            for (int i = 0; i < listData.Count; i++)
            {
                cellTenArrs[i].clear();
                cellTenArrs[i].setData(listData[i]);
            }
        }
        else
        {
            cellOne.clear();
            cellOne.setData(listData[0]);
        }

        btns.gameObject.SetActive(true);
        btn_skip.gameObject.SetActive(false);
    }


    /// <summary>
    /// Bubble sort into descending quality. Each pass walks from the end toward i and swaps
    /// neighbours where the earlier item has the lower quality, so 2,5,3 becomes 5,3,2. Because
    /// only a strict less-than swaps, equal qualities keep their order.
    /// </summary>
    void softPass(List<Base_equip> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            for (int j = list.Count - 1; j > i; j--)
            {
                if (list[j-1].quality < list[j].quality)
                {
                    Base_equip vo = list[j - 1];
                    list[j -1] = list[j];
                    list[j] = vo;
                }
            }
        }
    }

    public bool chouAgain(List<Base_equip> _list, Action _againFunc)
    {
        if (instance)
        {
            MasterAudio.StopBus("card");
            // Cells are cleared using the previous draw's mode before setData sets isTen for the
            // new list.
            if (isTen)
            {
                for (int i = 0; i < cellTenArrs.Count; i++)
                {
                    cellTenArrs[i].clear();
                }
            }
            else
            {
                cellOne.clear();
            }
            instance.cardAnimCtrl.playAgainEquip();
            instance.setData(_list, _againFunc);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Leaving the screen stops the card bus, drops the static instance so chouAgain returns false,
    /// and hands audio back to MainController when it exists.
    /// </summary>
    void OnDestroy() {
        MasterAudio.StopBus("card");
        instance = null;
        if (MainController.instance)
        {
            MainController.instance.setAudio();
        }
    }
}
