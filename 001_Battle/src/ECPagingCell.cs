/*
 * Each paging tab switches between its chosen and unchosen visuals. When a tab becomes chosen, it
 * tells the owning Exchange to show the shop kind set for that tab in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class ECPagingCell : MonoBehaviour
{
    [SerializeField]
    private Exchange Eparent;
    [SerializeField]
    private ExchangeCommonCellType paging;//2.从Inspector指定
    [SerializeField]
    private GameObject choose;
    [SerializeField]
    private GameObject unChoose;

    /// <summary>
    /// 是否选中
    /// </summary>
    private bool isChoose = false;

    public void IsChoose(bool _isChoose)
    {
        // A call with the current state returns here, so Exchange hears only about a real change
        // to chosen.
        if (isChoose == _isChoose)
        {
            return;
        }
        else
        {
            isChoose = _isChoose;
            choose.SetActive(isChoose);
            unChoose.SetActive(!isChoose);
            if (isChoose)
            {
                Eparent.SetCommonPaging(this.paging);
            }
        }
    }
}
