/*
 * Places buff icons under a RectTransform named "BuffTr", found in Awake, and sizes each icon as a
 * square matching the parent's height. New icons go to the front of buffsObj, and only the first
 * three entries stay active, so the three newest icons are the ones shown. Removing an icon also
 * drops destroyed entries and then applies the same three-icon visibility rule to what remains.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Battle.Buff
{
    public class BuffUIController : MonoBehaviour
    {
        public RectTransform buffParent;
        public List<GameObject> buffsObj = new List<GameObject>();
        void Awake()
        {
            buffParent = transform.SearchComponent<RectTransform>(gameObject, "BuffTr", true);
        }

        public void AddBuffIcon(GameObject obj)
        {
            obj.transform.SetParent(buffParent, false);
            // The icon needs a LayoutElement component, because its size fields are set without a
            // null check.
            var temp = obj.GetComponent<LayoutElement>();
            temp.useGUILayout = true;
            // Width and height both come from the parent's height, so a 40-unit-high bar gives 40
            // × 40 icons.
            temp.preferredWidth = buffParent.sizeDelta.y;
            temp.preferredHeight = buffParent.sizeDelta.y;
            temp.minWidth = buffParent.sizeDelta.y;
            temp.minHeight = buffParent.sizeDelta.y;
            buffsObj.Insert(0, obj);
            for (int i = 0; i < buffsObj.Count; i++)
            {
                if (i < 3)
                    buffsObj[i].SetActive(true);
                else
                    buffsObj[i].SetActive(false);
            }
        }

        public void RemoveBuffIcon(GameObject obj)
        {
            buffsObj.Remove(obj);
            for (int i = 0; i < buffsObj.Count; i++)
            {
                // A destroyed GameObject tests false; it is removed, and i moves back one so the
                // entry that shifts into its slot is still checked.
                if (!buffsObj[i])
                {
                    buffsObj.RemoveAt(i);
                    i--;
                }
                else
                {
                    if (i < 3)
                        buffsObj[i].SetActive(true);
                    else
                        buffsObj[i].SetActive(false);
                }
            }
        }
    }
}
