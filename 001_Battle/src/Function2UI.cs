/*
 * Converts reward strings and type/id pairs into display records and removes icon objects from UI
 * images. SpliteStr parses the type_id_star:num format into a dictionary, and SystemType2Id
 * supplies ids for bare resource names. The string overload of getStyleCell feeds that dictionary
 * into the type/id overload, which picks the table and icon folder and prefixes the record's
 * urlPic.
 */
using DB;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using M;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using SimpleSQL;

public class Function2UI
{
    private const string ICON_QUALITY_NAME = "THIS_ICON_QUALITY_NAME";
    private const string ICON_IMAGE_NAME = "THIS_ICON_IMAGE_NAME";

    private List<setImageCell> UrlPaths = new List<setImageCell>();

    /// <summary>
    /// Returns null when the string does not yield a type and id, or when the id is not an integer;
    /// a non-numeric star throws from int.Parse.
    /// </summary>
    public styleCell getStyleCell(string awardString)
    {
        Dictionary<string, string> d = SpliteStr(awardString);
        if (!d.ContainsKey("type") || !d.ContainsKey("id"))
        {
            return null;
        }

        int id;
        if (int.TryParse(d["id"], out id))
        {
            if (d.ContainsKey("star"))
            {
                return getStyleCell(d["type"], id, int.Parse(d["star"]));
            }
            else
            {
                return getStyleCell(d["type"], id);
            }
        }
             
        return null;
    }

    /// <summary>
    /// Resource names read Base_item under Items/, ue and e read Base_equip under Equips/, and
    /// skill and s read Base_skill under Skills/. p reads the Base_pet row matching both p_id and
    /// star, where star defaults to 0. Any other type leaves the slot empty and returns null. For a
    /// pet whose urlPic is x, the result's urlPic becomes Icon/Pets/x.
    /// </summary>
    public styleCell getStyleCell(string type, int id, int star = 0)
    {
        string path = string.Empty;
        Hashtable reData = new Hashtable();

        switch (type)
        {
            case "i":
            case "gold":
            case "spar":
            case "honor":
            case "exp":
            case "action":
            case "power":
            case "vip":
            case "jjl":
            {
                path = "Items/";
                reData["data"] = DBManager.I.DBH.GetBaseData<Base_item>(id);
            }
                break;
            case "ue":
            case "e": 
            {
                path = "Equips/";
                reData["data"] = DBManager.I.DBH.GetBaseData<Base_equip>(id);
            }
                break;
            case "skill":
            case "s":
            {
                path = "Skills/";
                reData["data"] = DBManager.I.DBH.GetBaseData<Base_skill>(id);
            }
                break;
            case "p": 
                {
                    path = "Pets/";
                    reData["data"] = DBManager.I.DBH.SelectFirstDB<Base_pet>("base_pet", "p_id=" + id + " and star=" + star, string.Empty);
                }
                break;
        }

        // The cast expects each looked-up record to be a styleCell, and the prefix is written onto
        // the returned record itself.
        styleCell re = (styleCell)reData["data"];
        if (re != null)
        {
            re.urlPic = "Icon/" + path + re.urlPic;
        }
        return re;
    }

    /// <summary>
    /// format: type_id_star:num
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public int SystemType2Id(string type)
    {
        int id = 1;
        switch (type)
        {
            case "gold":
                id = 1;
                break;

            case "spar":
                id = 2;
                break;

            case "honor":
                id = 3;
                break;

            case "exp":
                id = 4;
                break;

            case "action":
                id = 6;
                break;

            case "power":
                id = 7;
                break;

            case "vip":
                id = 8;
                break;

            case "jjl":
                id = 9;
                break;
        }

        return id;
    }

    /// <summary>
    /// 去除品质框跟图标
    /// </summary>
    /// <param name="imageObj"></param>
    public void remove_QualityAndImage(Image imageObj)
    {
        Transform icon = imageObj.transform.Find(ICON_IMAGE_NAME);
        if (icon != null)
        {
            GameObject.Destroy(icon.gameObject);
        }

        if (imageObj.transform.parent != null)
        {
            Transform pic = imageObj.transform.parent.Find(imageObj.name + ":THIS_ICON_QUALITY_NAME");
            if (pic != null)
            {
                GameObject.Destroy(pic.gameObject);
            }
        }
    }

    /// <summary>
    /// p_990001:5 gives type p, id 990001 and num 5, while gold:100 gives type gold, id 1 and num
    /// 100. A string that does not split into exactly two non-empty colon parts returns an empty
    /// dictionary, which callers treat as having no type or id.
    /// </summary>
    public Dictionary<string, string> SpliteStr(string awardString)
    {
        Dictionary<string, string> d = new Dictionary<string, string>();
        string id = string.Empty;
        string star = string.Empty;
        string[] awardSlits = awardString.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);

        if (awardSlits.Length != 2)
        {
            return d;
        }

        string[] ary = awardSlits[0].Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
        if (ary.Length == 1)
        {
            id = SystemType2Id(ary[0]).ToString();
        }
        else if (ary.Length >= 2)
        {
            id = ary[1];
        }

        // star is set only when a third underscore part exists; any later parts are ignored.
        if (ary.Length >= 3)
        {
            star = ary[2];
        }

        if (!d.ContainsKey("id"))
        {
            d.Add("id", id.ToString());
        }

        if (!d.ContainsKey("num"))
        {
            d.Add("num", awardSlits[1].ToString());
        }

        if (!d.ContainsKey("type"))
        {
            d.Add("type", ary[0]);
        }

        if (!d.ContainsKey("star") && !star.Equals(string.Empty))
        {
            d.Add("star", star.ToString());
        }

        return d;
    }
}

/// <summary>
/// Bundles a path, a target Image and the sizing and quality options passed to its constructor.
/// </summary>
internal class setImageCell
{
    public string pathUrl;
    public Image img;
    public bool quality;
    public bool nativeSize = true;
    public string qualityStr = "0";

    public setImageCell(string _pathUrl, Image _img, bool _nativeSize = true, bool _quality = false, string _qualityStr = "0")
    {
        this.pathUrl = _pathUrl;
        this.img = _img;
        this.nativeSize = _nativeSize;
        this.quality = _quality;
        this.qualityStr = _qualityStr;
    }
}
