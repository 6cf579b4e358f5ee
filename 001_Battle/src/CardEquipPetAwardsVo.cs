/*
 * Carries a draw result to the awards screen: a comma-separated award string with a cached split,
 * the returned equippets, the draw type and whether reveals are skipped.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardEquipPetAwardsVo 
{
    private string _awards = string.Empty;
    public string Awards
    {
        get { return _awards; }
        set
        {
            AwardsArr = null;
            _awards = value;
        }
    }

    private string[] _awardsArr;
    public string[] AwardsArr
    {
        get
        {
            if (_awardsArr == null)
            {
                _awardsArr = StringExtensions.ToArray(this.Awards, ',', true, true);
            }
            return _awardsArr;
        }
        set
        {
            // Assigning any value only drops the cache; the next read rebuilds the array from
            // Awards.
            _awardsArr = null;
        }
    }

    public List<User_equippet> listEquippet = new List<User_equippet>();
    public CardEquipPetType type;
    public bool IsSkip = false;
}
