/*
 * Provides shared game helpers: reading daily time windows from a balance table, fetching icon
 * sprites and textures from asset bundles, building preference keys and stripping rich-text tags.
 * The balance list is read from the database the first time ListBaseBalance is used and then kept,
 * and CheckRefreshTime reads it through that property. Most icon methods return whatever the
 * bundle lookup gives back. IconGuild assigns the sprite to an Image instead, loading the guild
 * bundle first when the sprite is not yet available.
 */
using System;
using System.Collections.Generic;
using M;
using UnityEngine;
using UnityEngine.UI;

public class FuncPort : IPort
{
    private List<Base_balance> listBaseBalance;
    private static Dictionary<string, int> cacheMap;

    public FuncPort()
    {
    }

    public List<Base_balance> ListBaseBalance
    {
        get
        {
            // The list is loaded once and the same list is returned after that. If the query
            // returns null, the next read queries again.
            if (listBaseBalance == null)
            {
                listBaseBalance = M.BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_balance>("Base_balance", "1", string.Empty);
            }
            return listBaseBalance;
        }
    }

    /// <summary>
    /// Checks whether the current server time lies inside the daily window configured for the key
    /// </summary>
    public bool CheckRefreshTime(string _key)
    {
        var _baseBalance = ListBaseBalance.Find(d => { return d.key.Equals(_key); });
        if (_baseBalance == null)
        {
            // A key with no row in the table counts as outside the window.
            return false;
        }

        var datetime = Func.GetTime(Singleton.Instance.curServerTime.ToString());
        // Seconds since midnight, so 13:05:30 gives 47130.
        var curTime = (datetime.Hour) * 60 * 60 +
                      (datetime.Minute) * 60 +
                      datetime.Second;

        // T holds "start,duration". The start is hours and minutes split by a dot, and the
        // duration is in minutes. With "12.30,90", tkh is 12.5 and xkh is 14.0, so the window is
        // [45000, 50400) seconds.
        var valueSplit = _baseBalance.T.ToArray(',', true, true);
        // The part after the dot is read as whole minutes, so "12.5" means 12:05, not 12:30.
        var arrStart = valueSplit[0].ToArray('.', true, true);
        var tkh = float.Parse(arrStart[0]) + float.Parse(arrStart[1]) / 60;

        var xkh = tkh + float.Parse(valueSplit[1]) / 60;

        // The start is inclusive and the end exclusive.
        return curTime >= 60 * 60 * tkh && curTime < 60 * 60 * xkh;
    }


    public Sprite CareerIcon(int career, int quality)
    {
        // The asset name joins the two numbers as text, so career 1 with quality 3 gives "13".
        return LoadManager.GetBundleAsset<Sprite>("icon", career.ToString() + quality.ToString());
    }

    public Texture CareerTexIcon(int career, int quality)
    {
        return LoadManager.GetBundleAsset<Texture>("icon_career_tex", career.ToString() + quality.ToString());
    }

    public Sprite Career2Icon(int career, int quality)
    {
        // Career 1 with quality 3 becomes "63" here.
        return LoadManager.GetBundleAsset<Sprite>("icon", (career + 5).ToString() + quality.ToString());
    }

    public Texture Career2TexIcon(int career, int quality)
    {
        return LoadManager.GetBundleAsset<Texture>("icon_career_tex", (career + 5).ToString() + quality.ToString());
    }

    public Sprite ItemIcon(string name)
    {
        return LoadManager.GetBundleAsset<Sprite>("icon/item", name);
    }

    public Sprite MoneyIcon(string name)
    {
        if (name == "cristal")
        {
            // "cristal" is drawn with the "spinel" asset.
            name = "spinel";
        }

        return LoadManager.GetBundleAsset<Sprite>("icon/money", name);
    }

    public void IconGuild(Image img, string name)
    {
        var sprite = LoadManager.GetBundleAsset<Sprite>("icon/" + "guild".ToLower(), name);
        // When the sprite is not loaded yet, the bundle is requested and the image is set in the
        // callback. The method returns at once, so the image keeps its old sprite until the
        // callback runs, and for good if the sprite is still missing.
        if (sprite == null)
        {
            AppLoad.LoadAsset("icon/" + "guild".ToLower(), "guild",
                delegate
                {
                    sprite = LoadManager.GetBundleAsset<Sprite>("icon/" + "guild".ToLower(), name);
                    if (sprite != null)
                    {
                        img.sprite = sprite;
                    }
                });
            return;
        }

        img.sprite = sprite;
    }

    public Sprite IconHeadMaid(string name)
    {
        return LoadManager.GetBundleAsset<Sprite>("icon/maid", name);
    }

    public Sprite SkillIcon(string name)
    {
        return LoadManager.GetBundleAsset<Sprite>("icon", name);
    }

    public Sprite AwardIcon(string award)
    {
        var id = "0";
        var dir = "";
        // Only the text before the first ':' is used. "item_105:3" gives id "105" and folder
        // "item". "gold:100" has no '_', so the id is "gold" and the folder is "money".
        var split = award.ToArray(':', true, true);
        var splitid = split[0].ToArray('_', true, true);
        if (splitid.Length > 1)
        {
            id = splitid[1];
        }
        else
        {
            id = splitid[0];
        }

        // Award types that set no folder, including unknown ones, leave dir empty, so the lookup
        // uses "icon/".
        switch (splitid[0])
        {
            //Quân Bài
            case "card":
                break;
            //Vật Phẩm
            case "item":
            case "i":
                dir = "item";
                break;
            //Tiền
            case "gold":
            case "spar":
            case "silver":
            case "action":
            case "heart":
            case "exp":
                dir = "money";
                break;
            //Thẻ Ghép
            case "fightCard":
                break;
            //Mảnh Vỡ
            case "soul":
                break;
            //Trang bị
            case "equip":
            case "ue":
            case "e":
                dir = "equip";
                break;
            //Skill
            case "skill":
                dir = "skill";
                break;
            //Skin,Head Thú
            case "smallPet":
            case "p":
            case "pf":
            case "pp":
                dir = "head";
                break;

            default:
                break;
        }

        return LoadManager.GetBundleAsset<Sprite>("icon/" + dir, id);
    }


    public string GetPrefsKey(GamePrefs p, bool uid = false)
    {
        if (uid)
        {
            // With uid requested but no user data loaded, this falls through to the shared key
            // with no uid prefix.
            if (DataPort.user != null && DataPort.user.data != null)
            {
                return DataPort.user.data.uid + "_" + p.ToString();
            }
        }

        return p.ToString();
    }

    public void SetAntiAliasingDefault()
    {
        QualitySettings.antiAliasing = 0;
    }

    public string CleanRichText(string content)
    {
        // Closing tags are removed first. The loop below then only has to find the opening color
        // and size tags that carry values.
        content = content.Replace("<b>", string.Empty);
        content = content.Replace("</b>", string.Empty);
        content = content.Replace("<i>", string.Empty);
        content = content.Replace("</i>", string.Empty);
        content = content.Replace("</size>", string.Empty);
        content = content.Replace("</color>", string.Empty);
        // Each pass removes at most one color tag and one size tag, and the loop ends after a pass
        // that removes none. "<color=#f00>Hi</color>" becomes "Hi". An opening tag with no later
        // '>' is left in place.
        while (true)
        {
            var hasTag = false;
            var i = content.IndexOf("<color=");
            int j = 0;
            if (i != -1 && (j = content.IndexOf(">", i)) != -1)
            {
                content = content.Remove(i, j - i + 1);
                hasTag = true;
            }

            i = content.IndexOf("<size=");
            if (i != -1 && (j = content.IndexOf(">", i)) != -1)
            {
                content = content.Remove(i, j - i + 1);
                hasTag = true;
            }


            if (!hasTag)
            {
                break;
            }
        }

        return content;
    }

    public void Destroy()
    {
    }
}
