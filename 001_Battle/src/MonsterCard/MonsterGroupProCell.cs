/*
 * A row of a group property list: typeOf 1 writes infoStr to the title, and any other type writes
 * StrRight to the right-hand text and sets the row height to vo.height, keeping its width.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace MonsterCard
{
    public class MonsterGroupProCell : MonoBehaviour
    {
        [SerializeField]
        TextMeshProUGUI txt_title;
        [SerializeField]
        Text txt_Left;
        [SerializeField]
        Text txt_Right;


        private RectTransform rect;

        void Awake()
        {

        }

        void Start()
        {
    
        }

        public void setData(MonsterGroupProtView_VO vo)
        {
            if (vo.typeOf == 1)
            {
                txt_title.text = vo.infoStr;
            }
            else
            {
                txt_Right.text = vo.StrRight;

                // The RectTransform is looked up on the first resize and cached.
                if (rect == null)
                {
                    rect = gameObject.GetComponent<RectTransform>();
                }
                RectTransform rectRight = txt_Right.gameObject.GetComponent<RectTransform>();
                rect.sizeDelta = new Vector2(rect.rect.width, vo.height);
            }
        }
    }
}
