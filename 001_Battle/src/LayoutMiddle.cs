/*
 * Spaces the active children of this object interval apart, symmetrically about zero along one
 * axis, and places each one at offset on the other axis. The layout runs when the UI layout system
 * calls SetLayoutHorizontal on this ILayoutGroup, and from OnValidate in the editor.
 * SetLayoutVertical does nothing, so a single pass covers both axes. Inactive children are skipped
 * and keep their positions.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 旧版UGUI自动布局，不能绘制GUI的UIInputField 如果需要一起排序，请用LayoutMiddleGUI，效率比LayoutMiddle低
/// 自动排序组件 不可以嵌套使用
/// </summary>
public class LayoutMiddle : MonoBehaviour,ILayoutGroup, ILayoutController
{
    [SerializeField]
    float interval = 5;
    [SerializeField]
    float offset;
    [SerializeField]
    TypeLayout typeLayout;//垂直还是水平
    // Use this for initialization
    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {
		
    }

    void OnValidate()
    {

         SetLayoutHorizontal();
    }

    //提供接口
    public void SetLayoutHorizontal()
    {
        setLayVH();
    }

    public void SetLayoutVertical()
    {
    }

    public void setLayVH()
    {
        int childCount = this.gameObject.transform.childCount;
        List<Transform> childs = new List<Transform>();
        //过滤掉childs中 未激活的游戏物体
        for (int i = 0; i < childCount; i++)
        {
            Transform child = this.gameObject.transform.GetChild(i);
            if (child.gameObject.activeSelf)
            {
                childs.Add(child);
            }
        }
        // With no active children, both loops below run zero times and nothing moves.
        childCount = childs.Count;

        //单孩子
        if (childCount == 1)
        {
            Transform childT = childs[0];
            childT.transform.localPosition = setVect(0, childT.transform.localPosition);
            return;
        }

        //双数和单数 需要分别处理
        if (childCount % 2 == 0)
        {
            // With 4 children and an interval of 10, startIndex is 2 and the positions are -15,
            // -5, 5 and 15, so the two middle children sit half an interval either side of zero.
            int startIndex = childCount / 2;
            for (int i = 0; i < childCount; i++)
            {
                Transform childT = childs[i];
                Vector3 vect = childT.transform.localPosition;
                //从中间开始往两边分，前面的产生半个interval，坐标需要向<左边>移动
                if (i < startIndex)
                {
                    vect = setVect(-((startIndex - i) * interval) + interval / 2, vect);
                }
                else
                {//的后面的产生半个interval，坐标需要向<右边>移动
                    vect = setVect((i - startIndex + 1) * interval - interval / 2, vect);
                }
                childT.transform.localPosition = vect;
            }
        }
        else
        {
            // With 3 children and an interval of 10, startIndex is 1 and the positions are -10, 0
            // and 10, so the middle child sits at zero.
            int startIndex = (childCount - 1) / 2;
            for (int i = 0; i < childCount; i++)
            {
                Transform childT = childs[i];
                Vector3 vect = childT.transform.localPosition;

                //从中间开始往两边分，到中间的位置就是offset
                if (i < startIndex)
                {
                    vect = setVect(-((startIndex - i) * interval), vect);
                }
                else if (i > startIndex)
                {
                    vect = setVect((i - startIndex) * interval, vect);
                }
                else
                {
                    vect = setVect(0, vect);
                }
                childT.transform.localPosition = vect;
            }
        }
    }

    /// <summary>
    /// Puts value on the layout axis and offset on the other axis, keeping only z from the previous
    /// position.
    /// </summary>
    Vector3 setVect(float value, Vector3 vect)
    {
        if (typeLayout == TypeLayout.Horizontal)
        {
            vect = new Vector3(value, offset, vect.z);
        }
        else
        {
            vect = new Vector3(offset, value, vect.z);
        }
        return vect;
    }
}
/// <summary>
/// Chooses which axis setVect writes the spaced value to.
/// </summary>
public enum TypeLayout
{
    Horizontal = 0,
    Vertical
}
