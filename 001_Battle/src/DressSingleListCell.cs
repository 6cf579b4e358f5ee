/*
 * Lays out one list cell for a dress suit by sorting the suit's dresses into per-part containers
 * for parts 1 to 4, then stacking the visible part sections vertically and sizing the cell. It
 * reuses a pool of DressComCell instances across refreshes. GetHeightOfCell repeats the same
 * height arithmetic without touching the UI, so a row's height can be known before it is built.
 * Both methods depend on the same constants and must change together.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class DressSingleListCell : UIDataController<Base_dress_suit>
{
    [SerializeField]
    private GameObject prefabDressComCell;
    [SerializeField]
    private GameObject[] conParts;
    [SerializeField]
    private Transform[] conDressCells;

    /// <summary>
    /// Pool of created cells; it only grows, and entries beyond the current suit's dress count are
    /// hidden rather than destroyed.
    /// </summary>
    private List<DressComCell> lsDressComC = new List<DressComCell>();

    public override void UpdateUI()
    {
        base.UpdateUI();

        int[] conCount = new int[4];
        int dressIndex = 0;

        foreach (Base_dress bd in data.Dresses)
        {
            // part must be 1 to 4, since it indexes a four-slot array; any other value throws
            // IndexOutOfRangeException.
            conCount[bd.part - 1]++;
            if (dressIndex >= lsDressComC.Count)
            {

                GameObject goCell = Instantiate(prefabDressComCell);
                DressComCell newCell = goCell.GetComponent<DressComCell>();
                goCell.transform.parent = conDressCells[bd.part - 1];

                lsDressComC.Add(newCell);

            }
            // Reused cells are reparented every time because the same pooled cell may have held a
            // dress of another part; SetAsLastSibling keeps the dresses in data order inside each
            // container.
            lsDressComC[dressIndex].transform.parent = conDressCells[bd.part - 1];
            lsDressComC[dressIndex].transform.SetAsLastSibling();
            lsDressComC[dressIndex].gameObject.SetActive(true);
            lsDressComC[dressIndex].Data = bd;
            dressIndex++;
        }
        // Cells left over from a larger previous suit are hidden so they do not show stale data.
        for (int i = dressIndex; i < lsDressComC.Count; i++)
        {
            lsDressComC[i].gameObject.SetActive(false);
        }

        // Sections start just below the cell title and each visible one is placed at the running
        // offset, so hidden parts take no space.
        float potionY = CELL_TITLE_H;
        for (int i = 0; i < conCount.Length; i++)
        {
            if (conCount[i] > 0)
            {
                conParts[i].SetActive(true);
                (conParts[i].transform as RectTransform).SetAnchorPositionY(-potionY);
                // Five dresses per row; for example 7 dresses give row = ceil(1.4) = 2, adding 40
                // + 2*100 + 1*8 = 248 to the offset.
                int row = Mathf.CeilToInt(conCount[i] / 5f);
                potionY += PART_TITLE_H + row * PART_ROW_H + (row - 1) * PART_ROW_SPACE_Y;
            }
            else
            {
                // Empty parts are hidden; they are shown again when a reused cell
                // gets a set that has that part.
                conParts[i].SetActive(false);
            }
        }
        potionY += CELL_BTM_MARGIN;
        (transform as RectTransform).SetHeight(potionY);

    }
    private const float CELL_TITLE_H = 70f;
    private const float CELL_BTM_MARGIN = 20f;
    private const float PART_TITLE_H = 40f;
    private const float PART_ROW_H = 100f;
    private const float PART_ROW_SPACE_Y = 8f;

    /// <summary>
    /// Pure height calculation from data; for one part holding 3 dresses it returns 70 + (40 + 100
    /// + 0) + 20 = 230.
    /// </summary>
    public static float GetHeightOfCell(Base_dress_suit suit)
    {
        int[] conCount = new int[4];
        foreach (Base_dress bd in suit.Dresses)
        {
            conCount[bd.part - 1]++;
        }

        float result = CELL_TITLE_H;
        for (int i = 0; i < conCount.Length; i++)
        {
            if (conCount[i] > 0)
            {
                int row = Mathf.CeilToInt(conCount[i] / 5f);
                result += PART_TITLE_H + row * PART_ROW_H + (row - 1) * PART_ROW_SPACE_Y;
            }
        }
        result += CELL_BTM_MARGIN;
        return result;
    }
}
