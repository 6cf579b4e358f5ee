/*
 * Builds the data shown by one item cell from three kinds of input: a user-owned record, a base
 * record, or an award string. The constructor reads per-instance values such as level or count
 * from a user record, then passes that record's base record to SetUpFromBaseData, which fills the
 * picture, bundle path, quality, name, info, id and a typed award string. Award strings go through
 * SetUpFromString instead. That method parses them with Award2Dict, maps named types to item ids
 * with SystemType2Id, and looks up the base record with Award2BaseData before the same base setup
 * runs. Copy makes a second cell from a subset of the fields.
 */
using System;
using System.Collections.Generic;
using DB;
using M;

/// <summary>
/// Defines the <see cref="CommonCellData" />.
/// </summary>
[Serializable]
public class CommonCellData
{
    /// <summary>
    /// Count for the cell. It comes from the user record, from _num in the fallback path, or from
    /// the count part of an award string.
    /// </summary>
    public int num;
    private static Dictionary<string, int> bbt;
    private static Dictionary<string, int> bbu;
    public int lv;
    public int phase;
    public int star;
    public int grow;
    public int starPhase;
    public int quality;
    public int grade;
    public int baseId;
    public int rise;
    public int vip;
    /// <summary>
    /// riseStone is set only when a Base_item of type 5 is applied. fragment is set for Base_item
    /// type 3 and for award strings of type pf.
    /// </summary>
    public bool riseStone;
    public bool fragment;

    /// <summary>
    /// Picture name and bundle path start empty and stay empty when no base record matches, for
    /// example an award string of an unlisted type.
    /// </summary>
    public string urlPic = string.Empty;
    public string urlPicBundle = string.Empty;
    public string name = string.Empty;
    public string info = string.Empty;
    public string strType = string.Empty;
    /// <summary>
    /// Typed id string such as "e_1001" or "p_5", written by SetUpFromBaseData. The equippet and
    /// ep-string paths overwrite it afterwards.
    /// </summary>
    public string award = string.Empty;
    public string equippetGem = string.Empty;
    public string equippetGem_hole = string.Empty;

    /// <summary>
    /// These display flags are set by some constructor paths and by the type 7 item rule. Callers
    /// may also set them after construction.
    /// </summary>
    public bool hideNum;
    public bool hideLv;
    public bool isHideStar;

    /// <summary>
    /// The object passed to the constructor. For award strings it is replaced by the resolved base
    /// record, which is null when the lookup finds nothing.
    /// </summary>
    public object originData;

    public CommonCellData() { }

    /// <summary>
    /// data must not be null, because every branch starts with data.GetType(). The checks compare
    /// exact types, so a subclass of any listed type falls through to the last branch and is
    /// treated as a base record with count _num.
    /// </summary>
    public CommonCellData(object data, int _num = 0)
    {
        originData = data;
        if (data.GetType() == typeof(User_pet)) {
            User_pet o = data as User_pet;
            lv = o.lv;
            star = o.BGrow.star;
            grow = o.grow;
            // Phase 0 to 2 gives starPhase 0; phase 3 and above gives 1.
            starPhase = o.BGrow.phase <= 2 ? 0 : 1;
            hideNum = true;
            SetUpFromBaseData(o.BasePet);
            // The suffix is appended after SetUpFromBaseData has set urlPic from the base pet;
            // appending it earlier would be overwritten. For phase 2, urlPic becomes the base
            // picture plus "_" plus GetPhaseUI.
            if (o.BGrow.phase > 1) {
                urlPic = urlPic + "_" + o.BGrow.GetPhaseUI;
            }
        } else if (data.GetType() == typeof(User_equip)) {
            User_equip o = data as User_equip;
            lv = o.lv;
            phase = o.rank;
            rise = o.riselv;
            num = o.num;
            // The count is hidden when position is above zero.
            hideNum = o.position > 0;
            SetUpFromBaseData(o.BaseEquip);
        } else if (data.GetType() == typeof(User_item)) {
            User_item o = data as User_item;
            num = o.num;
            SetUpFromBaseData(o.BaseItem);
        } else if (data.GetType() == typeof(User_gem)) {
            User_gem o = data as User_gem;
            num = o.num;
            SetUpFromBaseData(o.BaseGem);
        } else if (data.GetType() == typeof(User_dress)) {
            User_dress o = data as User_dress;
            num = 1;
            SetUpFromBaseData(o.BaseDress);
        } else if (data.GetType() == typeof(User_ride)) {
            User_ride o = data as User_ride;
            num = 1;
            lv = o.lv;
            SetUpFromBaseData(o.BaseRide);
        } else if (data.GetType() == typeof(User_rune)) {
            User_rune o = data as User_rune;
            num = o.num;
            SetUpFromBaseData(o.BaseRune);
        } else if (data.GetType() == typeof(User_monster)) {
            User_monster o = data as User_monster;
            num = o.num;
            SetUpFromBaseData(o.baseData);
        } else if (data.GetType() == typeof(User_plan_egg_item)) {
            User_plan_egg_item o = data as User_plan_egg_item;
            num = o.num;
            SetUpFromBaseData(o.BaseData);
        } else if (data.GetType() == typeof(User_equippet)) {
            User_equippet o = data as User_equippet;
            num = 1;
            hideNum = true;
            hideLv = true;
            isHideStar = true;
            SetUpFromBaseData(o.BaseEquipPet);
            // Replaces the award written by SetUpFromBaseData with one that also carries the gem
            // holes, with commas turned into percent signs. Id 12 with holes "1,2" gives
            // "ep_12_1%2".
            award = "ep_" + o.BaseEquipPet.id + "_" + o.gem_hole.Replace(',', '%');
        } else if (data.GetType() == typeof(string)) {
            SetUpFromString((string) data);
        } else {
            // Fallback: data is taken as a base record itself. If its type matches none of
            // SetUpFromBaseData's branches, only num and originData are set.
            num = _num;
            SetUpFromBaseData(data);
        }
    }

    /// <summary>
    /// Fills the shared display fields from one base record. There are two separate if-chains, but
    /// every branch tests a different exact type, so at most one branch runs and an unmatched type
    /// changes nothing. Dress, ride, rune, egg and equippet records leave grade unchanged.
    /// </summary>
    private void SetUpFromBaseData(object data)
    {
        if (data.GetType() == typeof(Base_pet)) {
            Base_pet bp = data as Base_pet;
            urlPicBundle = "icon/head";
            urlPic = bp.urlPic;
            quality = bp.quality;
            grade = 0;
            name = bp.name;
            info = bp.info;
            baseId = bp.id;
            award = "p_" + bp.id;
        } else if (data.GetType() == typeof(Base_enemy)) {
            Base_enemy be = data as Base_enemy;
            urlPicBundle = "icon/head";
            urlPic = be.urlPic;
            quality = be.quality;
            grade = 0;
            name = be.name;
            info = be.info;
            baseId = be.id;
            award = "p_" + be.id;
        } else if (data.GetType() == typeof(Base_equip)) {
            Base_equip bq = data as Base_equip;
            urlPicBundle = "icon/equip";
            urlPic = bq.urlPic;
            quality = bq.quality;
            grade = bq.grade;
            name = bq.name;
            info = bq.info;
            baseId = bq.id;
            award = "e_" + bq.id;
        } else if (data.GetType() == typeof(Base_item)) {
            Base_item bi = data as Base_item;
            urlPic = bi.urlPic;
            // The item type decides the bundle and one flag. Type 3 marks a fragment shown from
            // the equip bundle, 5 marks riseStone, and 7 hides the count; all other types use the
            // item bundle.
            if (bi.type == 3) {
                fragment = true;
                urlPicBundle = "icon/equip";
            } else if (bi.type == 5) {
                riseStone = true;
                urlPicBundle = "icon/item";
            } else if (bi.type == 7) {
                hideNum = true;
                urlPicBundle = "icon/item";
            } else {
                urlPicBundle = "icon/item";
            }
            quality = bi.quality;
            grade = 0;
            name = bi.name;
            info = bi.info;
            baseId = bi.id;
            award = "i_" + bi.id;
        } else if (data.GetType() == typeof(Base_gem)) {
            Base_gem bg = data as Base_gem;
            urlPicBundle = "icon/gem";
            urlPic = bg.urlPic;
            quality = bg.quality;
            grade = 0;
            name = bg.name;
            info = bg.info;
            baseId = bg.id;
            award = "g_" + bg.id;
        } else if (data.GetType() == typeof(Base_dress)) {
            Base_dress bd = data as Base_dress;
            urlPicBundle = "icon/dress";
            urlPic = bd.urlPic;
            quality = bd.quality;
            name = bd.name;
            info = bd.info;
            baseId = bd.id;
            award = "d_" + bd.id;
        } else if (data.GetType() == typeof(Base_ride)) {
            Base_ride br = data as Base_ride;
            urlPicBundle = "icon/ride";
            urlPic = br.urlPic;
            quality = br.quality;
            name = br.name;
            info = br.info;
            baseId = br.id;
            award = "r_" + br.id;
        }

        if (data.GetType() == typeof(Base_monster)) {
            Base_monster bm = data as Base_monster;
            urlPicBundle = "icon/head";
            urlPic = bm.urlPic;
            grade = 0;
            quality = bm.quality;
            name = bm.name;
            info = bm.info;
            baseId = bm.id;
            award = "mo_" + bm.id;
        } else if (data.GetType() == typeof(Base_rune)) {
            Base_rune br = data as Base_rune;
            urlPicBundle = "icon/rune";
            urlPic = br.urlPic;
            quality = br.quality;
            name = br.name;
            info = br.info;
            baseId = br.id;
            award = "f_" + br.id;
        } else if (data.GetType() == typeof(Base_plan_egg_item)) {
            Base_plan_egg_item be = data as Base_plan_egg_item;
            urlPicBundle = "icon/egg";
            urlPic = be.urlPic;
            quality = be.quality;
            name = be.name;
            info = be.info;
            baseId = be.id;
            award = "ei_" + baseId;
        } else if (data.GetType() == typeof(Base_equippet)) {
            Base_equippet be = data as Base_equippet;
            urlPicBundle = "icon/equippet";
            urlPic = be.urlPic;
            quality = be.quality;
            // Appends "+lv" when lv is above zero, so lv 3 gives "Name+3". lv holds whatever value
            // it had when this ran.
            name = be.name + (lv > 0 ? "+" + lv : string.Empty);
            info = be.info;
            baseId = be.id;
            award = "ep_" + baseId;
        }


    }

    /// <summary>
    /// The SetUpFromString
    /// </summary>
    /// <param name="award">The award.</param>
    private void SetUpFromString(string award)
    {
        // Parses the string into type, id, num and an optional ex entry, then resolves and applies
        // the base record. For "e_1001:3": type is "e", id is 1001 and num is 3, and the base
        // equip record sets the picture, name and award "e_1001". int.Parse throws on a
        // non-numeric id or count.
        var dict = Award2Dict(award);
        object baseA = null;
        // Malformed strings leave the cell empty; an unknown type yields a null base record, and
        // the display fields from the base record then stay at their defaults.
        if (dict != null) {
            var type = dict["type"];
            var id = int.Parse(dict["id"]);

            strType = type;
            // strType keeps the raw type even when the lookup returns null.
            baseA = Award2BaseData(type, id);
            if (baseA != null) {
                SetUpFromBaseData(baseA);
            }
            originData = baseA;

            // The extra third part of a string such as "p_5_2:1" is added to the picture name as
            // "_2".
            if (type == "pf") {
                if (dict.ContainsKey("ex")) {
                    urlPic = urlPic + "_" + dict["ex"];
                }
                fragment = true;
            } else if (type == "p") {
                if (dict.ContainsKey("ex")) {
                    urlPic = urlPic + "_" + dict["ex"];
                }
            } else if (type == "pool") {
                // The pool count picks the picture. "pool:100" gives urlPic "pool100", while any
                // count other than 20 or 100, such as 5, gives "pool20".
                var tempNum = dict["num"];
                switch (tempNum) {
                    case "20":
                    case "100":
                        break;
                    default:
                        tempNum = "20";
                        break;
                }
                urlPic = dict["type"].ToString() + tempNum;
            } else if (type == "ep") {
                // For ep strings the whole input, gem-hole part included, becomes the award,
                // replacing the "ep_"+id form set from the base record.
                this.award = award;
            }


            // This runs last for every type, so num always comes from the count part. That
            // includes pool strings, where the same number also chose the id.
            num = int.Parse(dict["num"]);
        }

    }

    /// <summary>
    /// Returns null unless ToArray on ':' yields exactly two parts; the first part is then broken
    /// on '_'. A single first part is a named type such as gold or pool, whose id comes from
    /// SystemType2Id; otherwise the second part is the id. "gold:500" gives type gold, num 500 and
    /// the gold item id.
    /// </summary>
    private Dictionary<string, string> Award2Dict(string awardString)
    {
        var sdata = awardString.ToArray(':', true, true);
        if (sdata.Length != 2) {
            return null;
        }

        var dict = new Dictionary<string, string>();
        var arr = sdata[0].ToArray('_', true, true);
        if (arr.Length == 1) {
            if (arr[0] == "pool") {
                if (sdata.Length == 2) {
                    dict["id"] = SystemType2Id(arr[0], sdata[1]).ToString();
                } else {
                    dict["id"] = SystemType2Id(arr[0], string.Empty).ToString();
                }
            } else {
                dict["id"] = SystemType2Id(arr[0], string.Empty).ToString();
            }
        } else if (arr[0] == "ds") {
            // For ds, the id is the element of the first part whose index equals the current
            // role's career.
            dict["id"] = arr[DataPort.user.Role.BasePet.career];
        } else if (arr[0] == "ep") {
            // For ep only the second part is stored as the id; later parts are not stored in the
            // dictionary.
            dict["id"] = arr[1];
            if (arr.Length == 2) {
            } else if (arr.Length >= 3) {
            }
        } else if (arr.Length >= 2) {
            dict["id"] = arr[1];
            if (arr.Length > 2) {
                dict["ex"] = arr[2];
            }
        }
        // num and type are set for every shape that passed the length check.
        dict["num"] = sdata[1];
        dict["type"] = arr[0];

        return dict;
    }

    /// <summary>
    /// Maps a named type to an item id and returns 1 for names not listed. pf gives the current
    /// role's id. For pool, type2 "20" or "100" picks the matching id, an empty type2 picks the 100
    /// one, and any other value keeps 1.
    /// </summary>
    private int SystemType2Id(string type, string type2 = "")
    {
        int id = 1;
        switch (type) {

            case "gold":
                id = BaseIDSet.ITEM_GOLD;
                break;
            case "spar":
                id = BaseIDSet.ITEM_SPAR;
                break;
            case "honor":
                id = BaseIDSet.ITEM_HONOR;
                break;
            case "exp":
                id = BaseIDSet.ITEM_EXP;
                break;
            case "action":
                id = BaseIDSet.ITEM_ACTION;
                break;
            case "fsCoin":
                id = BaseIDSet.ITEM_FSCOIN;
                break;
            case "badge":
                id = BaseIDSet.ITEM_BADGE;
                break;
            case "glabadge":
                id = BaseIDSet.ITEM_GLABADGE;
                break;
            case "cbadge":
                id = BaseIDSet.ITEM_CBADGE;
                break;
            case "ebadge":
                id = BaseIDSet.ITEM_EBADGE;
                break;
            case "consCoin":
                id = BaseIDSet.ITEM_CONSTITUTE_COIN;
                break;
            case "devote":
                id = BaseIDSet.ITEM_CONSTITUTE_DEVOTE;
                break;
            case "cristal":
                id = BaseIDSet.ITEM_CRISTAL;
                break;
            case "pf":
                id = DataPort.user.data.roleId;
                break;
            case "gift":
                id = BaseIDSet.ITEM_GIFT;
                break;
            case "food":
                id = BaseIDSet.ITEM_FOOD;
                break;
            case "lively":
                id = BaseIDSet.ITEM_LIVELY;
                break;
            case "flower":
                id = BaseIDSet.ITEM_FLOWER;
                break;
            case "social":
                id = BaseIDSet.ITEM_SOCIAL;
                break;
            case "gexp":
                id = BaseIDSet.ITEM_GEXP;
                break;
            case "strength":
                id = BaseIDSet.ITEM_STRENGTH;
                break;
            case "love":
                id = BaseIDSet.ITEM_LOVE;
                break;
            case "mof":
                id = BaseIDSet.ITEM_MOF;
                break;
            case "pool":
                if (type2 != string.Empty) {
                    if (type2 == "20") {
                        id = BaseIDSet.ITEM_POOL_20;
                    }
                    if (type2 == "100") {
                        id = BaseIDSet.ITEM_POOL_100;
                    }

                } else {
                    id = BaseIDSet.ITEM_POOL_100;
                }
                break;
            case "flock"://牧场经验
                id = BaseIDSet.ITEM_FLOCK;
                break;
            case "point":
                id = BaseIDSet.ITEM_POINT;
                break;
            case "pumpScore":
                id = BaseIDSet.ITEM_PUMPSCORE;
                break;

            default:
                break;
        }

        return id;
    }

    /// <summary>
    /// Looks up the base record for a type and id. It returns null for unlisted types, for sp, and
    /// when no record has that id. Every named currency type searches the item list, the same as i.
    /// </summary>
    public static object Award2BaseData(string type, int id)
    {
        object obj = null;

        switch (type) {
            case "gold":
            case "spar":
            case "honor":
            case "exp":
            case "action":
            case "fsCoin":
            case "badge":
            case "consCoin":
            case "devote":
            case "gexp":
            case "cristal":
            case "gift":
            case "food":
            case "lively":
            case "flower":
            case "social":
            case "strength":
            case "love":
            case "mof":
            case "flock"://牧场经验
            case "i":
            case "pool":
            case "point":
            case "pumpScore":
            case "ebadge":
            case "cbadge":
            case "glabadge":
                obj = DataPort.item.ListBaseItem.Find((d) => {
                    return d.id == id;
                });
                break;
            case "e":
                obj = DataPort.equip.ListBaseEquip.Find((d) => {
                    return d.id == id;
                });
                break;
            case "s":
                obj = BaseISingleton<DBManager>.I.DBH.GetBaseData<Base_skill>(id);
                break;
            case "p":
            case "pf":
                obj = DataPort.pet.SelectFirstBase(id);
                break;
            case "sp":
                break;
            case "d":
            case "ds":
                obj = DataPort.dress.ListBaseDress.Find((d) => {
                    return d.id == id;
                });
                break;
            case "r":
                obj = DataPort.ride.SelectFirstBase(id);
                break;
            case "g":
                obj = DataPort.gem.ListBaseGem.Find((d) => {
                    return d.id == id;
                });
                break;
            case "f":
                obj = DataPort.rune.ListBase.Find((d) => {
                    return d.id == id;
                });
                break;
            case "mo":
                obj = DataPort.monsterC.listBaseMonster.Find((d) => {
                    return d.id == id;
                });
                break;
            case "ei":
                obj = BaseISingleton<DBManager>.I.DBH.GetBaseData<Base_plan_egg_item>(id);
                break;
            case "ep":
                obj = DataPort.equippet.ListBaseEquipPet.Find((d) => {
                    return d.id == id;
                });
                break;
        }

        return obj;
    }

    /// <summary>
    /// Copies only the listed fields, and originData refers to the same object as in the source.
    /// rise, vip, riseStone, strType, the equippet gem strings and the three hide flags keep their
    /// defaults in the copy.
    /// </summary>
    public CommonCellData Copy()
    {
        var cd = new CommonCellData() {
            num = num,
            lv = lv,
            phase = phase,
            star = star,
            grow = grow,
            starPhase = starPhase,
            quality = quality,
            grade = grade,
            baseId = baseId,
            fragment = fragment,
            urlPic = urlPic,
            urlPicBundle = urlPicBundle,
            name = name,
            info = info,
            award = award,
            originData = originData
        };
        return cd;
    }

}
