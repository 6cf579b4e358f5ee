using UnityEngine;

/// <summary>
/// Failure popup; it only closes itself.
/// </summary>
public class SuperEquipUpgradeFailed : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {

    }



    public void OnClickClose()
    {
        MainController.CloseUI("SuperEquipDiskUpgradeFailed", false);
    }
}
