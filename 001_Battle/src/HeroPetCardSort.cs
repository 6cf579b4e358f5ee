/*
 * Holds the sort keys for one pet card next to its user and base records.
 */
using UnityEngine;

public class HeroPetCardSort
{
    //排序id
    public int sortId;
    
    //排序品质
    public int sortQuality;
    
    //排序基础id
    public int sortBaseId;
    public User_pet userPet;
    public Base_pet basePet;
}
