/*
 * Shows a marker while any maid in DataPort has a level below 1. It subscribes to maid changes in
 * Start, checks once right away, and unsubscribes on destroy.
 */
using UnityEngine;

/// <summary>
/// 提示女仆可获得女仆
/// </summary>
public class MaidTipRed : MonoBehaviour
{
    [SerializeField]
    GameObject img;
    
    void Start()
    {
        DataPort.maid.onValueChanged += onChange;
        onChange(null);
    }
    private void onChange(User_maid obj)
    {
        var allMaid = DataPort.maid.GetDataAll();
        bool isCanGetMaid = false;// lv==0
        for (int i = 0,count= allMaid.Count; i <count; i++)
        {
            if (allMaid[i].lv < 1)
            {
                isCanGetMaid = true;
                // Setting i to count ends the loop after the first match.
                i = count;
            }
        }
        if (img!=null&& img.gameObject!= null)
            img.gameObject.SetActive(isCanGetMaid);
    }
    
    private void OnDestroy()
    {
        DataPort.maid.onValueChanged -= onChange;
    }
}
