/*
 * Lays out the result screen of an equip-pet draw in single or ten-slot form. UpdateUI stops any
 * pending reveal and, by draw type, fills one cell or up to ten reused cells from the award string
 * and the returned equippets. For ten draws the entries are ordered plain items first, then
 * equippets whose petid is "-1", then the rest. A permutation chosen by how many of the rest there
 * are maps that order onto slots. PlayTen then reveals the slots on a 0.5 s timer in the same
 * permutation, so those equippets reveal last. The Again and Back buttons report to the owner
 * through callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CardEquipPetAwardsController : UIDataController<CardEquipPetAwardsVo>
{
    [SerializeField]
    private RectTransform[] trans_cell_ten;
    [SerializeField]
    private RectTransform trans_cell_one;


    [SerializeField]
    private GameObject obj_one;
    [SerializeField]
    private GameObject obj_ten;

    private CardEquipPetAwardsCell cell_one;
    private List<CardEquipPetAwardsCell> cell_ten;
    [SerializeField]
    private GameObject pref_cell;

    /// <summary>
    /// Reveal orders for ten slots, keyed by how many returned equippets have a petid other than
    /// "-1"; each is a permutation of slot indices 0–9, and orders exist only for counts 0 through
    /// 3.
    /// </summary>
    private Dictionary<int, int[]> cellTenAniData = new Dictionary<int, int[]>();
    public Action<CardEquipPetAwardsVo> OnClickAgain;
    public Action OnClickBack;

    private int cellComplete;
    /// <summary>
    /// Position within the current permutation of the next slot PlayTen reveals.
    /// </summary>
    private int cellPlayIndex;

    private void Awake()
    {
        cellTenAniData.Add(0, new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 });
        cellTenAniData.Add(1, new int[] { 0, 1, 2, 3, 5, 6, 7, 8, 9, 4 });
        cellTenAniData.Add(2, new int[] { 0, 2, 3, 5, 6, 7, 8, 9, 1, 4 });
        cellTenAniData.Add(3, new int[] { 0, 1, 2, 6, 7, 8, 9, 3, 4, 5 });

        cell_ten = new List<CardEquipPetAwardsCell>();
        cell_one = null;
    }
    public override void UpdateUI()
    {
        base.UpdateUI();
        // Stops the repeating reveal left over from the previous data before the counters are
        // reset, so that timer does not keep firing against the new layout.
        CancelPlayTen();
        cellComplete = 0;
        cellPlayIndex = 0;
        switch (Data.type)
        {
            case CardEquipPetType.CARD_ONE:
                SetOneCell(Data.AwardsArr, Data.listEquippet);
                break;
            case CardEquipPetType.CARD_TEN:
                SetTenCell(Data.AwardsArr, Data.listEquippet);
                break;
        }
    }

    private void SetOneCell(string[] awardsArr, List<User_equippet> listEquipPet)
    {
        obj_one.SetActive(true);
        obj_ten.SetActive(false);
        if (cell_one == null)
        {
            cell_one = Instantiate(pref_cell).GetComponent<CardEquipPetAwardsCell>();
            cell_one.transform.SetParent(trans_cell_one, false);
            cell_one.AniComplete = OnCellAniCellComplete;
        }
        // Only the first entry of the ordered list is shown: a plain item if there is one, else an
        // equippet with petid "-1", else another equippet.
        var data = PreperForOne(listEquipPet, awardsArr);

        cell_one.gameObject.SetActive(true);
        cell_one.Data = new CardEquipPetAwardsCellVo() { awardItem = data[0], IsSkip = Data.IsSkip };
        if (!Data.IsSkip)
            cell_one.Play();
    }

    /// <summary>
    /// Receives every cell's AniComplete and counts the finished reveals.
    /// </summary>
    private void OnCellAniCellComplete(CardEquipPetAwardsCellVo vo)
    {
        switch (Data.type)
        {
            case CardEquipPetType.CARD_ONE:
                if (cellComplete + 1 >= 1)
                {
                }
                break;
            case CardEquipPetType.CARD_TEN:
                if (cellComplete + 1 >= 10)
                {
                    UnityEngine.Debug.Log("Complete");
                }
                break;
        }
        cellComplete++;
    }

    private void SetTenCell(string[] awardsArr, List<User_equippet> listEquippet)
    {
        obj_one.SetActive(false);
        obj_ten.SetActive(true);
        int funi = 0;

        // Reuses existing cells by index and instantiates a new one, parented to the slot
        // transform with the same index, only when the pool is short.
        for (; funi < awardsArr.Length; funi++)
        {
            CardEquipPetAwardsCell cell = null;
            if (funi < cell_ten.Count)
            {
                cell = cell_ten[funi];
                cell.gameObject.SetActive(true);
            }
            else
            {
                cell = Instantiate(pref_cell).GetComponent<CardEquipPetAwardsCell>();
                cell.transform.SetParent(trans_cell_ten[funi], false);
                cell.AniComplete = OnCellAniCellComplete;
                cell_ten.Add(cell);
            }

        }

        if (!Data.IsSkip)
        {
            for (; funi < cell_ten.Count; funi++)
            {
                cell_ten[funi].gameObject.SetActive(false);
            }
        }

        var data = PreperForTen(listEquippet, awardsArr);

        for (funi = 0; funi < data.Length; funi++)
        {
            // Entry funi of the ordered data goes to slot cellTenAniData[n][funi]. Example: with n
            // = 1 the row is {0,1,2,3,5,6,7,8,9,4}, so data[8] lands in slot 9 and data[9], the
            // one equippet with a real petid, lands in slot 4.
            CardEquipPetAwardsCell c = cell_ten[cellTenAniData[tenEquipPetNum][funi]];
            c.Data = new CardEquipPetAwardsCellVo() { awardItem = data[funi], IsSkip = Data.IsSkip };
        }

        if (!Data.IsSkip)
        {
            // Reveals one slot every 0.5 s, with the first one 0.5 s from now.
            InvokeRepeating("PlayTen", 0.5f, 0.5f);
        }

    }

    private void PlayTen()
    {
        // On the tenth call (cellPlayIndex 9) the repeat is cancelled first, and that same call
        // still plays the last slot.
        if (cellPlayIndex + 1 >= 10)
        {
            CancelPlayTen();
        }
        // Slots play in the same permutation that placed the data, so sorted order is also reveal
        // order.
        cell_ten[cellTenAniData[tenEquipPetNum][cellPlayIndex]].Play();
        cellPlayIndex++;
    }

    private string[] PreperForTen(string[] awards)//将奖励重新处理规整 
    {
        tenEquipPetNum = 0;
        List<string> listItem0 = new List<string>();
        List<string> listEquippet = new List<string>();
        List<string> listSort = new List<string>();
        for (int i = 0; i < awards.Length; i++)
        {
            int[] types = DataPort.equippet.GetTypeOfByString(awards[i]);
            if (types[0] == 0 || types[0] == 1 || types[0] == -1)
            {
                listItem0.Add(awards[i]);
            }
            else if (types[0] == 2)
            {
                listEquippet.Add(awards[i]);
                tenEquipPetNum++;
            }
        }
        tenAniController = cellTenAniData[tenEquipPetNum];
        listSort.AddRange(listItem0);
        listSort.AddRange(listEquippet);
        return listSort.ToArray();
    }

    /// <summary>
    /// Builds the single-draw list in three groups: award strings typed ITEM_UNLOCK_EQUIPPET or
    /// ITEM_NORMAL, then equippets with petid "-1", then the other equippets. Award strings of any
    /// other type are dropped.
    /// </summary>
    private object[] PreperForOne(List<User_equippet> listEquips, string[] awards)
    {
        List<object> list = new List<object>();
        List<string> list_item0 = new List<string>();
        List<User_equippet> list_u = new List<User_equippet>();
        List<User_equippet> list_u_final = new List<User_equippet>();

        for (int j = 0; j < listEquips.Count; j++)
        {
            User_equippet item1 = listEquips[j];
            if (item1.BaseEquipPet.petid != "-1")
            {
                list_u_final.Add(item1);
            }
            else
            {
                list_u.Add(item1);
            }
        }

        for (int i = 0; i < awards.Length; i++)
        {
            int[] types = DataPort.equippet.GetTypeOfByString(awards[i]);
            if (types[0] == EquippetItemType.ITEM_UNLOCK_EQUIPPET || types[0] == EquippetItemType.ITEM_NORMAL)
            {
                list_item0.Add(awards[i]);
            }
        }


        for (int i = 0; i < list_item0.Count; i++)
        {
            list.Add(list_item0[i]);
        }

        for (int i = 0; i < list_u.Count; i++)
        {
            list.Add(list_u[i]);
        }

        for (int i = 0; i < list_u_final.Count; i++)
        {
            list.Add(list_u_final[i]);
        }
        return list.ToArray();
    }


    /// <summary>
    /// Uses the same grouping as the single-draw version and also counts the equippets with a real
    /// petid into tenEquipPetNum, which picks the reveal permutation. Example: 7 items and 3 such
    /// equippets give n = 3, so the equippets at positions 7–9 go to slots 3, 4 and 5 and reveal
    /// last.
    /// </summary>
    private object[] PreperForTen(List<User_equippet> listEquips, string[] awards)
    {
        // Reset here because the loop below only counts up.
        tenEquipPetNum = 0;
        List<object> list = new List<object>();
        List<string> list_item0 = new List<string>();
        List<User_equippet> list_u = new List<User_equippet>();
        List<User_equippet> list_u_final = new List<User_equippet>();

        for (int j = 0; j < listEquips.Count; j++)
        {
            User_equippet item1 = listEquips[j];
            if (item1.BaseEquipPet.petid != "-1")
            {
                tenEquipPetNum++;
                list_u_final.Add(item1);
            }
            else
            {
                list_u.Add(item1);
            }
        }

        for (int i = 0; i < awards.Length; i++)
        {
            int[] types = DataPort.equippet.GetTypeOfByString(awards[i]);
            if (types[0] == EquippetItemType.ITEM_UNLOCK_EQUIPPET || types[0] == EquippetItemType.ITEM_NORMAL)
            {
                list_item0.Add(awards[i]);
            }
        }

        for (int i = 0; i < list_item0.Count; i++)
        {
            list.Add(list_item0[i]);
        }

        for (int i = 0; i < list_u.Count; i++)
        {
            list.Add(list_u[i]);
        }

        for (int i = 0; i < list_u_final.Count; i++)
        {
            list.Add(list_u_final[i]);
        }

        tenAniController = cellTenAniData[tenEquipPetNum];
        return list.ToArray();
    }

    public void OnCliCkBtnAgain()
    {
        if (OnClickAgain != null)
        {
            OnClickAgain.Invoke(Data);
        }
    }

    /// <summary>
    /// This controller instantiated the cells, so it destroys their objects and drops its
    /// callbacks.
    /// </summary>
    private void OnDestroy()
    {
        if (cell_one != null)
        {
            Destroy(cell_one.gameObject);
        }
        cell_one = null;
        if (cell_ten != null)
        {
            foreach (CardEquipPetAwardsCell item in cell_ten)
            {
                if (item != null)
                {
                    Destroy(item.gameObject);
                }
            }

            cell_ten.Clear();
        }

        cell_ten = null;
        OnClickAgain = null;
        OnClickBack = null;
    }
    private int[] tenAniController;
    private int tenEquipPetNum;
    /// <summary>
    /// Stops the repeating PlayTen reveal; the owner calls this before hiding the screen.
    /// </summary>
    public void CancelPlayTen()
    {
        CancelInvoke("PlayTen");
    }

    public void OnClickBtnBack()
    {
        // Stops the reveal timer before the owner closes the screen.
        CancelPlayTen();
        if (OnClickBack != null)
        {
            OnClickBack.Invoke();
        }
    }

}
