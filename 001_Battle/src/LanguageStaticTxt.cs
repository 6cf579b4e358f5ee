/*
 * Writes a localized string into this object's text component once, at Start. When isCover is set,
 * the string comes from LanguageCoverData.GetCover; otherwise it comes from Language.Get. Both
 * lookups take LID, null and '#'. A legacy Text component takes priority, a TextMeshProUGUI is
 * used only when there is none, and with neither nothing is written. An LID of -1 leaves the text
 * untouched.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;//需要引用这个命名空间，text mesh pro

public class LanguageStaticTxt : MonoBehaviour
{
    [SerializeField]
    int LID = -1;
    [SerializeField]
    bool isCover;
    /// <summary>
    /// Read-only access to the serialized LID.
    /// </summary>
    public int ID
    {
        get
        {
            return LID;
        }
    }

    void Start()
    {
        if (LID != -1)
        {
            Text curText = null;
            curText = this.GetComponent<Text>();

            //优先判断是否是旧版Text
            if (curText != null)
            {
                if (isCover)
                {
                    curText.text = LanguageCoverData.GetCover(LID, null, '#');
                }
                else if (!isCover)
                {
                    curText.text = Language.Get(LID, null, '#');
                }
            }
            else
            {
                //不是旧版Text那么就尝试获取mesh pro
                //导入mesh pro需要在windows->Package Manager->Advanced中开启innternal,然后先安装ugui，再安装Text Mesh Pro

                TextMeshProUGUI curMeshPro = null;
                curMeshPro = this.GetComponent<TextMeshProUGUI>();

                if (curMeshPro != null)
                {
                    if (isCover)
                    {
                        curMeshPro.text = LanguageCoverData.GetCover(LID, null, '#');
                    }
                    else
                    {
                        curMeshPro.text = Language.Get(LID, null, '#');
                    }
                }
            }
        }
    }
}
