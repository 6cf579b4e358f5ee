/*
 * Plays a panel's opening effect on start. The CanvasGroup begins at maxScale and fully
 * transparent. iTween then scales it to one while a value tween raises its alpha from 0 to 1.
 */
using System.Collections;
using UnityEngine;

namespace DORVILIO.UI
{
    public class PanelShowAnimation : MonoBehaviour
    {
        /// <summary> 画布组件 </summary>
        public CanvasGroup cg;

        /// <summary> 缩放过程的持续时间 </summary>
        public float time;

        /// <summary> 最大比例 </summary>
        public Vector3 maxScale;

        // Use this for initialization
        void Start()
        {
            // Both are set before the tweens start, so the first frame already shows the start
            // state.
            cg.transform.localScale = maxScale;
            cg.alpha = 0;

            var ht1 = new Hashtable();

            ht1.Add("from", 0f);        
            ht1.Add("to", 1f);
            ht1.Add("time", time);
            ht1.Add("delay", 0.1f);
            ht1.Add("easetype", iTween.EaseType.easeInOutQuint);
            // iTween calls these methods by name on this GameObject, so renaming them silently
            // drops the callbacks. The alpha tween begins 0.1 seconds after the scale tween.
            ht1.Add("onupdate", "UpdateAlpha");
            ht1.Add("oncomplete", "ShowComplete");

            iTween.ValueTo(gameObject, ht1);

            var ht2 = new Hashtable();
            ht2.Add("easeType", iTween.EaseType.easeOutCubic);         
            ht2.Add("scale", Vector3.one);
            ht2.Add("time", time);
            iTween.ScaleTo(cg.gameObject, ht2);
        }


        /// <summary>
        /// 显示完成之后会调用这个方法
        /// </summary>
        void ShowComplete()
        {
        }

        void UpdateAlpha(float alpha)
        {
            cg.alpha = alpha;
        }
    }
}
