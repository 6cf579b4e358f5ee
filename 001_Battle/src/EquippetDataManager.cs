/*
 * Static integer codes: item kinds (normal item -1, equippet kinds 1 and 2) and gem slot states
 * (random hole -2, locked -1, open 0).
 */
using UnityEngine;

public class EquippetItemType
{
    public static int ITEM_UNLOCK_EQUIPPET;
    public static int ITEM_NORMAL = -1;      
    public static int EQUIPPET_NORMAL = 1;    
    public static int EQUIPPET_SPECIAL = 2;   
}

public class EquippetGemStatus
{
    public static int HOLE_RANDOM = -2;   
    public static int LOCK = -1;
    public static int OPEN = 0;
}
