/*
 * Forwards the animation-complete call to the assigned TipOpenFunc's animPlayComp.
 */
using DB;
using DG.Tweening;
using M;
using UnityEngine;
using UnityEngine.UI;

//调用动画和灰色
public class OpenFuncAnimEvent : MonoBehaviour {
    [SerializeField]
    private TipOpenFunc tipOpenFunc;
    protected void Start() {

    }
    //动画播放完成
    public void animPnayComp() {
        tipOpenFunc.animPlayComp();
    }
}
