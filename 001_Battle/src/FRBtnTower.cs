/*
 * Shows a five-second auto-advance countdown after a tower fight. Init sets the count and hides
 * the object. Reset shows it and starts one-second steps; when the count passes zero, onNextTower
 * fires. A click stops the pending step and fires onCancel instead.
 */
using System.Collections;
using I2.Loc;
using TMPro;
using UnityEngine;

public class FRBtnTower : FRBtn
{
    [SerializeField] private TextMeshProUGUI txtTip;

    private const int TIME_HOLD = 5;
    private int _time;
    public System.Action onNextTower;
    public System.Action onCancel;
    private Coroutine coroNextSecond;

    public override void Init(FightEndVo _vo)
    {
        base.Init(_vo);
        _time = TIME_HOLD;
        gameObject.SetActive(false);
    }

    public override void Reset(FightEndVo _vo)
    {
        base.Reset(_vo);
        gameObject.SetActive(true);
        coroNextSecond = StartCoroutine(NextSecond());
    }

    IEnumerator NextSecond()
    {
        // The label shows 5 down to 0, and the callback fires about six seconds after Reset. Reset
        // does not restore _time; only Init does.
        if (_time < 0) //最后1秒持续会跳转
        {
            OnTimeEnd();
        }
        else
        {
            txtTip.text = Language.Get(44017, new string[] { _time.ToString() }, '#');
            yield return new WaitForSeconds(1);
            _time--;
            coroNextSecond = StartCoroutine(NextSecond());
        }
    }

    void OnTimeEnd()
    {
        gameObject.SetActive(false);
        if (onNextTower != null) onNextTower();
    }

    public void OnClick()
    {
        StopCoroutine(coroNextSecond);
        gameObject.SetActive(false);
        if (onCancel != null) onCancel();
    }

    void OnDestroy()
    {
        // Clearing the callbacks stops this object from holding on to the handlers after it is
        // destroyed.
        onNextTower = null;
        onCancel = null;
    }
}
