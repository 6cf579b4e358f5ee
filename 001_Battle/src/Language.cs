using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;
using I2.Loc;
using I2.Loc.SimpleJSON;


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
        UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
    }

    public static string Get(string key, string[] replaceStrings = null, char split = '#')
    {
        string text = LocalizationManager.GetTranslation(key);
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }
        string str = text.Replace("\\n", "\n");
        if (str == null)
        {
            return string.Empty;
        }
        if (replaceStrings != null)
        {
            string result = string.Empty;
            try
            {
                // The array is passed as format arguments, so text placeholders {0}, {1} take the
                // values in order.
                result = string.Format(str, replaceStrings);
            }
            catch
            {
                // A format failure is only logged; the caller receives an empty string.
                Debug.LogError("<color=red>Error LanguageID:" + key + "</color>");
            }
            return result;
        }
        return str;
    }

    /// <summary>
    /// Numeric keys are looked up by their decimal text, e.g. 25028 as "25028".
    /// </summary>
    public static string Get(int key, string[] replaceStrings = null, char split = '#')
    {
        return Get(key.ToString(), replaceStrings, split);
    }

    public static void Destroy()
    {
        if (dic != null)
        {
            dic.Clear();
        }
        dic = null;
    }
}
