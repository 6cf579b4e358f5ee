/*
 * Shows one award from the lucky game in a CommonCell, creating the cell on first use and reusing
 * it afterwards. When the award string contains pool, its second field appears as text and an
 * effect turns on. Clear only hides the cell.
 */
using UnityEngine;
using UnityEngine.UI;

public class LuckyGameAward : UIDataController<LuckyGameAwardVo>
{
    
    [SerializeField]
    RectTransform trans_cell;
    CommonCell cell;
    
    [SerializeField]
    Text txt_info;
    [SerializeField]
    GameObject fx_eff;
    void Start()
    {

      
    }

    public override void UpdateUI()
    {
        base.UpdateUI();

            trans_cell.gameObject.SetActive(true);
            if (cell==null)
            {

                cell = CommonCell.Create(trans_cell, new CommonCellData(Data.awards, 0));
            }
            else
            {
                cell.Data = new CommonCellData(Data.awards, 0);
            }
            if (Data.awards.IndexOf("pool") != -1)
            {
                txt_info.gameObject.SetActive(true);
                // Takes the second colon field, so "pool:500" shows 500.
                txt_info.text = data.awards.ToArray(':', true, true)[1];
                fx_eff.SetActive(true);
            }
            else
            {
                fx_eff.SetActive(false);
                txt_info.gameObject.SetActive(false);
            }
            
    }

    void Update()
    {

    }

    /// <summary>
    /// Releases the cell's content when the object is destroyed.
    /// </summary>
    void OnDestroy()
    {
        if (cell!=null)
        {
            cell.Clear();
        }
    }

    public void Clear()
    {
        trans_cell.gameObject.SetActive(false);
    }
}

public class LuckyGameAwardVo
{
    public string awards;
}
