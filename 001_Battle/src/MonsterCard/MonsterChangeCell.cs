/*
 * A row in the monster exchange list, pooled the same way as the card list row but with three
 * kinds: typeOf 1 sets a chapter title, typeOf 2 sets an info text, and any other value fills
 * MonsterChangeCellChild children from listBase. Only the last kind resizes the row to vo.height.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace MonsterCard
{
    public class MonsterChangeCell : MonoBehaviour
    {

        [SerializeField]
        TextMeshProUGUI txt_title;
        [SerializeField]
        Text txt_infoTip;
        [SerializeField]
        RectTransform cont;
        [SerializeField]
        GameObject prefabCell;

        List<MonsterChangeCellChild> listChild;

        private RectTransform rect;

        void Awake()
        {
            if (prefabCell)
            {
                prefabCell.gameObject.SetActive(false);
            }
        }

        void Start()
        {

        }

        public void setData(MonsterChangeView_VO vo)
        {
            // Title and info rows return before the resize at the end.
            if (vo.typeOf == 1)
            {
                txt_title.text = vo.chapterName;
                return;
            }
            else if (vo.typeOf == 2)
            {
                txt_infoTip.text = vo.infoStr;
                return;
            }
            else
            {
                for (int i = 0; i < vo.listBase.Count; i++)
                {
                    if (listChild == null)
                    {
                        listChild = new List<MonsterChangeCellChild>();
                    }
                    // Children are reused by index; new ones are copied from prefabCell only past
                    // the current count.
                    if (listChild.Count > i)
                    {
                        listChild[i].setData(vo.listBase[i]);
                    }
                    else
                    {
                        GameObject obj = Instantiate(prefabCell);
                        obj.gameObject.SetActive(true);
                        obj.transform.SetParent(cont, false);
                        MonsterChangeCellChild mc = obj.GetComponent<MonsterChangeCellChild>();
                        mc.setData(vo.listBase[i]);
                        listChild.Add(mc);
                    }
                }
                if (listChild != null && listChild.Count > vo.listBase.Count)
                {
                    // The iterator leaves i unchanged, so each pass removes the child at index
                    // listBase.Count until the counts match.
                    for (int i = vo.listBase.Count; i < listChild.Count; i--, i++)
                    {
                        Destroy(listChild[i].gameObject);
                        listChild.RemoveAt(i);
                    }
                }
            }
            if (rect == null)
            {
                rect = gameObject.GetComponent<RectTransform>();
            }
            // The width is kept; the height comes from vo.
            rect.sizeDelta = new Vector2(rect.rect.width, vo.height);
        }
    }
}
