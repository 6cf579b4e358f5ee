/*
 * Reward popup that shows at most ten rewards per page. OnBeforeEnter reads the reward list from
 * UIViewPipeline, and setContent reuses or creates cells for the first ten entries. Anything past
 * the tenth is kept in _awards. close and hidden show that remainder as the next page instead of
 * hiding. Only when nothing remains does close hide the view.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tip_Award : MonoBehaviour
{
    [SerializeField]
    GameObject cellParent;

    [SerializeField]
    Transform vessel;

    string _awards;

    List<GameObject> listObj;

    [SerializeField]
    GameObject particles;//粒子

    [SerializeField]
    LanguageLabel txtTip;

    public void OnBeforeEnter()
    {
        display(UIViewPipeline.Get("TipAwardList", false) as string);
    }

    private void display(string awards, bool isUseTweener = true)
    {
        // RemoveEmptyEntries drops blanks, so "a,,b," yields two entries.
        string[] awardList = awards.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
        setContent(awardList);

        DarkTonic.MasterAudio.MasterAudio.PlaySound("GetPrize");
    }

    void setContent(string[] awardList)
    {
        _awards = string.Empty;
        List<string> backAwards = new List<string>();
        // Existing cells are hidden first and shown again only as needed, so a shorter page leaves
        // the extra cells hidden.
        if (listObj != null)
        {
            for (int i = 0; i < listObj.Count; i++)
            {
                listObj[i].gameObject.SetActive(false);
            }

        }
        else
        {
            listObj = new List<GameObject>();
        }
        for (int i = 0; i < awardList.Length; i++)
        {
            // Example: with 13 rewards, entries 0 to 9 fill cells and 10 to 12 go to backAwards
            // for the next page.
            if (i < 10)
            {
                if (i < listObj.Count)
                {
                    listObj[i].GetComponentInChildren<CommonCell>(true).Data = new CommonCellData(awardList[i]);
                    listObj[i].gameObject.SetActive(true);
                }
                else
                {
                    GameObject cell = GameObject.Instantiate(cellParent) as GameObject;
                    cell.SetActive(true);
                    cell.transform.SetParent(vessel, false);

                    CommonCell _commonCell = CommonCell.Create(cell.transform);
                    _commonCell.Data = new CommonCellData(awardList[i]);
                    listObj.Add(cell);
                }
            }
            else
            {
                backAwards.Add(awardList[i]);
            }
        }

        if (backAwards.Count > 0)
        {
            txtTip.text = Language.Get(20007);
            // _awards becomes non-empty here, so the next close or hidden shows the remainder.
            _awards = backAwards.ToArray().ToString(",");
        }
        else
        {
            txtTip.text = Language.Get(12107);
        }
    }

    void OnDisable()
    {

    }

    public void hidden(bool status = true)
    {
        // Unlike close, this never hides the view when nothing remains.
        if (_awards != string.Empty)
        {
            display(_awards, true);
        }
    }

    public void close()
    {
        if (_awards != string.Empty)
        {
            particles.gameObject.SetActive(false);
            particles.gameObject.SetActive(true);

            display(_awards, true);

            return;
        }

        UIViewSwitcher.LoadToState(null, "TipAwardList", ViewState.Hide);
    }

    void OnDestroy()
    {
        if (listObj != null)
        {
            for (int i = 0; i < listObj.Count; i++)
            {
                // Each cell's CommonCell is cleared before the list is dropped.
                listObj[i].GetComponentInChildren<CommonCell>(true).Clear();
            }
            listObj.Clear();
            listObj = null;
        }
    }
}
