/*
 * Shows one reward as a floating tip. setData fills a CommonCell and the amount from the reward
 * string. moveup tweens the panel up by 320 over 2.2 s, and iTween then calls MoveUpEnd by name.
 * MoveUpEnd fades CanvasGroup alpha from 1 to 0 through it_update. ValueUpEnd hands the tip to
 * onTweenComplete.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;

public class Tip : MonoBehaviour
{
    [SerializeField]
    Text txtNum;
    [SerializeField]
    Transform imgAwards;
    [SerializeField]
    Image Bg;

    CommonCell cell;

    [SerializeField]
    Text txtGain;

    [SerializeField]
    GameObject main; //透明度

    bool isDestroyed;

    public System.Action<Tip> onTweenComplete;

    public void setData(string value)
    {
        txtGain.text = Language.Get(146);

        CommonCellData cData = new CommonCellData(value);
        cData.hideNum = true;
        cData.hideLv = true;
        try
        {
            // If cell creation throws, the raw value is reported and the amount is still shown.
            cell = CommonCell.Create(imgAwards, cData);
        }
        catch
        {
            Server.SocketServer.ReportErr("Tip奖励:" + value);
        }
        txtNum.text = Func.Obj2StringNumber(cData.num, -1);
    }

    public void moveup(float posY = 0f)
    {
        Hashtable _local_33 = new Hashtable();
        _local_33 = new Hashtable();
        _local_33.Add("time", 2.2f);
        _local_33.Add("islocal", true);
        _local_33.Add("y", posY + 320);
        // iTween finds the callbacks by name on this gameObject, so renaming MoveUpEnd, it_update
        // or ValueUpEnd breaks the chain.
        _local_33.Add("oncompletetarget", gameObject);
        _local_33.Add("oncomplete", "MoveUpEnd");
        iTween.MoveTo(main, _local_33);
    }

    private void MoveUpEnd()
    {
        Hashtable _local_33 = new Hashtable();
        _local_33.Clear();
        _local_33.Add("from", 1.0f);
        _local_33.Add("to", 0.0f);
        _local_33.Add("time", 0.5f);
        _local_33.Add("onupdate", "it_update");
        _local_33.Add("onupdatetarget", gameObject);
        _local_33.Add("oncompletetarget", gameObject);
        _local_33.Add("oncomplete", "ValueUpEnd");
        iTween.ValueTo(main, _local_33);
    }


    private void ValueUpEnd()
    {
        if (onTweenComplete != null)
        {
            onTweenComplete(this);
        }
    }
    private void it_update(float alpha)
    {
        // Requires a CanvasGroup on this gameObject; it is looked up on every update.
        gameObject.GetComponent<CanvasGroup>().alpha = alpha;
    }

    void OnDestroy()
    {
        // Releases the cell and drops the callback.
        if (cell != null)
        {
            cell.Clear();
        }
        cell = null;
        onTweenComplete = null;
    }
}
