/*
 * Shows one reward of a multi-reward result as a CommonCell with a quality-coloured name. Before
 * Start, setData only stores the VO, and Start does the first render; later calls render at once.
 * The cell is created once and reused.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardTenAwardCell_TW : MonoBehaviour
{
    [SerializeField]
    private Transform cont;
    [SerializeField]
    private Text txtName;
    private CommonCell cell;
    private CardPlayVO_TW vo;
    private bool isAwake = true;
    // Use this for initialization
    void Start()
    {
        isAwake = false;
        updataUI();
    }
    public void setData(CardPlayVO_TW _vo)
    {
        vo = _vo;
        if (isAwake)
        {
            return;
        }
        updataUI();
    }
    private void updataUI()
    {
        if (vo == null)
        {
            return;
        }
        if (cell == null)
        {
            cell = CommonCell.Create(cont);
            cell.onPointerDown = p => { };
        }
        cell.setStar(false);
        // Pets hide count and stars by changing the VO's cell data.
        if (vo.isPet)
        {
            vo.cellData.hideNum = true;
            vo.cellData.isHideStar = true;
        }
        cell.Data = vo.cellData;
        txtName.text = "<color=#" + BaseIDSet.COLOR[cell.Data.quality] + ">" + cell.Data.name + "</color>";
    }
    void OnDestroy()
    {
        if (cell)
        {
            cell.Clear();
        }
    }
}
