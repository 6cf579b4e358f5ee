/*
 * Shows the grow-up success view by lazily instantiating one of two prefabs, chosen by the role
 * formula setting, under a container. On every UI refresh it passes this controller's pet data on
 * to that instance, and it destroys the instance along with itself.
 */
using UnityEngine;

public class HeroFosterSucceedController : UIViewController<User_pet>
{
    [SerializeField]
    private GameObject[] obj_load;

    [SerializeField]
    private RectTransform rect_container;

    private HeroUpFosterSucceedBase _baseData;

    public override void UpdateUI()
    {
        base.UpdateUI();
        this.BaseData.Data = this.Data;
    }

    public HeroUpFosterSucceedBase BaseData
    {
        get
        {
            // The instance is created on first access, so the first UpdateUI call performs the
            // spawn.
            if (this._baseData == null)
            {
                GameObject prefab = null;
                switch (VersionInit.Instance.versionVo.roleFormulaType)
                {
                    case VersionEnum.RoleFormulaType.Old:
                        prefab = this.obj_load[0];
                        break;
                    case VersionEnum.RoleFormulaType.New:
                        prefab = this.obj_load[1];
                        break;
                }
                this._baseData = Object.Instantiate<GameObject>(prefab).GetComponent<HeroUpFosterSucceedBase>();
                // Passing false keeps the prefab's own local layout instead of its world position
                // under the new parent.
                this._baseData.transform.SetParent(this.rect_container, false);
            }
            return this._baseData;
        }
    }

    public void OnClickClose()
    {
        MainController.CloseUI("HeroUpFosterSucceed", false);
    }

    private void OnDestroy()
    {
        if (this._baseData != null)
        {
            Object.Destroy(this._baseData.gameObject);
        }
    }
}
