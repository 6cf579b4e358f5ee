/*
 * Places a row of reward boxes along a progress slider and passes their clicks on. SetData takes
 * awards split on '|' and thresholds and statuses split on ',', or ready-made arrays, and then
 * calls UpdateUI. UpdateUI reuses or creates one cell per award and places each one at its
 * threshold's share of the last threshold across the width. It gives each cell its data and sets
 * the slider fill to curNum over the last threshold, capped at 1. Cell clicks reach
 * OnClickCallback with the cell index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SliderBoxsController : MonoBehaviour
{
    [SerializeField]
    private UISliderController slider;

    [SerializeField]
    private SliderBoxsCell prefabCell;

    private string[] awards;

    private string[] conditionsNum;

    private string[] status;

    private int curNum;

    public Action<int> OnClickCallback;

    private List<SliderBoxsCell> sliderBoxsCellList = new List<SliderBoxsCell>();

    private float curWidth;

    private void Awake()
    {
        // The width is read once in Awake, so later resizing does not change the layout.
        curWidth = transform.rectTransform().rect.width;
    }

    public void SetData(string _awards, string _conditionsNum, string _status, int _curNum)
    {
        awards = _awards.ToArray('|', true, true);
        conditionsNum = _conditionsNum.ToArray(',', true, true);
        status = _status.ToArray(',', true, true);
        curNum = _curNum;
        UpdateUI();
    }

    public void SetData(string[] _awards, string[] _conditionsNum, string[] _status, int _curNum)
    {
        awards = _awards;
        conditionsNum = _conditionsNum;
        status = _status;
        curNum = _curNum;
        UpdateUI();
    }

    public void UpdateUI()
    {
        // conditionsNum and status need at least as many entries as awards, since the loop indexes
        // all three by i.
        int i = 0, size = awards.Length;
        for (; i < size; i++)
        {
            if(sliderBoxsCellList.Count <= i)
            {
                SliderBoxsCell item = UnityEngine.Object.Instantiate(prefabCell);
                item.transform.SetParent(this.transform, false);
                sliderBoxsCellList.Add(item);
            }

            float caODis = 0f;
            if (i == size - 1)
            {
                caODis = curWidth;
            }
            else
            {
                // With thresholds 10, 20 and 40 and a width of 400, the first box is at 0.25 × 400
                // − 200 = −100 and the last at 200, centred on the controller.
                float p = float.Parse(conditionsNum[i]) / float.Parse(conditionsNum[size - 1]);
                caODis = p * curWidth;
            }


            sliderBoxsCellList[i].rectTransform().SetAnchorPositionX(caODis - curWidth * 0.5f);
            sliderBoxsCellList[i].SetContent(awards[i], conditionsNum[i], status[i], curNum, i);
            sliderBoxsCellList[i].OnClickCallback = OnClick;
        }

        float v = curNum / float.Parse(conditionsNum[conditionsNum.Length - 1]);
        v = v > 1 ? 1 : v;

        slider.fillAmount = v;
    }

    private void OnClick(int obj)
    {
        if (OnClickCallback != null)
        {
            OnClickCallback.Invoke(obj);
        }
    }

    private void OnDestroy()
    {

    }
}
