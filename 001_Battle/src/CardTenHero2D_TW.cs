/*
 * Lays out a list of rewards as cells cloned from a hidden template, sorted so heroes come first,
 * and lights a quality effect on each pet's slot. setData copies and sorts the input, destroys the
 * cells from the previous call and resets every effect, then creates one cell per sorted entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CardTenHero2D_TW : MonoBehaviour
{
    [SerializeField]
    private Transform cellParent;
    [SerializeField]
    private GameObject prefabCell;
    [SerializeField]
    private CardQualityTenCTRL_TW effCTRL;
    private List<CardPlayVO_TW> dataList;
    private List<CardTenAwardCell_TW> cellList;
    void Awake()
    {
        // The template stays inactive, so only the activated clones appear.
        prefabCell.gameObject.SetActive(false);
    }
    // Use this for initialization
    void Start()
    {
    }
    public void setData(List<CardPlayVO_TW> _list)
    {

        dataList = new List<CardPlayVO_TW>();
        dataList.AddRange(_list);
        dataList.Sort(sort);
        if (cellList != null)
        {
            for (int i = 0; i < cellList.Count; i++)
            {
                Destroy(cellList[i].gameObject);
            }
            cellList.Clear();
        }
        cellList = new List<CardTenAwardCell_TW>();
        effCTRL.hildAll();
        CardTenAwardCell_TW cell;
        GameObject obj;
        for (int i = 0; i < dataList.Count; i++)
        {
            obj = Instantiate(prefabCell);
            obj.transform.SetParent(cellParent, false);
            obj.gameObject.SetActive(true);
            cell = obj.GetComponent<CardTenAwardCell_TW>();
            cell.setData(dataList[i]);
            cellList.Add(cell);
            if (dataList[i].isPet)
            {
                // Effects are indexed by sorted position, so a pet at position i needs effect slot
                // i in effCTRL.
                effCTRL.setData(i, dataList[i].cellData.quality);
            }
        }
    }
    /// <summary>
    /// Pets and pieces come before other rewards, and within each group higher quality comes first;
    /// among heroes of equal quality a pet precedes a piece. Example: a quality 3 piece, a quality
    /// 5 item and a quality 3 pet sort as pet, piece, item. Other ties return 0, and List.Sort is
    /// not stable, so their order may change.
    /// </summary>
    private int sort(CardPlayVO_TW a, CardPlayVO_TW b)
    {
        if (a.isHeroSort && !b.isHeroSort)
        {
            return -1;
        }
        else if (!a.isHeroSort && b.isHeroSort)
        {
            return 1;
        }
        else if (a.isHeroSort && b.isHeroSort)
        {
            if (a.quality > b.quality)
            {
                return -1;
            }
            else if (a.quality < b.quality)
            {
                return 1;
            }
            else if (a.quality == b.quality)
            {
                if (a.isPet && b.isPF)
                {
                    return -1;
                }
                else if (a.isPF && b.isPet)
                {
                    return 1;
                }
            }
        }
        else if (!a.isHeroSort && !b.isHeroSort)
        {
            if (a.quality > b.quality)
            {
                return -1;
            }
            else if (a.quality < b.quality)
            {
                return 1;
            }
        }
        return 0;
    }
    void OnDestroy()
    {
    }
}
