/*
 * Maps an enum category plus a numeric index to a display string taken from Language. The
 * dictionary is built lazily: GetData calls Init, which runs DataInit once and sets the flag.
 * Clear drops the dictionary and the flag, so the next GetData rebuilds it. DataInit also
 * overwrites most of the public static arrays with localized text. Those arrays hold their
 * hard-coded Chinese defaults until some instance first initialises, and they keep the localized
 * values even after Clear. Because they are static, every instance shares them.
 */
using System.Collections.Generic;
using UnityEngine;

public class Number2String
{
    /// <summary>
    /// Prevents DataInit from running twice. Without it, a second run would add the same keys again
    /// and Dictionary.Add would throw.
    /// </summary>
    private bool _isInit = false;

    /// <summary>
    /// Index 0 is string.Empty in several arrays, so a value counted from 1 lands on the first real
    /// name. PROPERTY, GROUP and DRESS_PART are never reassigned by DataInit and keep these
    /// literals.
    /// </summary>
    public static string[] QUALITY_CH = new string[] { string.Empty, "优秀", "稀有", "史诗", "传说", "神话" };
    public static string[] QUALITY = new string[] { string.Empty, "绿", "蓝", "紫", "橙", "红" };
    public static string[] CAREER = new string[] { string.Empty, "战士", "射手", "法师" };
    public static string[] GROUP = new string[] { string.Empty, "帝王组", "钻石组", "黄金组", "白银组", "见习组", "新兵组" };
    public static string[] DRESS_PART = new string[] { string.Empty, "头", "身", "背", "武器" };
    public static string[] PROPERTY = new string[] { "血量", "攻击", "物防", "魔防", "血量成长", "攻击成长", "物防成长", "魔防成长", "暴击率", "命中率", "闪避率", "体格", "硬直", "暴击加伤", "暴击减伤", "伤害加成", "伤害减免" };
    public static string[] GUILD_DUTY = new string[] { "普通成员", "长老", "会长" };
    public static string[] RANK_LIST_INFO = new string[] { "新服战力榜 前十名", "公会首领榜 前十名", "鲜花榜 前十名" };
    public static string[] CAREER_NAME = new string[] { "见习战士", "见习法师" };

    public static string[] HURT_TYPE = new string[] { string.Empty, "物理伤害", "魔法伤害" };
    public static string[] WEEKLY_TYPE = new string[] { "周日", "周一", "周二", "周三", "周四", "周五", "周六" };

    /// <summary>
    /// This is null until Init runs and null again after Clear, so reading it directly instead of
    /// through GetData can hit null.
    /// </summary>
    public Dictionary<ENumber2String, string[]> dict;
    public Number2String()
    {
    }
    public void Init()
    {
        if (_isInit == false)
        {
            DataInit();
            _isInit = true;
        }
    }
    void DataInit()
    {
        dict = new Dictionary<ENumber2String, string[]>();
        string[] data = new string[] { string.Empty, Language.Get(47001), Language.Get(47002), Language.Get(47003), Language.Get(47004), Language.Get(47005) };
        dict.Add(ENumber2String.QUALITY_CH, data);
        data = new string[] { string.Empty, Language.Get(47006), Language.Get(47007), Language.Get(47008), Language.Get(47009), Language.Get(47010) };
        dict.Add(ENumber2String.QUALITY, data);
        data = new string[] { string.Empty, Language.Get(47011), Language.Get(47012), Language.Get(47013) };
        dict.Add(ENumber2String.CAREER, data);
        // GROUP and DRESS_PART are registered with empty arrays, so GetData returns string.Empty
        // for them at every index. The static arrays of the same names still hold entries.
        data = new string[] { };
        dict.Add(ENumber2String.GROUP, data);
        data = new string[] { };
        dict.Add(ENumber2String.DRESS_PART, data);
        data = new string[] { Language.Get(47014), Language.Get(47015), Language.Get(47016) };
        dict.Add(ENumber2String.GUILD_DUTY, data);
        data = new string[] { Language.Get(47017), Language.Get(47018), Language.Get(47019) };
        dict.Add(ENumber2String.RANK_LIST_INFO, data);
        data = new string[] { string.Empty, Language.Get(47024), Language.Get(47025) };
        dict.Add(ENumber2String.HURT_TYPE, data);
        //语言格式化修改
        QUALITY_CH = new string[] { string.Empty, Language.Get(47001), Language.Get(47002), Language.Get(47003), Language.Get(47004), Language.Get(47005) };
        QUALITY = new string[] { string.Empty, Language.Get(47006), Language.Get(47007), Language.Get(47008), Language.Get(47009), Language.Get(47010) };
        CAREER = new string[] { string.Empty, Language.Get(47011), Language.Get(47012), Language.Get(47013) };
        GUILD_DUTY = new string[] { Language.Get(47014), Language.Get(47015), Language.Get(47016) };
        RANK_LIST_INFO = new string[] { Language.Get(47017), Language.Get(47018), Language.Get(47019) };
        CAREER_NAME = new string[] { Language.Get(47020), Language.Get(47021) };

        HURT_TYPE = new string[] { string.Empty, Language.Get(47024), Language.Get(47025) };
        WEEKLY_TYPE = new string[] { Language.Get(55001), Language.Get(55002), Language.Get(55003), Language.Get(55004), Language.Get(55005), Language.Get(55006), Language.Get(55007) };
    }
    /// <summary>
    /// Returns string.Empty for a key with no entry and for any index outside the array. For
    /// example, GetData(ENumber2String.QUALITY, 1) returns Language.Get(47006), index 0 returns the
    /// empty placeholder, and index 6 or -1 returns string.Empty.
    /// </summary>
    public string GetData(ENumber2String enmu, int index)
    {
        Init();
        string result = string.Empty;
        if (dict.ContainsKey(enmu))
        {
            string[] data = dict[enmu];
            if (index >= 0 && index < data.Length)
            {
                result = data[index];
            }
        }
        return result;
    }
    /// <summary>
    /// A later Init re-runs DataInit, which builds a new dictionary and fetches the text from
    /// Language again. The static arrays are not restored to their literal defaults.
    /// </summary>
    public void Clear()
    {
        if (dict != null)
            dict.Clear();
        dict = null;
        _isInit = false;
    }
}
