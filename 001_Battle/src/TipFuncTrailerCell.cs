/*
 * Displays one previewed function in a list, with its name, icon and selection marker taken from a
 * Base_openFunc row. Clicks report that row back through the callback given to setData.
 */
using DB;
using DG.Tweening;
using M;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

//预览功能
public class TipFuncTrailerCell : MonoBehaviour {
    [SerializeField]
    private TextMeshProUGUI txt_name;
    [SerializeField]
    private Image img;
    [SerializeField]
    private GameObject select;
    private Base_openFunc data;
    private System.Action<Base_openFunc> click;
    private bool isSelect;
    private bool isAwake = true;
    protected void Start() {
        updataUI();
    }
    //设置数据
    public void setData(Base_openFunc _data, System.Action<Base_openFunc> _click, bool _isSelect) {
        isSelect = _isSelect;
        click = _click;
        data = _data;
        // The first setData skips refreshing because Start refreshes afterwards, so setData must
        // run before Start; later calls refresh at once.
        if (isAwake) {
            isAwake = false;
        } else {
            updataUI();
        }
    }
    //刷新界面显示
    private void updataUI() {
        txt_name.text = data.name2;//名称
        select.gameObject.SetActive(isSelect);//选择标签
        // The icon is resolved from the row's tipico through MainController.
        img.sprite = MainController.GetIconFunc(data.tipico);//图标
    }

    //点击
    public void OnClick() {
        // Does nothing until setData has supplied a callback.
        if (click != null) {
            click(data);
        }
    }
}
