/*
 * Fills a mission text template. GetInfo splits its argument on ':' and, when a parameter part
 * exists, substitutes each comma-separated value into info with string.Format. A value containing
 * em_ is replaced by the localized name of that enemy.
 */
using System;
using SimpleSQL;

[Serializable]
public class Base_copy_mission
{
    public Base_copy_mission() { }

    [PrimaryKey]
    public int id { get; set; }

    public string info { get; set; }

    public string GetInfo(string _extra)
    {
        string _m_info = _extra;
        string missionInfo = string.Empty;
        string[] strAr = _m_info.ToArray(':', true, true);
        // With no ':' the raw template is returned. With more than two parts the result is an
        // empty string.
        if (strAr.Length == 1)
        {
            return info;
        }
        else if (strAr.Length == 2)
        {
            // Example: "x:em_5,3" fills {0} with the label of enemy 5 and {1} with "3".
            strAr = strAr[1].ToArray(',', true, true);
            string[] s = new string[strAr.Length];
            for (int i = 0; i < strAr.Length; i++)
            {
                if (strAr[i].IndexOf("em_") != -1)
                {
                    // Takes the text after the first '_' as the enemy id.
                    Base_enemy _enemy = DB.DBManager.I.DBH.SelectFirstDB<Base_enemy>("base_enemy", "id=" + strAr[i].ToArray('_', true, true)[1]);
                    s[i] = LanguageKit.GetLabel(_enemy.name);
                }
                else
                {
                    s[i] = strAr[i];
                }
            }
            missionInfo = string.Format(info, s);
        }
        return missionInfo;
    }
}
