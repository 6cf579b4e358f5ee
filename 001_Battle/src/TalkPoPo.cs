/*
 * Builds a scrolling chat log of text bubbles. addOneData clones the hidden cell template into
 * contMove, and each bubble measures itself over the next frames before calling setLayout.
 * setLayout stacks the bubble below its earlier siblings with a 10-unit gap and aligns it to the
 * left or right edge. setMoveY then scrolls contMove up so the newest bubble stays inside the
 * mask.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TalkPoPo : MonoBehaviour
{
    [SerializeField] TalkPoPoCell cellRes;
    [SerializeField] GameObject mask;
    [SerializeField] GameObject contMove;

    List<TalkPoPoCell> list = new List<TalkPoPoCell>();

    // Awake is called before Update
    void Awake()
    {
        // The template stays hidden; only the clones made in addOneData are switched on.
        cellRes.gameObject.SetActive(false);
    }

    public void addOneData(bool isLeft,string str)
    {
        TalkPoPoCell talkCell = Instantiate(cellRes);
        talkCell.gameObject.SetActive(true);
        talkCell.transform.SetParent(contMove.transform, false);
        // Layout happens later, in setLayout, which the cell calls only after it has sized itself.
        talkCell.setText(str, this.setLayout, isLeft);
    }

    private void setLayout(TalkPoPoCell cell)
    {
        float y = 0;
        // Sums every child placed before the cell being placed, so y is where the new
        // bubble starts. Example: two earlier bubbles 50 and 70 high give y = 140.
        for (int i = 0, max = cell.transform.GetSiblingIndex(); i < max; i++)
        {
            y += contMove.transform.GetChild(i).GetComponent<RectTransform>().sizeDelta.y + 10;
        }

        // A left bubble is inset by the pointer width. A right bubble is placed flush right: a
        // container 600 wide with a bubble of 200 and a pointer of 20 gives x = 380.
        if (cell.isLeft)
            cell.GetComponent<RectTransform>().anchoredPosition = new Vector2(cell.swidth, -y);
        else
            cell.GetComponent<RectTransform>().anchoredPosition = new Vector2(contMove.GetComponent<RectTransform>().sizeDelta.x - cell.GetComponent<RectTransform>().sizeDelta.x - cell.swidth, -y);
        setMoveY();
        print("height" + (-y));
        list.Add(cell);
    }

    void setMoveY()
    {
        float y = 0;
        // The total counts every child with its 10-unit gap. Example: a total of 500 in a mask 400
        // high moves contMove up by 100; if the total fits, the position is left as it is.
        for (int i = 0; i < contMove.transform.childCount; i++)
        {
            y += contMove.transform.GetChild(i).GetComponent<RectTransform>().sizeDelta.y + 10;
        }
        if (y > mask.GetComponent<RectTransform>().sizeDelta.y)
        {
            Vector2 v = contMove.GetComponent<RectTransform>().anchoredPosition;
            float nexty = y - mask.GetComponent<RectTransform>().sizeDelta.y;
            contMove.GetComponent<RectTransform>().anchoredPosition = new Vector2(v.x, nexty);

        }
    }
}
