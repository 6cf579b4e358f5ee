/*
 * Point widget for one disk. SetData paints the points and connecting lines and sets the toggles,
 * then SelectPoint passes the selected index to callBack. Below level 2 each point follows its
 * spec value and lines light when both ends are complete. From level 2 up, sprites follow level
 * and sort and all lines are lit. Each point cell calls SelectPoint when its toggle turns on,
 * which makes the disk panel react.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 盘面上的点
/// </summary>
public class SuperEquipPoint : MonoBehaviour
{
    [SerializeField]
    SuperEquipPointCell[] points;

    [SerializeField]
    Image[] lines;

    [SerializeField]
    protected Sprite[] pointsSpr;

    [SerializeField]
    Sprite[] linesSpr;

    [SerializeField]
    GameObject objEff;

    [SerializeField]
    Sprite[] pointLvSpr;

    User_artifact userArtifact;

    /// <summary>
    /// Set by the disk panel and cleared when it is disabled or this widget is destroyed.
    /// </summary>
    public Action<int> callBack;    // 保存点击的点是第几个

    int curSelectPoint;

    Color alphaColor = new Color(1f, 1f, 1f, 0.29411766f);

    Color alphaColorC = new Color(1f, 1f, 1f, 1f);

    public void SetData(User_artifact _userArtifact, int _curSelectPoint)
    {
        userArtifact = _userArtifact;

        // An index at or past the point count leaves the whole widget unchanged.
        if (_curSelectPoint >= points.Length)       // 最佳时候不进行点的选择
            return;

        // -1 keeps the previous selection and skips all toggle changes.
        if (_curSelectPoint != -1)
            curSelectPoint = _curSelectPoint;

        if (userArtifact.lv <= 1)     // (**还没有升装备，且还有点未激活状态*)
        {
            string[] arry = userArtifact.spec;
            for (int i = 0, iMax = arry.Length; i < iMax; i++)
            {
                // Spec value 0 gives pointsSpr[0], 1 gives pointsSpr[0] plus the effect, and any
                // other value gives pointsSpr[1].
                if (int.Parse(arry[i]) == 0)        // 未激活
                {
                    points[i].SetContent(pointsSpr[0]); 
                }
                else if(int.Parse(arry[i]) == 1)    // 升级激活
                {
                    points[i].SetContent(pointsSpr[0], objEff);                        
                }
                else                                // 完全激活
                {
                    points[i].SetContent(pointsSpr[1]);
                }
            }

            if (_curSelectPoint != -1)
            {
                Toggle toggle = points[curSelectPoint < points.Length ? curSelectPoint : points.Length].GetComponent<Toggle>();
                toggle.isOn = true;
            }

            string[] lineArry = userArtifact.BaseArtifact.line.ToArray();       // 连在一起的线段
            for (int i = 0, iMax = lineArry.Length; i < iMax; i++)
            {
                // Each line entry is "a_b" with two 1-based point numbers. Example: "1_3" is lit
                // only when spec[0] and spec[2] are both 2.
                string[] data = lineArry[i].ToArray('_');

                int firstLine = int.Parse(data[0]);

                if (int.Parse(arry[firstLine - 1]) == 2 && int.Parse(arry[int.Parse(data[1]) - 1]) == 2)        // 如果两个都激活了
                {
                    lines[i].color = alphaColorC;
                }
                else
                    lines[i].color = alphaColor;
            }
        }
        else                                // 升级过那就都激活了
        {
            int i = 0;

            // 默认线段状态都是亮的
            for (i = 0; i < lines.Length; i++)
            {
                lines[i].color = alphaColorC;
            }

            SuperEquipPointCell p;

            int sort = userArtifact.sort;

            // 升一级就亮
            for (i = 0; i < points.Length; i++)
            {
                p = points[i];
                if (i < sort)
                {                    
                    int topnLv = userArtifact.lv - 1;
                    // Points below sort use the sprite for lv-1 and the rest use lv-2, both
                    // clamped into the sprite array. Example: lv 3, sort 2, 5 sprites gives points
                    // 0 and 1 index 2 and the rest index 1.
                    topnLv = topnLv < pointLvSpr.Length ? topnLv > 0 ? topnLv : 0 : pointLvSpr.Length - 1;

                    p.SetContent(pointLvSpr[topnLv]);
                }
                else
                {                    
                    int topnLv = userArtifact.lv - 2;
                    topnLv = topnLv < pointLvSpr.Length ? topnLv > 0 ? topnLv : 0 : pointLvSpr.Length - 1;

                    p.SetContent(pointLvSpr[topnLv]);
                }

                if (_curSelectPoint != -1)      // 刷新界面的时候，避免影响另一个界面的调用，通过_curSelectPoint参数来控制curruntSelet
                {
                    Toggle toggle = points[i].GetComponent<Toggle>();
                    toggle.isOn = _curSelectPoint == i ? true : false;
                }
            }
        }

        // Fires callBack with the stored selection on every path past the early return, even when
        // the selection did not change.
        SelectPoint(curSelectPoint);
    }

    /// <summary>
    /// 选择哪个点
    /// </summary>

    public void SelectPoint(int index)
    {
        curSelectPoint = index;
        

        if (callBack != null)       // 因为选择出不出来属性加绑定的监听，为了以防选择报空，强制加上监听
            callBack(index);
    }

    public GameObject PointObject(int index)
    {
        // Out-of-range indexes at the top return null.
        if (index >= points.Length)
        {
            return null;
        }
        return points[index].gameObject;
    }

    public GameObject PointObj()
    {     
        return points[curSelectPoint].gameObject;   // 当前选中的天赋点
    }

    private void OnDestroy()
    {
        callBack = null;
    }
}
