/*
 * A CheckItem subclass that adds no members, so it behaves exactly like CheckItem.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EquipPetCheckItem : CheckItem
{
   
}
