/*
 * Box animation payload: draw type, award string, returned equippets and skip flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardEquipPetSellOffVo
{
    public CardEquipPetType type;
    public string awards;
    public List<User_equippet> listEquippets = new List<User_equippet>();
    public bool IsSkip = false;
}
