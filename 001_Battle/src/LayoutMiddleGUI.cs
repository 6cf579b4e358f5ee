/*
 * Lines up the active RectTransform children left to right, once at Start or whenever setLayVH is
 * called. The children are moved under a temporary container with a left pivot and placed end to
 * end with interval gaps. Legacy Text children are measured by their glyph advances. The container
 * is then sized to the row, given a middle pivot and shifted left by half its width. The children
 * are moved back keeping their world positions, so they carry that shift, and the container is
 * destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 自动排序系统2 GUI 也可以对UGUI进行排序，看需求
/// 只能水平排序，垂直可以通过嵌套实现
/// </summary>
public class LayoutMiddleGUI : MonoBehaviour {

    [SerializeField]
    float interval = 5;
    [SerializeField]
    float offset;
    [SerializeField]
    TypeLayout typeLayout;//垂直还是水平
    private bool detele = false;
    // Use this for initialization
    void Start () {

        setLayVH();
    }
	
	// Update is called once per frame
	void Update () {
		
	}
    private void OnEnable()
    {
    }

    public void setLayVH() {
        GameObject gameobj = null;

        int childCount = this.gameObject.transform.childCount;
        List<RectTransform> childs = new List<RectTransform>();
        //过滤掉childs中 未激活的游戏物体
        for (int i = 0; i < childCount; i++)
        {
            Transform child = this.gameObject.transform.GetChild(i);
            // Skips a temporary container from an earlier call that is still a child, because
            // Destroy only takes effect at the end of the frame.
            if (child.gameObject.name.Equals("mguiL8845")) continue;
            if (child.gameObject.activeSelf && child.gameObject.GetComponent<RectTransform>() != null)
            {
                childs.Add(child.gameObject.GetComponent<RectTransform>());
            }
        }
        childCount = childs.Count;

        // With no usable children, no container is created.
        if (childCount == 0)
        {
            return;
        }

        detele = false;
        if (gameobj == null)
        {
            gameobj = new GameObject("mguiL8845");
        }

        gameobj.transform.SetParent(this.transform, false);
        RectTransform childRec;
        if (gameobj.GetComponent<RectTransform>() == null)
        {
            childRec = gameobj.AddComponent<RectTransform>();
        }else
        {
            childRec = gameobj.GetComponent<RectTransform>();
        }
        childRec.pivot = new Vector2(0,childRec.pivot.y);
        for (int i = 0; i < childCount; i++)
        {
            // Passing false keeps each child's local values, so anchoredPosition is set relative
            // to the container.
            childs[i].transform.SetParent(gameobj.transform , false);
            childs[i].pivot = new Vector2(0, 0.5f);

            //描文字版
            float posOffsetX = 0f;
            // The first child starts at x 0; each later child starts at the previous child's x
            // plus its width plus interval, so a 100-wide image at 0 with an interval of 5 puts
            // the next child at 105.
            if (i > 0)
            {
                if (childs[i - 1].transform.GetComponent<Text>() != null)
                {
                    float textWidth = 0;
                    Text text = childs[i - 1].transform.GetComponent<Text>();
                    //获取文字宽度
                    string context = text.text;
                    Font font = text.font;
                    CharacterInfo ch;
                    // The text width is the sum of each character's advance at the text's font
                    // size; if that sum is not positive, preferredWidth is used instead.
                    for (int j = 0; j < context.Length; ++j)
                    {
                        font.GetCharacterInfo(context[j], out ch, text.fontSize);
                        textWidth += ch.advance;
                    }
                    if (textWidth <= 0)
                    {
                        textWidth = text.preferredWidth;
                    }
                    posOffsetX = childs[i - 1].anchoredPosition.x + textWidth + interval;
                }
                else
                {
                    posOffsetX = childs[i - 1].anchoredPosition.x + childs[i - 1].sizeDelta.x + interval;
                }
            }
            childs[i].anchoredPosition = new Vector2(posOffsetX, childs[i].anchoredPosition.y);
        }
        //计算生成的子项的宽度
        float paddingX = childs[childs.Count - 1].sizeDelta.x;
        if (childs[childs.Count - 1].transform.GetComponent<Text>() != null)
        {
            float textWidth = 0;
            Text text = childs[childs.Count - 1].transform.GetComponent<Text>();
            //获取文字宽度
            string context = text.text;
            Font font = text.font;
            CharacterInfo ch;
            for (int j = 0; j < context.Length; ++j)
            {
                font.GetCharacterInfo(context[j], out ch, text.fontSize);
                textWidth += ch.advance;
            }
            if (textWidth <= 0)
            {
                textWidth = text.preferredWidth;
            }
            
            paddingX = textWidth;
        }
        
        // The container spans from 0 to the last child's end; for example, a last child at 105
        // with width 50 gives 155, and the anchored x then becomes -77.5.
        childRec.sizeDelta = new Vector2(childs[childs.Count - 1].anchoredPosition.x + paddingX, childRec.sizeDelta.y);
        childRec.pivot = new Vector2(0.5f, childRec.pivot.y);
        childRec.anchoredPosition = new Vector2(-(childRec.sizeDelta.x * 0.5f), childRec.anchoredPosition.y);

        for (int i = 0; i < childCount; i++)
        {
            // Passing true keeps each child where the container put it on screen; scale is reset
            // to 1 afterwards.
            childs[i].transform.SetParent(this.transform, true);
            childs[i].transform.localScale = new Vector3(1, 1, 1);
        }
        GameObject.Destroy(gameobj.gameObject);
        gameobj = null;
    }
}
