/*
 * Picks and shows one of two artifact panels inside a container. SetData sends an artifact at
 * level 1 that is not fully activated to the activity panel (slot 0); any other artifact goes to
 * the disk panel (slot 1). Each panel is built from a prefab the first time it is needed, and the
 * prefab depends on the version's super-equip type. It then keeps the shared point array and sits
 * in the panel array, where CloseOtherPanel shows the chosen slot and hides the other. The static
 * Instance is valid only between Awake and OnDestroy.
 */
using UnityEngine;
using DarkTonic.MasterAudio;


public class SuperEquipADController : MonoBehaviour
{
    public static SuperEquipADController Instance;
    /// <summary>
    /// Given to each panel through Init, so both panels work on the same point objects.
    /// </summary>
    public SuperEquipPoint[] superEquipPoint;

    //主动
    [SerializeField]
    GameObject pref_activity;
    [SerializeField]
    GameObject[] prefs_activity;
    //盘子
    [SerializeField]
    GameObject pref_disk;
    [SerializeField]
    GameObject[] prefs_disk;
    [SerializeField]
    RectTransform container;

    SuperEquipActivity superEquipAct;
    SuperEquipDiskBase superEquipDisk;

    /// <summary>
    /// Has two slots, indexed like OpenCurUI's index: 0 for the activity panel and 1 for the disk
    /// panel. A slot stays null until its panel is created.
    /// </summary>
    GameObject[] panel;

    void Awake()
    {
        Instance = this;
        panel = new GameObject[2];
    }

    /// <summary>
    /// A null artifact hides the controller. With isShow false the controller is hidden but the
    /// panels are left as they are. Example: lv 1 with some specs still inactive opens index 0; lv
    /// 1 fully activated, or lv 2, opens index 1.
    /// </summary>
    public void SetData(User_artifact ua, bool isShow = false)
    {
        if (ua == null)
        {
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(isShow);
        if (isShow)
        {
            if (ua.lv == 1)
            {
                if (DataPort.artifact.IsUserArtifactActivedAll(ua))
                {
                    OpenCurUI(ua, isShow, 1);
                }
                else
                {
                    OpenCurUI(ua, isShow, 0);
                }
            }
            else
            {
                OpenCurUI(ua, isShow, 1);
            }
        }
    }

    void OpenCurUI(User_artifact ua, bool isShow = false, int index = 0)
    {
        // Runs before any panel is created, so a panel built during this call is not switched on
        // or off here.
        CloseOtherPanel(index);
        // Any index other than 0 takes the disk branch.
        switch(index)
        {
            case 0:
                if (superEquipAct == null)
                {
                    GameObject curPrefs = null;
                    switch (VersionInit.Instance.versionVo.superEquipType)
                    {
                        case VersionEnum.SuperEquipType.zh_hant_old:
                            curPrefs = pref_activity;
                            break;
                        case VersionEnum.SuperEquipType.zh_hant_new:
                            curPrefs = prefs_activity[1];
                            break;
                    }
                    curPrefs = Instantiate(curPrefs);
                    superEquipAct = curPrefs.GetComponent<SuperEquipActivity>();
                    // Passing false keeps the prefab's local layout instead of its world position
                    // under the container.
                    superEquipAct.transform.SetParent(container, false);
                    superEquipAct.Init(superEquipPoint);
                    panel[0] = superEquipAct.gameObject;
                }
                // Only the activity panel receives isShow; it hides itself when isShow is false.
                superEquipAct.SetData(ua, isShow);
                break;
            default:
                if (superEquipDisk == null)
                {
                    GameObject curPrefs = null;
                    switch (VersionInit.Instance.versionVo.superEquipType)
                    {
                        case VersionEnum.SuperEquipType.zh_hant_old:
                            curPrefs = pref_disk;
                            break;
                        case VersionEnum.SuperEquipType.zh_hant_new:
                            curPrefs = prefs_disk[1];
                            break;
                    }
                    curPrefs = Instantiate(curPrefs);
                    superEquipDisk = curPrefs.GetComponent<SuperEquipDiskBase>();
                    superEquipDisk.transform.SetParent(container, false);
                    superEquipDisk.Init(superEquipPoint);
                    panel[1] = superEquipDisk.gameObject;
                }
                superEquipDisk.SetData(ua);
                break;
        }
    }

    /// <summary>
    /// An index of -1 is treated as 0, and -2 hides every panel. Any other index shows that slot
    /// and hides the rest. Slots that are still null are skipped.
    /// </summary>
    void CloseOtherPanel(int index)
    {
        if (index == -1)
        {
            index = 0;
        }

        for (int i = 0; i < panel.Length; i++)
        {
            GameObject obj = panel[i];
            if (obj != null)
            {
                if (index == -2)
                {
                    obj.SetActive(false);
                }
                else if (i != index)
                {
                    obj.SetActive(false);
                }
                else
                {
                    obj.SetActive(true);
                }
            }
        }
    }

    void OnDestroy()
    {
        Instance = null;
    }
}
