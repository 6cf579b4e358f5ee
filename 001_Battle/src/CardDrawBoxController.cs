/*
 * Cycles through the strings of a CardDrawBoxVo one at a time, showing each in a reused CommonCell
 * with its name. SetData(CardDrawBoxVo) supplies the list, and Play restarts the "ChouTJdel" state
 * from time zero. Each OnAnimationStart call advances currentPosition with wrap-around and
 * displays that entry. It does nothing until a list has been set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CardDrawBoxVo
{
    public List<string> dataList = new List<string>();
}
public class CardDrawBoxController : MonoBehaviour
{
    CardDrawBoxVo Data;
    [SerializeField]
    Transform transCommonCell;
    CommonCell commonCell;
    int currentPosition;
    [SerializeField]
    Animator animatorController;
    [SerializeField]
    Text txt_name;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetData(CardDrawBoxVo vo)
    {
        Data = vo;
    }
    public void SetData(string value)
    {
        
    }
    public void SetData(string[] value)
    {
       
    }

    public void Play()
    {
        animatorController.Play("ChouTJdel", 0, 0);
    }

    public void Reset()
    {
        currentPosition = 0;
    }

    public void OnAnimationStart()
    {
        if (Data == null)
        {
            return;
        }

        // Advance with wrap: with 3 items at position 2, len is 3, so it wraps to 0. After Reset,
        // the first call shows index 1, not 0.
        int len = currentPosition + 1;
        if (len >= Data.dataList.Count) {
            currentPosition = 0;
        }
        else
        {
            currentPosition ++;
        }
        SetCommonCell(Data.dataList[currentPosition]);
        // The name comes from the cell data just built by SetCommonCell, not from the raw list
        // string.
        txt_name.text = commonCell.Data.name;
    }
    void SetCommonCell(string data)
    {
        if (commonCell == null)
        {
            commonCell = CommonCell.Create(transCommonCell);
        }
        var commonCellData = new CommonCellData(data);
        commonCellData.hideLv = true;
        commonCellData.hideNum = true;
        commonCell.Data = commonCellData;
    }

    void OnDestroy()
    {
        if (commonCell != null)
        {
            commonCell.Clear();
        }
    }
}
