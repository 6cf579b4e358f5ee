/*
 * Shows an owned artifact's property panel, with text built according to which super-equip mode
 * the version config selects. SetData adds up the artifact's base, soul and disk properties from
 * DataPort.artifact, or shows a given property string for a preview. The total goes to a property
 * widget, which the HeroPropertyInfoController getter creates from one of two prefabs on first
 * use. The same version switch picks both the prefab and the data layout, so the two must agree.
 */
using GM;
using UnityEngine;
using TMPro;

public class SuperEquipPropertyInfo : UIViewController<User_artifact>
{

    [SerializeField] private HeroPropertyInfoBase heroPropertyInfoController;
    [SerializeField] private RectTransform    rect_container;
    [SerializeField] private GameObject[]      obj_prefInfo;
    [SerializeField] private TextMeshProUGUI txtInfo;
    [SerializeField] private TextMeshProUGUI txtInfoY;


    User_artifact user_artifact;


    /// <summary>
    /// 初始化設定
    /// </summary>
    public void SetData(User_artifact _user_artifact, bool isShow,string _pro,Base_artifact _baseArtifact)
    {
        // The active state is set before the early return, so a hidden call only turns the panel
        // off and keeps the last artifact.
        this.gameObject.SetActive(isShow);
        if (isShow == false)
            return;
        user_artifact = _user_artifact;

        switch (VersionInit.Instance.versionVo.superEquipType)
        {
            case VersionEnum.SuperEquipType.SuperEquip:
                // An empty _pro means an owned artifact, so real stats are summed and the
                // description shown; any other string is shown as a preview with the unlock text
                // in txtInfoY.
                if (_pro.Equals(string.Empty))
                {
                    Property[] _property  = DataPort.artifact.GetArtifactProperty(user_artifact);
                    
                    Property _propertys, _propertyp;

                    // In this mode each lookup returns two Property entries, read from index 0 and
                    // index 1, and each pair is added into the running total.
                    _propertys = _property[0];
                    _propertyp = _property[1];

                    Property[] _property2 = DataPort.artifact.GetArtifactPropertySoul(user_artifact.aid, user_artifact.slv);
                    _propertys += _property2[0];
                    _propertyp += _property2[1];

                    // The disk lookup uses the aid minus one as its index into
                    // DataPort.artifact.queueNotSort.
                    Property[] _property3 = DataPort.artifact.GetUserDiskProperty(DataPort.artifact.queueNotSort,_user_artifact.aid-1);
                    _propertys += _property3[0];
                    _propertyp += _property3[1];

                    HeroPropertyInfoController.UpdateUI(_propertys, _propertyp);
                    txtInfo.text = user_artifact.BaseArtifact.info;
                    txtInfoY.text = string.Empty;
                }
                else
                {
                    HeroPropertyInfoController.UpdateUI(_pro);
                    txtInfo.text = string.Empty;
                    txtInfoY.text = _baseArtifact.open;
                }
                break;
            case VersionEnum.SuperEquipType.Disk:
                if (_pro.Equals(string.Empty))
                {
                    Property[] _property = DataPort.artifact.GetArtifactProperty(user_artifact);
                    Property[] _property2 = DataPort.artifact.GetArtifactPropertySoul(user_artifact.aid, user_artifact.slv);

                    Property[] _property3 = DataPort.artifact.GetUserDiskProperty(DataPort.artifact.queueNotSort, _user_artifact.aid - 1);


                    // The Disk mode adds the three arrays index by index, so all three must be at
                    // least as long as _property: for example, slot 2 ends as base[2] + soul[2] +
                    // disk[2].
                    for (int i = 0; i < _property.Length; i++)
                    {
                        _property[i] += _property2[i] + _property3[i];
                    }

                    // Only the entry at the artifact's career index is shown, and the widget is
                    // also told that career.
                    HeroPropertyInfoController.UpdateUI(_property[_baseArtifact.career], _baseArtifact.career);
                    txtInfo.text = user_artifact.BaseArtifact.info;
                    txtInfoY.text = string.Empty;
                }
                else
                {
                    // A preview in Disk mode shows an empty Property for the career, with no stat
                    // values.
                    HeroPropertyInfoController.UpdateUI(new Property(), _baseArtifact.career);
                    txtInfo.text = string.Empty;
                    txtInfoY.text = _baseArtifact.open;
                }
                break;
        }
    }


    /// <summary>
    /// Builds the widget on first access: picks prefab 0 for SuperEquip or 1 for Disk, makes an
    /// instance under rect_container at the local origin, and caches its HeroPropertyInfoBase so
    /// later calls reuse it.
    /// </summary>
    private HeroPropertyInfoBase HeroPropertyInfoController
    {
        get
        {
            if (heroPropertyInfoController == null)
            {
                GameObject prefab = null;
                switch (VersionInit.Instance.versionVo.superEquipType)
                {
                    case VersionEnum.SuperEquipType.SuperEquip:
                        prefab = obj_prefInfo[0];
                        break;
                    case VersionEnum.SuperEquipType.Disk:
                        prefab = obj_prefInfo[1];
                        break;
                }

                prefab = Instantiate(prefab) as GameObject;
                // Passing false keeps the instance's local layout, so it is not moved to keep its
                // world position.
                prefab.transform.SetParent(rect_container, false);
                prefab.transform.localPosition = Vector3.zero;
                heroPropertyInfoController = prefab.GetComponent<HeroPropertyInfoBase>();
            }

            return heroPropertyInfoController;
        }
    }



    /// <summary>
    /// Only in Disk mode is the cached widget component destroyed along with this view.
    /// </summary>
    void OnDestroy()
    {
        if (VersionInit.Instance.versionVo.superEquipType != VersionEnum.SuperEquipType.Disk)
            return;
        if (heroPropertyInfoController != null)
        {
            Destroy(heroPropertyInfoController);
        }      
    }
}
