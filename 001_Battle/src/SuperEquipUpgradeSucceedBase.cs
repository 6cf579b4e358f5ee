/*
 * Shared base for the upgrade-success popups, with their two icon images.
 */
using UnityEngine;
using UnityEngine.UI;
public class SuperEquipUpgradeSucceedBase : UIViewController<User_artifact>
{
    [SerializeField] protected Image[] img_data;

    public virtual void OnClickClose()
    {
    }
}
