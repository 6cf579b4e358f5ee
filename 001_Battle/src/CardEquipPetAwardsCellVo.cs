/*
 * Holds one reward slot's award; its type is the first code DataPort.equippet returns.
 */
using UnityEngine;

public class CardEquipPetAwardsCellVo 
{
    public object awardItem;
    public string award;
    public bool IsSkip = false;
    public int GetItype()
    {
        int[] types = DataPort.equippet.GetTypeOfByObject(awardItem);
        return types[0];
    }
}
