/*
 * Looks up localized text by key through I2 LocalizationManager. It turns literal "\n" escapes
 * into newlines and, when arguments are given, fills them in with string.Format. Integer keys are
 * converted to strings, and the params overloads forward to the main lookup with '#'. The
 * component persists across scene loads, and the static dictionary is reset by Destroy.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;
using I2.Loc;


/// <summary>
/// 语言切换
/// </summary>
public class Language : MonoBehaviour
{
    static Dictionary<int, Base_language> dic = null;

    public static void Init()
    {
       
    }

    void Awake()
    {
        // Keeps this object alive when a new scene loads.
        UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
    }

    public static string Get(string key, string[] replaceStrings = null, char split = '#')
    {
        string text = LocalizationManager.GetTranslation(key);
        // A missing or empty translation yields an empty string.
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }
        // Converts the two-character sequence backslash-n into a real line break.
        string str = text.Replace("\\n", "\n");
        if (str == null)
        {
            return string.Empty;
        }
        if (replaceStrings != null)
        {
            string result = string.Empty;
            // If formatting fails, for example when the text uses {2} but only two arguments are
            // given, the key is logged and an empty string is returned instead of the raw text.
            try
            {
                result = string.Format(str, replaceStrings);
            }
            catch
            {
                Debug.LogError("<color=red>Error LanguageID:" + key + "</color>");
            }
            return result;
        }
        return str;
    }

    public static string Get(int key, string[] replaceStrings = null, char split = '#')
    {
        // An integer key becomes its decimal text, so 25028 looks up "25028".
        return Get(key.ToString(), replaceStrings, split);
    }

    public static string Get(string key, params string[] replaceStrings)
    {
        return Get(key, replaceStrings, '#');
    }

    public static string Get(int key, params string[] replaceStrings)
    {
        return Get(key.ToString(), replaceStrings, '#');
    }

    /// <summary>
    /// Names of text keys; each key is its own name.
    /// </summary>
    public static class LanKeys
    {
        public const string Equipment4 = "Equipment4";
        public const string Equipment9 = "Equipment9";
        public const string Equip_MasterLv = "Equip_MasterLv";
        public const string Equip_RefineLv = "Equip_RefineLv";
        public const string Equip_RefineSoulLv = "Equip_RefineSoulLv";
        public const string Equip_SameLvAll = "Equip_SameLvAll";
        public const string Piece_Not_Enough = "Piece_Not_Enough";
    }

    public static void Destroy()
    {
        // Clears the entries and then drops the dictionary reference.
        if (dic != null)
        {
            dic.Clear();
        }
        dic = null;
    }
}
