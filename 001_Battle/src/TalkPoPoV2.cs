/*
 * Keeps a short stack of dialogue bubbles. A new bubble pushes the one before it back: that bubble
 * is redrawn lower in the sibling order and slides down to y -64.5 while its mask fades. Each
 * bubble's move-end callback is cellTweenEnd, which destroys the oldest bubble once three are
 * held. isCandNext lets the caller advance only when every bubble has finished typing and fading.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TalkPoPoV2 : MonoBehaviour
{
    [SerializeField] GameObject cellRes;
    List<TalkPoPoCellV2> list = new List<TalkPoPoCellV2>();

    // Awake is called before Update
    void Awake()
    {
        cellRes.gameObject.SetActive(false);
    }

    public void addOneData(bool isLeft, string _name, string str)
    {
        // With exactly one bubble shown, that bubble slides back before the new one is added; with
        // three after the add, the middle one slides back.
        if (list.Count == 1)
        {
            TalkPoPoCellV2 cell = list[0];
            cell.transform.SetSiblingIndex(cell.transform.parent.GetSiblingIndex());
            cell.HideMoveTo(new Vector2(cell.transform.localPosition.x, -64.5f), 0.4f);
        }
        GameObject obj = GameObject.Instantiate(cellRes);
        obj.gameObject.SetActive(true);
        obj.transform.SetParent(this.transform, false);
        TalkPoPoCellV2 talkCell = obj.GetComponent<TalkPoPoCellV2>();
        // No typing-end callback is passed; only the end of the move is tracked, to trim the
        // stack.
        talkCell.setText(_name, str, isLeft, null, cellTweenEnd);
        list.Add(talkCell);
        if (list.Count == 3)
        {
            TalkPoPoCellV2 cell = list[1];
            cell.transform.SetSiblingIndex(cell.transform.parent.GetSiblingIndex());
            cell.HideMoveTo(new Vector2(cell.transform.localPosition.x, -64.5f), 0.4f);
        }
    }

    public bool isCandNext()
    {
        // An empty list gives true, because the loop does not run and the last element is never
        // read.
        bool b = true;
        for (int i = 0, max = list.Count; i < max; i++)
        {
            if (!list[i].isCanNext())
            {
                b = false;
                break;
            }
        }

        if (!b)
        {
            // When not every bubble is ready and the newest has finished fading in, a click is
            // passed to it, so typing moves on without a separate tap.
            if (list[list.Count - 1].isAlphaEnd)
            {
                list[list.Count - 1].OnClickNext();
            }
        }
        return b;
    }

    public void OnClickNext()
    {
        if (list.Count == 0) { return; }
        list[list.Count - 1].OnClickNext();
    }

    void cellTweenEnd()
    {
        // Each bubble's move end runs this, but the oldest is removed only while three are held,
        // which brings the stack back to two.
        if (list.Count >= 3)
        {
            GameObject.Destroy(list[0].gameObject);
            list.RemoveAt(0);
        }
    }

    public void resetAll()
    {
        if (list == null) { return; }
        for (int i = 0, max = list.Count; i < max; i++)
        {
            GameObject.Destroy(list[i].gameObject);
        }
        list.Clear();
    }

    private void setLayout(TalkPoPoCell cell)
    {
        return;
    }

    void setMoveY()
    {
        return;
    }
}
