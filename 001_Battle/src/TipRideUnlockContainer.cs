/*
 * Hosts the ride-unlock tip: UpdateUI passes its data to a child controller built from
 * obj_prefs[0], and a purchase reported by that child closes the TipRideUnlock UI.
 */
using UnityEngine;

public class TipRideUnlockContainer : UIViewController<TipRideUnlockVo>
{
    [SerializeField]
    GameObject[] obj_prefs; // 0: TipRideUnlock
    [SerializeField]
    RectTransform rect_container;

    TipRideUnlockBaseController tipBase;
    /// <summary>
    /// Built on first access under rect_container and reused afterwards; OnDestroy destroys it
    /// together with this container.
    /// </summary>
    public TipRideUnlockBaseController TipRide
    {
        get
        {
            if (tipBase == null)
            {
                var cc = GameObject.Instantiate(obj_prefs[0]);
                tipBase = cc.GetComponent<TipRideUnlockBaseController>();
                tipBase.transform.SetParent(rect_container, false);
                tipBase.OnActionBought = OnBuyAfter;
            }
            return tipBase;
        }
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        TipRide.Data = Data;
    }

    public void OnBuyAfter(TipRideUnlockVo vo)
    {
        OnClickClose();
    }

    // 关闭TipRideUnlock
    public void OnClickClose()
    {
        MainController.CloseUI("TipRideUnlock");
    }

    void OnDestroy()
    {
        if(tipBase != null)
        {
            GameObject.Destroy(tipBase.gameObject);
        }
    }
}
