/*
 * Box cell variant that shows one award. It reads its claimed state from
 * DataPort.user.data.sevenGet at the cell index rather than from the status argument. The cell
 * glows when reachable and unclaimed, and a click shows the item tip when it is not.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderBoxsCellCrazy : SliderBoxsCell
{
    [SerializeField] private GameObject commonCellObj;
    [SerializeField] private GameObject completeObj;
    [SerializeField] private Animator animatorCrazy;
    [SerializeField] private Image itemBg;
    [SerializeField] private Image itemBg1;   //领取特效框
    private CommonCell commonCell;
    private int curStatus;
    public override void SetContent(string _awards, string _conditionsNum, string _status, int _curNum, int _index)
    {
        base.SetContent(_awards, _conditionsNum, _status, _curNum, _index);
        // The CommonCell and its click subscription are created once; later calls only swap its
        // data.
        if (commonCell == null)
        {
            commonCell = CommonCell.Create(commonCellObj.transform);
            commonCell.onPointerClick += OnClickRole;
        }
        commonCell.Data = new CommonCellData(_awards);

        curStatus = int.Parse(DataPort.user.data.sevenGet[_index]);
        // The visuals are reset before the state check, so a refilled cell drops an earlier glow
        // or mark.
        animatorCrazy.enabled = false;
        completeObj.SetActive(false);
        itemBg1.gameObject.SetActive(false);
        if (curStatus == 1)
        {
            completeObj.SetActive(true);
        }
        else if (int.Parse(conditionsNum) <= curNum)
        {
            // For example, conditionsNum "5", curNum 7 and a sevenGet entry of 0 turn on the
            // animator and the highlight frame.
            animatorCrazy.enabled = true;
            itemBg1.gameObject.SetActive(true);
        }
    }

    private void OnClickRole(CommonCell obj)
    {
        OnClick();
    }

    public override void OnClick()
    {
        // A click on an unreachable or already claimed box only shows the item tip; otherwise the
        // index goes to OnClickCallback.
        if (int.Parse(conditionsNum) > curNum || curStatus == 1)
        {
            DataPort.tip.ViewData(commonCell.Data.originData, null);
            return;
        }

        if (OnClickCallback != null)
        {
            OnClickCallback(index);
        }
    }

    void OnDestroy()
    {
        if (commonCell != null)
        {
            commonCell.onPointerClick -= OnClickRole;
            commonCell.Clear();
        }
        commonCell = null;
    }
}
