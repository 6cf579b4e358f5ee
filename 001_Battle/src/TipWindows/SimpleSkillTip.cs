/*
 * Tip panel that shows a title and two text lines, and hides itself when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TipWindows
{
    public class SimpleSkillTip : MonoBehaviour
    {
        [SerializeField]
        Text txt_title;
        [SerializeField]
        Text txt_content;
        [SerializeField]
        Text txt_content2;

        //所有底层按钮
        Button btn;

        public void setInfo(string title, string content, string content2 = "")
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            txt_title.text = title;
            txt_content.text = content;
            txt_content2.text = content2;

            // The Button is added on the first setInfo only, so repeated calls do not stack click
            // listeners.
            if (btn == null)
            {
                btn = gameObject.AddComponent<Button>();
                btn.onClick.AddListener(hidden);
            }

        }

        public void hidden()
        {
            gameObject.SetActive(false);
        }
    }
}
