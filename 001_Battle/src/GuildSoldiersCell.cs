/*
 * Draws one mercenary row: a name label, fight and count labels, and a CommonCell icon built from
 * pet base data looked up by pid. setData stores the value object and the isMy flag, then redraws.
 * The CommonCell is created on the first redraw, reused after that, and cleared in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using DB;

public class GuildSoldiersCell : MonoBehaviour
{
    [SerializeField]
    private Transform cellParent;
    [SerializeField]
    private Text txtName;

    [SerializeField]
    private Text txtFight;
    [SerializeField]
    private Text txtNum;

    private GuildSoldiersCell_VO vo;

    private bool isMy = false;

    private CommonCell cell;

    void Start()
    {

    }

    public void setData(GuildSoldiersCell_VO _vo, bool _isMy = false)
    {
        isMy = _isMy;
        vo = _vo;
        updateUI();
    }

    void updateUI()
    {
        // A null value object leaves whatever the labels showed before.
        if (vo == null)
        {
            return;
        }

        // The own slot shows the fixed Mercenary20 text instead of a name.
        if (isMy)
        {
            txtName.text = Language.Get("Mercenary20");
        }
        else if (vo.vipLv > 0)
        {
            // For vipLv 3 this gives "[" plus the hall125 text plus "3]", followed by the
            // mercenary's name.
            txtName.text = "[" + Language.Get("hall125") + vo.vipLv + "]" + vo.userGuildMer.name;
        }
        else
        {
            txtName.text = vo.userGuildMer.name;
        }

        txtFight.text = Language.Get("fightText9") + vo.userGuildMer.fight.ToString();
        txtNum.text = Language.Get("Mercenary17",vo.userGuildMer.num.ToString());

        // Created only once, so later setData calls only replace the cell's Data. The click
        // handler is empty.
        if (cell == null)
        {
            cell = CommonCell.Create(cellParent);
            cell.onPointerClick = (CommonCell p) =>
            {
            };
        }

        CommonCellData _data = new CommonCellData(DataPort.pet.SelectFirstBase(vo.userGuildMer.pid));
        _data.grow = vo.userGuildMer.grow;
        _data.lv = vo.userGuildMer.lv;
        cell.Data = _data;


    }

    void OnDestroy()
    {
        if (cell != null)
        {
            cell.Clear();
        }
    }
}
