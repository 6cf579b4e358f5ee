/*
 * Keeps the current language code and serves fonts and sprites from the "font" asset bundle, which
 * is loaded into the "FONT" group. The code is saved in PlayerPrefs under "user_lang". Initialize
 * must load that bundle before GetFont or GetSprite can find assets in it. Setting Lang unloads
 * the FONT group, so fonts loaded for the previous language are not kept. GetLabel(Text, ...)
 * applies both parts to a label: it sets the font from the bundle and the text from GetLabel(key).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using SimpleSQL;
using UnityEngine;
using UnityEngine.UI;

public class LanguageKit
{
    private static int _langColumn = -1;

    /// <summary>
    /// Cached language code; the getter resolves a new value only while this is empty.
    /// </summary>
    private static string _lang = "zh_hans";

    /// <summary>
    /// 获取当前语言。（默认语言为简中）
    /// </summary>
    public static string Lang
    {
        get
        {
            // An empty cache is filled once. A choice saved in PlayerPrefs wins; otherwise the
            // device language picks the code, so a Korean system gives "ko" and any language not
            // listed gives "en".
            if (_lang.Equals(string.Empty))
            {
                string strLang = PlayerPrefs.GetString("user_lang");
                //本地保存为空代表游戏新用户
                if (strLang.Equals(string.Empty))
                {
                    switch (Application.systemLanguage)
                    {
                        case SystemLanguage.Chinese:
                            _lang = "zh_hans";
                            break;
                        case SystemLanguage.ChineseTraditional:
                            _lang = "zh_hant";
                            break;
                        case SystemLanguage.Japanese:
                            _lang = "ja";
                            break;
                        case SystemLanguage.Korean:
                            _lang = "ko";
                            break;
                        default:
                            _lang = "en";
                            break;
                    }
                }
                else
                {
                    _lang = strLang;
                }
            }

            return _lang;
        }
        set
        {
            // The choice is stored under the same "user_lang" key that the getter reads when the
            // cache is empty.
            _langColumn = -1;

            _lang = value;
            PlayerPrefs.SetString("user_lang", _lang);

            //清空语言字体
            LoadManager.UnloadAssetBundleGroup("FONT", false, true);
        }
    }

    /// <summary>
    /// 初始化语言文件。
    /// </summary>
    public static IEnumerator Initialize()
    {
        string[] assetNames = new string[] { "font" };
        // The returned update object is itself the IEnumerator, so callers can run it as the
        // coroutine for this load. The callback destroys the first object it is handed.
        AssetBundleUpdate abUpdate = LoadManager.LoadAssetBundle(assetNames, "FONT", (arg1, arg2) =>
        {
            UnityEngine.Object.Destroy(arg1);
        });

        return abUpdate;
    }

    /// <summary>
    /// 语言替换接口。
    /// </summary>
    /// <param name="label">目标标签</param>
    /// <param name="fontName">语言字体</param>
    /// <param name="key">语言关键字</param>
    public static void GetLabel(Text label, string fontName, string key)
    {
        label.font = GetFont(fontName);
        label.text = GetLabel(key);
    }

    /// <summary>
    /// 获取当前语言下指定的字符。
    /// </summary>
    /// <param name="key">翻译键值。</param>
    /// <returns></returns>
    public static string GetLabel(string key)
    {
        return key;
    }

    /// <summary>
    /// 使用固定语言字体。
    /// </summary>
    /// <param name="fontName"></param>
    /// <returns></returns>
    public static Font GetFont(string fontName)
    {
        return LoadManager.GetBundleAsset<Font>("font", fontName);
    }

    /// <summary>
    /// 获取多语言的图片资源
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static Sprite GetSprite(string key)
    {
        return LoadManager.GetBundleAsset<Sprite>("font", key);
    }
}
