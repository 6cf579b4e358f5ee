/*
 * Renders one gem socket of the selected equipment. The socket is hidden when there is no
 * equipment, shows the gem icon when a gem sits there, stays blank when open and empty, and shows
 * an unlock text when the equipment level has not opened it yet. The owning screen sets Data and
 * the click delegate, and reads the socket's gem back through GetEquipSlotGem.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class EquipStoneSlotCell : UIViewController<EquipStoneSlotCellVo>,IPointerClickHandler
{
    // 需要打开 
    [SerializeField]
    Text txtOpen;
    // 装备宝石已开启
    [SerializeField]
    Image imgStone;

    [SerializeField]
    GameObject red;

    public Action<EquipStoneSlotCell> OnPointerClickCell;

    public override void UpdateUI()
    {
        base.UpdateUI();

        // Cleared on every refresh; the owner turns it back on afterwards when an upgrade is
        // possible.
        SetRedMessage(false);

        if (Data.equip == null)
        {
            txtOpen.gameObject.SetActive(false);
            imgStone.gameObject.SetActive(false);
            return;
        }

        var bel = Data.equip.BaseEquipLv;

        //根据装备实际使用环数和当前孔，是否开启
        if (bel != null)
        {
            txtOpen.gameObject.SetActive(false);
            int opendCount = bel.slot;
            int index = Data.position;
            // Sockets 0 to slot-1 are open; for example, slot 2 opens positions 0 and 1.
            if (index <= opendCount - 1)
            {
                var ue = Data.equip;
                if (ue != null)
                {
                    var dict = ue.Gems;
                    if (dict.ContainsKey(index))
                    {
                        imgStone.sprite = LoadManager.GetBundleAsset<Sprite>("icon/gem", dict[index].BaseGem.urlPic);
                        imgStone.gameObject.SetActive(true);
                        txtOpen.gameObject.SetActive(false);
                    }
                    else
                    {
                        imgStone.gameObject.SetActive(false);
                        txtOpen.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                imgStone.gameObject.SetActive(false);
                txtOpen.gameObject.SetActive(true);
                // For a locked socket the text uses the QUALITY entry at position plus one; for
                // example, position 3 reads QUALITY[4].
                txtOpen.text = Language.Get(12067, new string[] { Number2String.QUALITY[index + 1] }, '#');
            }
        }


    }

    /// <summary>
    /// Returns the gem in this socket, or null when there is no equipment or no gem at
    /// Data.position.
    /// </summary>
    public User_gem GetEquipSlotGem()
    {
        User_gem gem = null;
        if (Data.equip == null)
        {
            return gem;
        }
        
        var ue = Data.equip;
        if (ue != null && ue.Gems.ContainsKey(Data.position))
        {
            gem = ue.Gems[Data.position];

        }
        return gem;
    }

    public int GetCurrentPosition()
    {
        return Data.position;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if(OnPointerClickCell!=null){
            OnPointerClickCell(this);
        }
    }

    public void SetRedMessage(bool value){
        if(red!=null){
            red.gameObject.SetActive(value);
        }   
    }

    /// <summary>
    /// Drops the delegate so the cell holds no reference to its owner after it is destroyed.
    /// </summary>
    void OnDestroy(){
        OnPointerClickCell = null;
    }
}

public class EquipStoneSlotCellVo {
    public User_equip equip;
    public int position;
    public bool setLockIcon;
}
