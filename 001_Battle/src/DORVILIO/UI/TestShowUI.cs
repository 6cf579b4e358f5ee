/*
 * Keeps loaded UI panels on a static stack where only the top panel is active. Each panel's canvas
 * sortingOrder equals its position counted from the bottom. Show either loads a prefab from
 * Resources and pushes it, or, for a panel already open, lifts the panels above it onto a second
 * stack. It then puts them back with the chosen panel on top. Hide lifts and restores panels the
 * same way, drops and destroys the given one, and activates the new top. The static per-panel
 * fields cache each instance, and OnGUI draws test buttons that open the panels.
 */
using System.Collections;
using UnityEngine;

namespace DORVILIO.UI
{
    /// <summary>
    /// 测试界面栈的显示与隐藏
    /// </summary> 
    public class TestShowUI : MonoBehaviour
    {

        /// <summary>
        /// Open panels, with the shown one on top; being static, it is shared by every caller.
        /// </summary>
        static Stack uiStack = new Stack();
        /// <summary>
        /// Holder used while reordering; PutBack drains it, so it is empty between calls.
        /// </summary>
        static Stack uiSwapStack = new Stack();
        /// <summary>
        /// Cached instances. Once Destroy takes effect they compare equal to null, so the next Show
        /// loads a new copy.
        /// </summary>
        static GameObject panel_buy = null;
        static GameObject panel_shop = null;
        static GameObject panel_equie_bag = null;
        static GameObject panel_card = null;
        static GameObject panel_SpringShop = null;
        /// <summary>
        /// 显示界面
        /// </summary>
        /// <param name="panel">需要显示的界面Gameobjectlei</param>
        /// <param name="respath">界面的预制体路径</param>
        /// <returns></returns>
        static GameObject Show(GameObject panel, string respath)
        {
            GameObject panelModel = null;
            // A null or destroyed panel means a fresh instance is loaded.
            if (panel == null) //创建一个新Panel
            {
                GameObject go = Resources.Load<GameObject>(respath);
                if (go != null)
                {
                    panelModel = Instantiate(go) as GameObject;
                    Canvas canvas = panelModel.GetComponent<Canvas>();
                    // Needs a Canvas on the prefab and a camera tagged UICamera in the scene.
                    canvas.worldCamera = GameObject.FindWithTag("UICamera").GetComponent<Camera>();

                    //先把栈顶的Panel设置为deactive
                    if (uiStack.Count > 0)
                    {
                        ((GameObject)uiStack.Peek()).SetActive(false);
                    }

                    //将新创建的Panel压入栈
                    uiStack.Push(panelModel);
                    // Example: with two panels already open, the new one gets sortingOrder 3.
                    canvas.sortingOrder = uiStack.Count;
                    Debug.Log("stack : " + uiStack.Count);
                }

                // Returns null when the prefab path does not load.
                return panelModel;
            }
            else
            {
                // The stack must be non-empty here, since Stack.Peek throws on an empty stack.
                if (panel == uiStack.Peek()) //要出示Panel是栈顶的Panel,不用做处理
                {
                    return panel;
                }

                //将已存在的Panel压入中间栈
                uiSwapStack.Push(panel);
                // The chosen panel goes onto the holder first, so when PutBack drains the holder
                // last-in-first-out, that panel lands on top. Example: with A B C D from the
                // bottom, showing B leaves A C D B, with sortingOrders 1 to 4.
                panel.SetActive(true);

                //把栈顶的Panel设置为deactive
                if (uiStack.Count > 0)
                {
                    ((GameObject)uiStack.Peek()).SetActive(false);
                }

                //弹出栈中的Panel，并压入中间栈
                GameObject pel;
                while (true)
                {
                    // The panel must be on the stack; popping past the bottom throws.
                    pel = (GameObject)uiStack.Pop();
                    if (pel == panel)
                    {
                        break;
                    }
                    uiSwapStack.Push(pel);
                }

                // Pushes panels back in their old order with the chosen one last.
                PutBack();

                return panel;
            }
        }

        /// <summary>
        /// Puts the panels lifted aside back on the stack in their old order, renumbering sortingOrder
        /// from the bottom.
        /// </summary>
        static void PutBack()
        {
            while (uiSwapStack.Count > 0)
            {
                GameObject pel = (GameObject)uiSwapStack.Pop();
                uiStack.Push(pel);
                Canvas canvas = pel.GetComponent<Canvas>();
                canvas.sortingOrder = uiStack.Count;
            }
        }

        /// <summary>
        /// 隐藏界面
        /// </summary>
        /// <param name="go"></param>
        static void Hide(GameObject go)
        {
            // go tests true only while the object exists, so a never-shown or destroyed panel is
            // ignored.
            if (go)
            {
                // Lifts the panels above go aside, takes go out, then puts them back in order.
                GameObject pel;
                // go itself is popped but not kept. If go is not on the stack, every panel is
                // lifted and put back unchanged, and go is still destroyed.
                while (uiStack.Count > 0 && (pel = (GameObject)uiStack.Pop()) != go)
                {
                    uiSwapStack.Push(pel);
                }
                PutBack();
                Destroy(go);

                // The new top was deactivated when the hidden panel came above it, so it is shown
                // again.
                if (uiStack.Count > 0)
                {
                    ((GameObject)uiStack.Peek()).SetActive(true);
                }
            }
        }

        #region 以下 生成对应的界面
        /// <summary>
        /// Each Show stores the returned instance in its cache field, so a later call reorders the
        /// panel instead of loading it again.
        /// </summary>
        public static GameObject ShowBuy()
        {
            return panel_buy = Show(panel_buy, "UI/Panel_Buy");
        }

        public static void HideBuy()
        {
            Hide(panel_buy);
        }

        public static GameObject ShowShop()
        {
            return panel_shop = Show(panel_shop, "UI/Panel_Shop");
        }


        public static void HideShop()
        {
            Hide(panel_shop);
        }
        
        public static GameObject ShowEquieBag()
        {
            return panel_equie_bag = Show(panel_equie_bag, "UI/Panel_EquieBag");
        }

        public static void HideEquieBag()
        {
            Hide(panel_equie_bag);
        }

        public static GameObject ShowCard()
        {
            return panel_card = Show(panel_card, "UI/Panel_Card");
        }

        public static void HideCard()
        {
            Hide(panel_card);
        }
        
        public static GameObject ShowSpringShop()
        {
            return panel_SpringShop = Show(panel_SpringShop, "UI/Panel_SpringShop");
        }

        public static void HideSpringShop()
        {
            Hide(panel_SpringShop);
        }

        void OnGUI()
        {
            if (GUILayout.Button("Show Buy"))
            {
                ShowBuy();
            }

            if (GUILayout.Button("Show Shop"))
            {
                ShowShop();
            }

            if (GUILayout.Button("Show Equie Bag"))
            {
                ShowEquieBag();
            }

            if (GUILayout.Button("Show Card"))
            {
                ShowCard();
            }

            if (GUILayout.Button("Spring Shop"))
            {
                ShowSpringShop();
            }

        }

        #endregion
    }

}
