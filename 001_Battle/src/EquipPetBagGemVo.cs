/*
 * Names the equipped pet and hole index that a gem bag view works on. It resolves that hole's gem
 * list and base hole definition through DataPort.equippet.
 */
using System.Collections.Generic;

public class EquipPetBagGemVo
{
    public User_equippet uep;

    public int index;

    /// <summary>
    /// A null pet leaves the previous uep in place, but the index is always replaced.
    /// </summary>
    public void SetData(User_equippet ue, int index)
    {
        if (ue != null)
        {
            uep = ue;
        }
        this.index = index;
    }

    public List<User_gem> GetGemList()
    {
        return uep == null ? new List<User_gem>() : DataPort.equippet.GetUserEquipPetBagGem(uep, index);
    }


    /// <summary>
    /// Returns null when there is no pet or when the index has no entry in DicGemHole.
    /// </summary>
    public Base_equippet_hole GetBaseEquippetHoleInfo()
    {
        if (uep != null && uep.DicGemHole.ContainsKey(index))
        {
            Base_equippet_hole beh = DataPort.equippet.ListBaseEquipPetHole.Find((d) =>
            {
                return d.id == uep.DicGemHole[index];
            });
            return beh;
        }
        return null;
    }
}
