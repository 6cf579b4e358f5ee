/*
 * Loads one panel prefab from Resources at most once, caching it in a static field. Hide destroys
 * it, so the next Show loads a fresh copy.
 */
using UnityEngine;

namespace DORVILIO.UI
{
    public class UIPanel : MonoBehaviour
    {

        static GameObject panel = null;

        public static void Show()
        {
            if (panel == null)
            {
                GameObject go = Resources.Load<GameObject>("UI/PanelEquieBag");
                if (go)
                {
                    panel = Instantiate(go) as GameObject;
                    panel.GetComponent<Canvas>().worldCamera = GameObject.FindWithTag("UICamera").GetComponent<Camera>();
                }
            }
        }

        public static void Hide()
        {
            Destroy(panel);
            // Clearing the field right away lets Show load again in the same frame, before Destroy
            // takes effect.
            panel = null;
        }
    }
}
