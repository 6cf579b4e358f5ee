/*
 * Shows the lock label on a function entry. setData stores the table row and refreshes the view,
 * which picks one of two label objects by the row's lockico value and fills both texts with the
 * required level through localized strings.
 */
using DB;
using DG.Tweening;
using M;
using UnityEngine;
using UnityEngine.UI;

//锁描述
public class OpenFuncLock : MonoBehaviour {
    [SerializeField]
    private GameObject typeA;
    [SerializeField]
    private GameObject typeB;
    [SerializeField]
    private Text txt_typeA;
    [SerializeField]
    private Text txt_typeB;
    private Base_openFunc data;
    protected void Start() {

    }
    //设置按钮类型 对应base表数据
    public void setData(Base_openFunc _data) {
        data = _data;
        updataUI();
    }
    //更新界面显示
    public void updataUI() {
        if (data == null) {
            return;
        }
        // -1 hides both labels and sets no text.
        if (data.lockico == -1) {
            typeA.gameObject.SetActive(false);
            typeB.gameObject.SetActive(false);
            return;
        }
        // 0 shows typeA and 1 shows typeB; any other value shows neither, though both texts are
        // still filled.
        typeA.gameObject.SetActive(data.lockico == 0);
        typeB.gameObject.SetActive(data.lockico == 1);
        txt_typeA.text = Language.Get(71, new string[] { data.lv.ToString() }, '#');
        txt_typeB.text = Language.Get(72, new string[] { data.lv.ToString() }, '#');
    }
}
