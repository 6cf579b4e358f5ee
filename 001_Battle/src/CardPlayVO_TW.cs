/*
 * Parses one reward string into its kind, its owning pet and its display cell data. A p prefix
 * before the first underscore marks a pet and pf marks a piece; anything else is neither. The pet
 * id is the text after the first underscore, cut at a colon if there is one. For example, p_1001:1
 * gives item p_1001 and pet id 1001.
 */
using UnityEngine;

public class CardPlayVO_TW
{
    public int type;
    public string item;
    public bool isPet = false;
    public bool isPF = false;
    public CommonCellData cellData;
    public User_pet pet;
    public bool isNewPet = false;
    public bool isHeroPF = false;
    public int totalStone;
    public int grow;
    public CardPlayVO_TW(string _item)
    {
        item = _item.ToArray(':', true, true)[0];
        var parts = _item.ToArray('_', true, true);
        if (parts[0].Equals("p"))
        {
            isPet = true;
            var _pid = parts[1].ToArray(':', true, true);
            if (_pid.Length > 1)
            {
                pet = DataPort.pet.GetUserPetPID(int.Parse(_pid[0]));
            }
            else
            {
                pet = DataPort.pet.GetUserPetPID(int.Parse(parts[1]));
            }
        }
        else if (parts[0].Equals("pf"))
        {
            isPF = true;
            var _pid = parts[1].ToArray(':', true, true);
            if (_pid.Length > 1)
            {
                pet = DataPort.pet.GetUserPetPID(int.Parse(_pid[0]));
            }
            else
            {
                pet = DataPort.pet.GetUserPetPID(int.Parse(parts[1]));
            }
        }
        // cellData is built from the full string, including the part after the colon.
        cellData = new CommonCellData(_item, 0);
        if (isNewPet)
        {
            cellData.isHideStar = true;
            cellData.hideNum = true;
        }

    }
    public bool isHeroSort
    {
        get {
            return isPet || isPF;
        }
    }
    /// <summary>
    /// Quality falls back to 0 when there is no cell data.
    /// </summary>
    public int quality
    {
        get
        {
            return cellData != null ? cellData.quality : 0;
        }
    }
    private CardPetVO vo;
    public CardPetVO cardPetVo
    {
        get
        {
            return vo;
        }

        set
        {
            vo = value;
        }
    }
}
