/*
 * A Text component whose text setter passes every non-empty value through LanguageKit.GetLabel
 * before storing it. SetLangFont can replace its font with one named by an I2 Localization term.
 */
using I2.Loc;
using SimpleSQL;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 多语言类。（功能和I2简单Language一模一样）
/// </summary>
public class LanguageLabel : Text
{
    /// <summary>
    /// 语言字体（此字体可覆盖主字体）
    /// </summary>
    public string langFont = string.Empty;

    /// <summary>
    /// 语言前缀
    /// </summary>
    public string prefix = string.Empty;

    /// <summary>
    /// 语言后缀
    /// </summary>
    public string suffix = string.Empty;

    protected override void Awake()
    {
        base.Awake();
    }

    public override string text
    {
        get { return base.text; }
        set
        {
            // Null and empty both clear the text, and the vertex rebuild is skipped when it is
            // already empty. A new value is compared with the stored, already converted text, so
            // it is converted again whenever the two differ.
            if (string.IsNullOrEmpty(value))
            {
                if (string.IsNullOrEmpty(m_Text))
                    return;
                m_Text = string.Empty;
                SetVerticesDirty();
            }
            else if (m_Text != value)
            {
                m_Text = LanguageKit.GetLabel(value);
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }
    }

    /// <summary>
    /// 设置特殊字体
    /// </summary>
    public void SetLangFont(string lFont)
    {
        if (langFont.Equals(lFont))
            return;
        langFont = lFont;

        // An empty name keeps the current font. Otherwise the term is translated first, and that
        // translation names the Font asset to use.
        if (!langFont.Equals(string.Empty))
            font = LocalizationManager.GetTranslatedObject<Font>(
                LocalizationManager.GetTermTranslation(langFont), null);
    }
}
