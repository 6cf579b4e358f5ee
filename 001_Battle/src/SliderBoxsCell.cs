/*
 * Draws one reward box on a progress bar and handles clicks on it. SetContent stores the box data,
 * shows the threshold and picks a sprite from boxStatus, which holds three sprites per box index.
 * A box is claimable when its threshold is at most curNum and its status is 0, and then the open
 * effect shows and the animator runs. OnClick shows the award tip for boxes that are not
 * claimable, and otherwise passes index to OnClickCallback.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SliderBoxsCell : MonoBehaviour
{
    [SerializeField]
    private Text txtNum;

    [SerializeField]
    private Image imgIcon;

    [SerializeField]
    private Animator animator;

    [SerializeField]
    private Sprite[] boxStatus;

    [SerializeField]
    private GameObject fxOpens;

    protected string awards;
    protected string conditionsNum;
    protected string status;
    protected int curNum;
    protected int index;

    public System.Action<int> OnClickCallback;

    public virtual void SetContent(string _awards, string _conditionsNum, string _status, int _curNum, int _index)
    {
        gameObject.SetActive(true);
        awards = _awards;
        conditionsNum = _conditionsNum;
        status = _status;
        index = _index;
        curNum = _curNum;


        txtNum.text = conditionsNum;

        var max = boxStatus.Length;
        if (animator != null)
        {
            // The open animation is set to its first frame and frozen at speed 0. Only a claimable
            // box restarts it at speed 1.
            animator.PlayInFixedTime("baoxiang_open", 0, 0f);
            animator.speed = 0;
        }

        if (fxOpens != null)
        {
            fxOpens.SetActive(false);
        }

        // conditionsNum and status must parse as integers, or int.Parse throws here and in
        // OnClick.
        if (int.Parse(conditionsNum) <= curNum && int.Parse(status) == 0)
        {
            if (fxOpens != null)
            {
                fxOpens.SetActive(true);
            }
            if (animator != null)
            {
                animator.GetComponent<Animator>().speed = 1;
            }

            if (max > 0)
            {
                // For index 2, a claimable box uses boxStatus[7], status 1 uses [8], and any other
                // case uses [6].
                imgIcon.sprite = boxStatus[1 + index * 3];
                imgIcon.SetNativeSize();
            }
            
        }
        else if (int.Parse(conditionsNum) <= curNum && int.Parse(status) == 1)
        {
            if (max > 0)
            {
                imgIcon.sprite = boxStatus[2 + index * 3];
                imgIcon.SetNativeSize();
            }
        }
        else
        {
            if (max > 0)
            {
                imgIcon.sprite = boxStatus[index * 3];
                imgIcon.SetNativeSize();
            }
        }
    }

    public virtual void OnClick()
    {
        if (int.Parse(conditionsNum) > curNum || int.Parse(status) != 0)
        {
            TipAwardBox.Show(awards,Language.Get("dailyTaskTip08"));
            return;
        }

        if (OnClickCallback != null)
        {
            OnClickCallback.Invoke(index);
        }
    }

    private void OnDestroy()
    {
        OnClickCallback = null;
    }
}
