/*
 * One row of a monster card list. A vo with typeOf 1 is a chapter header and only sets the title;
 * any other vo carries Base_monster entries shown as pooled child cells. Children are reused by
 * index, made from prefabCell when more are needed and removed when the new list is shorter, then
 * the row height is set from vo.height.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace MonsterCard
{
    public class MonsterCardListCell : MonoBehaviour
    {

        [SerializeField]
        TextMeshProUGUI txt_title;
        [SerializeField]
        RectTransform cont;
        [SerializeField]
        GameObject prefabCell;

        List<MonsterCardListCellChild> listChild;

        private RectTransform rect;

        /// <summary>
        /// The template stays inactive, so only the copies made in setData are visible.
        /// </summary>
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

        public void setData(MonsterCardListView_VO vo)
        {
            // Headers return before the resize at the end and keep their size.
            if (vo.typeOf == 1)
            {
                txt_title.text = vo.chapterName;
                return;
            }
            else
            {
                for (int i = 0; i < vo.listBase.Count; i++)
                {
                    if (listChild == null)
                    {
                        listChild = new List<MonsterCardListCellChild>();
                    }
                    // Existing children are reused by index, so a call with 3 entries after one
                    // with 5 rewrites children 0 to 2.
                    if (listChild.Count > i)
                    {
                        listChild[i].setData(vo.listBase[i]);
                    }
                    else
                    {
                        GameObject obj = Instantiate(prefabCell);
                        obj.gameObject.SetActive(true);
                        obj.transform.SetParent(cont, false);
                        MonsterCardListCellChild mc = obj.GetComponent<MonsterCardListCellChild>();
                        mc.setData(vo.listBase[i]);
                        listChild.Add(mc);
                    }
                }
                if (listChild != null && listChild.Count > vo.listBase.Count)
                {
                    // The iterator leaves i unchanged, so each pass removes the child at index
                    // listBase.Count until the list has that many children; with 5 children and 3
                    // entries, index 3 is removed twice.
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
            // The width is kept from the current rect; only the height comes from vo.
            rect.sizeDelta = new Vector2(rect.rect.width, vo.height);
        }
    }
}
