/*
 * Shows one disk point: sets its sprite and keeps at most one instantiated effect as a child. When
 * its toggle turns on, it reports its serialized index to the owning widget's SelectPoint.
 */
using UnityEngine;
using UnityEngine.UI;

// 盘面上点的脚本对象
public class SuperEquipPointCell : MonoBehaviour
{
    [SerializeField]
    int index;

    [SerializeField]
    Image imgPoint;

    [SerializeField]
    SuperEquipPoint superEquipPoint;

    GameObject objEff;

    public SuperEquipPointCell() { }

    public void SetContent(Sprite _spr, GameObject _objEff = null)
    {
        imgPoint.sprite = _spr;


        if (_objEff != null)
        {
            // The effect is created once. Later calls that pass an effect keep the existing
            // instance, which is placed on layer 5 with its children.
            if (objEff == null)
            {
                objEff = Instantiate(_objEff) as GameObject;
                objEff.transform.SetParent(transform, false);
                objEff.SetLayerRecursively(5);
            }
        }
        else
        {
            // Passing no effect destroys the current one, so repainting a point removes its
            // highlight.
            if (objEff != null)
            {
                Destroy(objEff);
                objEff = null;
            }
        }
    }

	public void OnChangeToggle(bool type)
	{
        if (type)
            superEquipPoint.SelectPoint(index);
	}

    void OnDestory()
    {
        objEff = null;
    }
}
