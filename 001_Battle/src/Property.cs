/*
 * Holds one set of combat stats and combines them. Constructors fill it either by parsing a JSON
 * property string through InitValueFromJson or by copying and scaling a record's base values.
 * Instances are added, subtracted and multiplied stat by stat. Property * Property switches to
 * growth mode when the right operand's _isUpRate is set, and SetMin clamps negatives afterwards.
 * FightPower and FightPowerNonPerson weigh the stats with config ratios and cache the score. The
 * display methods format positive stats using localized names from a shared static cache that
 * Destroy empties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Public fields are the stats themselves; the private fields hold JSON parse state and the two
/// cached scores, which the operators and Copy never carry over because each builds a fresh
/// instance.
/// </summary>
[Serializable]
public class Property
{
    /// <summary>
    /// The four main flat stats are XorFloat values, assigned from float and read back through
    /// (float) casts or XorFloat's own operators and conversions.
    /// </summary>
    public XorFloat hp = 0f;
    public XorFloat attack = 0f;
    public XorFloat pDef = 0f;
    public XorFloat mDef = 0f;
    /// <summary>
    /// Rate stats are kept as fractions: the display methods format them with "p" specifiers, so
    /// critRate 0.05 shows as 5.0%.
    /// </summary>
    public float critRate = 0f;
    public float critSub = 0f;
    public float hitRate = 0f;
    public float missRate = 0f;
    public float physical = 0f;
    public float hitRecover = 0f;
    public float critDamageRate = 0f;
    public float critReductionRate = 0f;
    public float additionalDamage = 0f;
    public float damageReduction = 0f;
    public float reflexRate = 0f;
    public float reflex = 0f;
    public float cdRate = 0f;
    public float cd = 0f;
    public float moveSpd = 0f;
    public float atkSpeed = 0f;

    /// <summary>
    /// When set on the right operand of Property * Property, each stat of the left one is
    /// multiplied by (1 + value) instead of by value; when set on the left operand of Property *
    /// float, it also lets the rate stats and atkSpeed be scaled.
    /// </summary>
    public bool _isUpRate = false;
    /// <summary>
    /// _isKeepJson and jdata are filled only by InitValueFromJson with keepJson true;
    /// ToStringArray, ToStringArrayF and ToDictionary then list a stat whose key is present in that
    /// JSON even when its value is not positive.
    /// </summary>
    private bool _isKeepJson;
    private JsonData jdata;
    /// <summary>
    /// Both cached scores use -1 as "not yet computed"; once set, the stored value is returned as
    /// is, so later changes to this same instance's stats are not reflected in it.
    /// </summary>
    private XorFloat fight_power = -1f;
    private float fight_power_nonPerson = -1f;

    /// <summary>
    /// Suffix from the last non-empty InitValueFromJson call, reused by the display methods so
    /// their JSON key checks use the same names, such as "hp%".
    /// </summary>
    public string keySub = string.Empty;
    /// <summary>
    /// Static cache of localized stat names shared by every instance, filled lazily by GetFieldName
    /// and emptied by Destroy.
    /// </summary>
    private static Dictionary<PropertyField, string> dicPropertyField = new Dictionary<PropertyField, string>();

    private static Dictionary<string, int> dpg;

    /// <summary>
    /// Every stat starts at zero; the operators and Copy build on this constructor with object
    /// initializers.
    /// </summary>
    public Property()
    {
    }

    /// <summary>
    /// Only keys present in the equipment's property JSON are set, with plain names and up-rate
    /// off; the rest keep their zero defaults.
    /// </summary>
    public Property(Base_equip bEquip)
    {
        InitValueFromJson(bEquip.property);
    }

    public Property(Base_pet bPet, bool isUpRate, bool special = false)
    {
        // The isUpRate argument only picks which record fields are read; it is not stored in
        // _isUpRate, so an instance built here stays in plain multiply mode for Property *
        // Property.
        if (isUpRate)
        {
            // special keeps only the five rate growth values (crit, hit, miss, crit damage, crit
            // reduction) and zeroes the four main stats; without it the reverse holds. Either way
            // every other stat is zeroed below.
            if (special)
            {
                hp = 0;
                attack = 0;
                pDef = 0;
                mDef = 0;
                critRate = bPet.critAdvanceRate;
                hitRate = bPet.hitAdvanceRate;
                missRate = bPet.missAdvanceRate;
                critDamageRate = bPet.critDamageAdvanceRate;
                critReductionRate = bPet.critReductionAdvanceRate;
            }
            else
            {
                hp = bPet.hpAdvanceRate;
                attack = bPet.attackAdvanceRate;
                pDef = bPet.pDefAdvanceRate;
                mDef = bPet.mDefAdvanceRate;
                critRate = 0f;
                hitRate = 0f;
                missRate = 0f;
                critDamageRate = 0f;
                critReductionRate = 0f;
            }
            physical = 0f;
            hitRecover = 0f;
            additionalDamage = 0f;
            damageReduction = 0f;
            reflexRate = 0f;
            reflex = 0f;
            cdRate = 0f;
            cd = 0f;
            moveSpd = 0f;
            atkSpeed = 0f;
        }
        else
        {
            // Base values are copied straight from the pet record; the stats this branch does not
            // take from the record start at zero.
            hp = bPet.hp;
            attack = bPet.attack;
            pDef = bPet.pDef;
            mDef = bPet.mDef;
            critRate = bPet.critRate;
            hitRate = bPet.hitRate;
            missRate = bPet.missRate;
            physical = bPet.physical;
            hitRecover = bPet.hitRecover;
            critDamageRate = bPet.critDamageRate;
            critReductionRate = bPet.critReductionRate;
            additionalDamage = 0f;
            damageReduction = 0f;
            reflexRate = 0f;
            reflex = 0f;
            cdRate = 0f;
            cd = 0f;
            moveSpd = 0f;
            atkSpeed = 0f;
        }
    }

    /// <summary>
    /// Each main stat is scaled by its own ratio, so data.attack 300 with atkR 1.2 gives attack
    /// 360; rate stats and the rest are copied unscaled or zeroed.
    /// </summary>
    public Property(Base_pet data, float hpR, float atkR, float defWR, float defMR)
    {
        hp = data.hp * hpR;
        attack = data.attack * atkR;
        pDef = data.pDef * defWR;
        mDef = data.mDef * defMR;
        critRate = data.critRate;
        hitRate = data.hitRate;
        missRate = data.missRate;
        physical = data.physical;
        hitRecover = data.hitRecover;
        critDamageRate = data.critDamageRate;
        critReductionRate = data.critReductionRate;
        additionalDamage = 0f;
        damageReduction = 0f;
        reflexRate = 0f;
        reflex = 0f;
        cdRate = 0f;
        cd = 0f;
        moveSpd = 0f;
        atkSpeed = 0f;
    }

    public Property(Base_enemy data, float hpR, float atkR, float defWR, float defMR)
    {
        // A negative hpR works as a switch rather than a ratio and makes hp positive infinity. hpR
        // 0 gives hp 0, and hpR 1.5 with data.hp 2000 gives 3000.
        if (hpR < 0)
        {
            hp = float.PositiveInfinity;
        }
        else
        {
            hp = data.hp * hpR;
        }
        attack = data.attack * atkR;
        pDef = data.pDef * defWR;
        mDef = data.mDef * defMR;
        critRate = data.critRate;
        hitRate = data.hitRate;
        missRate = data.missRate;
        physical = data.physical;
        hitRecover = data.hitRecover;
        // This assignment replaces the one above, so hitRecover ends up as data.hitRecoverT.
        hitRecover = data.hitRecoverT;
        critDamageRate = data.critDamageRate;
        critReductionRate = data.critReductionRate;
        additionalDamage = 0f;
        damageReduction = 0f;
        reflexRate = 0f;
        reflex = 0f;
        cdRate = 0f;
        cd = 0f;
        moveSpd = 0f;
        atkSpeed = 0f;
    }

    /// <summary>
    /// isPercent selects the "%" keys, reading "attack%" instead of "attack"; up-rate stays false.
    /// </summary>
    public Property(Base_skill s, bool isPercent)
    {
        InitValueFromJson(s.property, isPercent ? "%" : string.Empty);
    }

    /// <summary>
    /// Dress records are read like equipment: plain keys, up-rate off.
    /// </summary>
    public Property(Base_dress d)
    {
        InitValueFromJson(d.property);
    }

    /// <summary>
    /// Leaves every stat at its zero default; the record is not read.
    /// </summary>
    public Property(Base_maidExp d)
    {
    }

    /// <summary>
    /// Leaves every stat at its zero default; the record is not read.
    /// </summary>
    public Property(Base_monster_group d)
    {
    }

    /// <summary>
    /// Reads the "%" keys and sets _isUpRate, so as the right operand of Property * Property this
    /// instance multiplies by (1 + value).
    /// </summary>
    public Property(Base_monster_copy_pro d)
    {
        InitValueFromJson(d.property, "%", true);
    }

    /// <summary>
    /// Plain keys with _isUpRate set, so a title giving attack 0.1 turns an attack of 200 into 220
    /// under Property * Property.
    /// </summary>
    public Property(Base_title t)
    {
        InitValueFromJson(t.property, string.Empty, true);
    }

    public float FightPower
    {
        get
        {
            // Ratio entries 0 to 8 line up with hp, attack, pDef, mDef, hitRate, missRate,
            // critRate, critDamageRate and critReductionRate, in that order.
            if (fight_power == -1f)
            {
                float f = 0f;
                // For a formula type other than the two handled, f stays 0 and that 0 is cached
                // below.
                switch (VersionInit.Instance.versionVo.roleFormulaType)
                {
                    case VersionEnum.RoleFormulaType.Default:
                        // With ratio 0.1 for hp, 1 for attack and 0 elsewhere, hp 1000 and attack
                        // 200 give 100 + 200 = 300.
                        f = (float)hp * DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 0) +
                            (float)attack * DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 1) +
                            (float)pDef * DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 2) +
                            (float)mDef * DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 3) +
                            hitRate * DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 4) +
                            missRate * DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 5) +
                            critRate * DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 6) +
                            critDamageRate * DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 7) +
                            critReductionRate * DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 8);
                        break;

                    case VersionEnum.RoleFormulaType.Ichime:
                        // Same weighted sum as the default case plus entry 9 for additionalDamage
                        // and entry 10 for damageReduction; the ratios are read into locals first.
                        float hp2 = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 0);
                        float a2 = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 1);
                        float pd2 = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 2);
                        float md2 = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 3);
                        float hr2 = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 4);
                        float mr2 = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 5);
                        float cr2 = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 6);
                        float cdr2 = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 7);
                        float crr2 = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 8);
                        float ad2 = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 9);
                        float dr2 = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 10);
                        f = (float)hp * hp2 + (float)attack * a2 + (float)pDef * pd2 +
                            (float)mDef * md2 + hitRate * hr2 + missRate * mr2 +
                            critRate * cr2 + critDamageRate * cdr2 + critReductionRate * crr2 +
                            additionalDamage * ad2 + damageReduction * dr2;
                        break;
                }
                // Stored even when the sum is zero, so later reads skip the switch.
                fight_power = f;
            }
            return fight_power;
        }
    }

    public float FightPowerNonPerson
    {
        get
        {
            // The Default type weighs only the four main stats with entries 0 to 3 and ignores
            // every rate stat; the Ichime branch is the same sum as in FightPower.
            if (fight_power_nonPerson == -1f)
            {
                // Unlike FightPower, a formula type not handled here leaves the field at -1, so
                // each read runs the switch again and returns -1.
                switch (VersionInit.Instance.versionVo.roleFormulaType)
                {
                    case VersionEnum.RoleFormulaType.Default:
                        fight_power_nonPerson = (float)hp * DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 0) +
                            (float)attack * DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 1) +
                            (float)pDef * DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 2) +
                            (float)mDef * DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 3);
                        break;

                    case VersionEnum.RoleFormulaType.Ichime:
                        float hp2 = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 0);
                        float a2 = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 1);
                        float pd2 = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 2);
                        float md2 = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 3);
                        float hr2 = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 4);
                        float mr2 = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 5);
                        float cr2 = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 6);
                        float cdr2 = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 7);
                        float crr2 = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 8);
                        float ad2 = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 9);
                        float dr2 = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 10);
                        fight_power_nonPerson = (float)hp * hp2 + (float)attack * a2 + (float)pDef * pd2 +
                                    (float)mDef * md2 + hitRate * hr2 + missRate * mr2 +
                                    critRate * cr2 + critDamageRate * cdr2 + critReductionRate * crr2 +
                                    additionalDamage * ad2 + damageReduction * dr2;
                        break;
                }
            }
            return fight_power_nonPerson;
        }
    }

    /// <summary>
    /// Null or empty input takes only the up-rate flag and leaves every field as it was. Otherwise
    /// each stat is looked up under its name plus keySub, so keySub "%" reads "hp%", "attack%" and
    /// so on. A key that is absent leaves its field unchanged, so values set earlier survive.
    /// </summary>
    public void InitValueFromJson(string json, string keySub = "", bool isUpRate = false, bool keepJson = false)
    {
        // Set on every call, so a later call with the default false clears a flag set earlier.
        _isUpRate = isUpRate;
        if (json == null || json.Equals(string.Empty))
        {
            return;
        }
        // The whole string is parsed up front, so malformed JSON throws here before any field
        // changes; the result is read through IDictionary so Contains can test keys.
        JsonData jd = JsonMapper.ToObject(json);
        IDictionary id = jd;
        // Set only past the empty check, so an empty call keeps the earlier keep-JSON state, jdata
        // and keySub.
        _isKeepJson = keepJson;
        if (keepJson)
        {
            this.jdata = jd;
        }
        // Stored so the display methods repeat the same suffixed key lookups against jdata.
        this.keySub = keySub;
        if (id.Contains("hp" + keySub))
        {
            // Each value goes through its JSON text and float.Parse; a value that is not numeric
            // throws a FormatException, leaving the fields after it unread.
            hp = float.Parse(id["hp" + keySub].ToString());
        }
        if (id.Contains("attack" + keySub))
        {
            attack = float.Parse(id["attack" + keySub].ToString());
        }
        if (id.Contains("pDef" + keySub))
        {
            pDef = float.Parse(id["pDef" + keySub].ToString());
        }
        if (id.Contains("mDef" + keySub))
        {
            mDef = float.Parse(id["mDef" + keySub].ToString());
        }
        if (id.Contains("critRate" + keySub))
        {
            critRate = float.Parse(id["critRate" + keySub].ToString());
        }
        if (id.Contains("critSub" + keySub))
        {
            critSub = float.Parse(id["critSub" + keySub].ToString());
        }
        if (id.Contains("hitRate" + keySub))
        {
            hitRate = float.Parse(id["hitRate" + keySub].ToString());
        }
        if (id.Contains("missRate" + keySub))
        {
            missRate = float.Parse(id["missRate" + keySub].ToString());
        }
        if (id.Contains("physical" + keySub))
        {
            physical = float.Parse(id["physical" + keySub].ToString());
        }
        if (id.Contains("hitRecover" + keySub))
        {
            hitRecover = float.Parse(id["hitRecover" + keySub].ToString());
        }
        if (id.Contains("critDamageRate" + keySub))
        {
            critDamageRate = float.Parse(id["critDamageRate" + keySub].ToString());
        }
        if (id.Contains("critReductionRate" + keySub))
        {
            critReductionRate = float.Parse(id["critReductionRate" + keySub].ToString());
        }
        if (id.Contains("additionalDamage" + keySub))
        {
            additionalDamage = float.Parse(id["additionalDamage" + keySub].ToString());
        }
        if (id.Contains("damageReduction" + keySub))
        {
            damageReduction = float.Parse(id["damageReduction" + keySub].ToString());
        }
        if (id.Contains("reflexRate" + keySub))
        {
            reflexRate = float.Parse(id["reflexRate" + keySub].ToString());
        }
        // Keys are compared whole, so "reflex" and "reflexRate", like "cd" and "cdRate", are read
        // independently of each other.
        if (id.Contains("reflex" + keySub))
        {
            reflex = float.Parse(id["reflex" + keySub].ToString());
        }
        if (id.Contains("cdRate" + keySub))
        {
            cdRate = float.Parse(id["cdRate" + keySub].ToString());
        }
        if (id.Contains("cd" + keySub))
        {
            cd = float.Parse(id["cd" + keySub].ToString());
        }
        if (id.Contains("moveSpd" + keySub))
        {
            moveSpd = float.Parse(id["moveSpd" + keySub].ToString());
        }
        if (id.Contains("atkSpeed" + keySub))
        {
            atkSpeed = float.Parse(id["atkSpeed" + keySub].ToString());
        }
    }

    /// <summary>
    /// Keys are the bare stat names without keySub; any other string, including a suffixed one such
    /// as "hp%", falls through to 0.
    /// </summary>
    public float GetValue(string key)
    {
        switch (key)
        {
            case ("hp"):
                return hp;

            case ("attack"):
                return attack;

            case ("pDef"):
                return pDef;

            case ("mDef"):
                return mDef;

            case ("critRate"):
                return critRate;

            case ("critSub"):
                return critSub;

            case ("hitRate"):
                return hitRate;

            case ("missRate"):
                return missRate;

            case ("physical"):
                return physical;

            case ("hitRecover"):
                return hitRecover;

            case ("critDamageRate"):
                return critDamageRate;

            case ("critReductionRate"):
                return critReductionRate;

            case ("additionalDamage"):
                return additionalDamage;

            case ("damageReduction"):
                return damageReduction;

            case ("reflexRate"):
                return reflexRate;

            case ("reflex"):
                return reflex;

            case ("cdRate"):
                return cdRate;

            case ("cd"):
                return cd;

            case ("moveSpd"):
                return moveSpd;

            case ("atkSpeed"):
                return atkSpeed;

            default:
                break;
        }
        // An unknown key returns 0, which a caller cannot tell apart from a stat that really is 0.
        return 0;
    }

    /// <summary>
    /// Only the four main stats are mapped; every other field returns 0 even when set.
    /// </summary>
    public float GetValue(PropertyField pf)
    {
        switch (pf)
        {
            case PropertyField.Hp:
                return hp;

            case PropertyField.Attack:
                return attack;

            case PropertyField.PDef:
                return pDef;

            case PropertyField.MDef:
                return mDef;

            default:
                break;
        }
        return 0;
    }

    /// <summary>
    /// Adds stat by stat into a new instance; the result keeps neither operand's _isUpRate, keySub
    /// nor JSON, so it is in plain mode with an empty suffix.
    /// </summary>
    public static Property operator +(Property a, Property b)
    {
        return new Property
        {
            hp = a.hp + b.hp,
            attack = a.attack + b.attack,
            pDef = a.pDef + b.pDef,
            mDef = a.mDef + b.mDef,
            critRate = a.critRate + b.critRate,
            critSub = a.critSub + b.critSub,
            hitRate = a.hitRate + b.hitRate,
            missRate = a.missRate + b.missRate,
            physical = a.physical + b.physical,
            hitRecover = a.hitRecover + b.hitRecover,
            critDamageRate = a.critDamageRate + b.critDamageRate,
            critReductionRate = a.critReductionRate + b.critReductionRate,
            additionalDamage = a.additionalDamage + b.additionalDamage,
            damageReduction = a.damageReduction + b.damageReduction,
            reflexRate = a.reflexRate + b.reflexRate,
            reflex = a.reflex + b.reflex,
            cdRate = a.cdRate + b.cdRate,
            cd = a.cd + b.cd,
            moveSpd = a.moveSpd + b.moveSpd,
            atkSpeed = a.atkSpeed + b.atkSpeed
        };
    }

    /// <summary>
    /// Same shape as +; results can go negative, so attack 100 minus 150 gives -50, which SetMin
    /// lifts to 0.
    /// </summary>
    public static Property operator -(Property a, Property b)
    {
        return new Property
        {
            hp = a.hp - b.hp,
            attack = a.attack - b.attack,
            pDef = a.pDef - b.pDef,
            mDef = a.mDef - b.mDef,
            critRate = a.critRate - b.critRate,
            critSub = a.critSub - b.critSub,
            hitRate = a.hitRate - b.hitRate,
            missRate = a.missRate - b.missRate,
            physical = a.physical - b.physical,
            hitRecover = a.hitRecover - b.hitRecover,
            critDamageRate = a.critDamageRate - b.critDamageRate,
            critReductionRate = a.critReductionRate - b.critReductionRate,
            additionalDamage = a.additionalDamage - b.additionalDamage,
            damageReduction = a.damageReduction - b.damageReduction,
            reflexRate = a.reflexRate - b.reflexRate,
            reflex = a.reflex - b.reflex,
            cdRate = a.cdRate - b.cdRate,
            cd = a.cd - b.cd,
            moveSpd = a.moveSpd - b.moveSpd,
            atkSpeed = a.atkSpeed - b.atkSpeed
        };
    }

    /// <summary>
    /// Starts from a copy of a, so the result keeps a's flag and suffix. With b up-rate, attack 200
    /// and b.attack 0.1 give 220; without it the same values give 20, and a zero in a plain b
    /// zeroes that stat.
    /// </summary>
    public static Property operator *(Property a, Property b)
    {
        Property p = a.Copy();
        bool f = b._isUpRate;
        p.hp = f ? a.hp * (1 + b.hp) : a.hp * b.hp;
        p.attack = f ? a.attack * (1 + b.attack) : a.attack * b.attack;
        p.pDef = f ? a.pDef * (1 + b.pDef) : a.pDef * b.pDef;
        p.mDef = f ? a.mDef * (1 + b.mDef) : a.mDef * b.mDef;
        p.critRate = f ? a.critRate * (1 + b.critRate) : a.critRate * b.critRate;
        p.critSub = f ? a.critSub * (1 + b.critSub) : a.critSub * b.critSub;
        p.hitRate = f ? a.hitRate * (1 + b.hitRate) : a.hitRate * b.hitRate;
        p.missRate = f ? a.missRate * (1 + b.missRate) : a.missRate * b.missRate;
        p.physical = f ? a.physical * (1 + b.physical) : a.physical * b.physical;
        p.hitRecover = f ? a.hitRecover * (1 + b.hitRecover) : a.hitRecover * b.hitRecover;
        p.critDamageRate = f ? a.critDamageRate * (1 + b.critDamageRate) : a.critDamageRate * b.critDamageRate;
        p.critReductionRate = f ? a.critReductionRate * (1 + b.critReductionRate) : a.critReductionRate * b.critReductionRate;
        p.additionalDamage = f ? a.additionalDamage * (1 + b.additionalDamage) : a.additionalDamage * b.additionalDamage;
        p.damageReduction = f ? a.damageReduction * (1 + b.damageReduction) : a.damageReduction * b.damageReduction;
        p.reflexRate = f ? a.reflexRate * (1 + b.reflexRate) : a.reflexRate * b.reflexRate;
        p.reflex = f ? a.reflex * (1 + b.reflex) : a.reflex * b.reflex;
        p.cdRate = f ? a.cdRate * (1 + b.cdRate) : a.cdRate * b.cdRate;
        p.cd = f ? a.cd * (1 + b.cd) : a.cd * b.cd;
        p.moveSpd = f ? a.moveSpd * (1 + b.moveSpd) : a.moveSpd * b.moveSpd;
        p.atkSpeed = f ? a.atkSpeed * (1 + b.atkSpeed) : a.atkSpeed * b.atkSpeed;
        return p;
    }

    /// <summary>
    /// Scales a copy of a: the four main stats, physical, hitRecover, reflexRate, reflex, cdRate
    /// and cd always; the rate stats and atkSpeed only when a is up-rate; critSub and moveSpd keep
    /// a's values. With p 2 and a plain a, hp 100 becomes 200 while critRate 0.05 stays 0.05.
    /// </summary>
    public static Property operator *(Property a, float p)
    {
        Property newP = a.Copy();
        newP.hp = a.hp * p;
        newP.attack = a.attack * p;
        newP.pDef = a.pDef * p;
        newP.mDef = a.mDef * p;
        // Every one of these checks tests the same flag on a; when it is false these stats keep
        // a's values from the copy.
        if (a._isUpRate)
        {
            newP.critRate = a.critRate * p;
        }
        if (a._isUpRate)
        {
            newP.hitRate = a.hitRate * p;
        }
        if (a._isUpRate)
        {
            newP.missRate = a.missRate * p;
        }
        newP.physical = a.physical * p;
        newP.hitRecover = a.hitRecover * p;
        if (a._isUpRate)
        {
            newP.critDamageRate = a.critDamageRate * p;
        }
        if (a._isUpRate)
        {
            newP.critReductionRate = a.critReductionRate * p;
        }
        if (a._isUpRate)
        {
            newP.additionalDamage = a.additionalDamage * p;
        }
        if (a._isUpRate)
        {
            newP.damageReduction = a.damageReduction * p;
        }
        newP.reflexRate = a.reflexRate * p;
        newP.reflex = a.reflex * p;
        newP.cdRate = a.cdRate * p;
        newP.cd = a.cd * p;
        if (a._isUpRate)
        {
            newP.atkSpeed = a.atkSpeed * p;
        }
        return newP;
    }

    /// <summary>
    /// Copies every stat plus _isUpRate and keySub; jdata, _isKeepJson and the cached scores are
    /// not carried, so the copy's display methods check values only and its scores are recomputed.
    /// </summary>
    public Property Copy()
    {
        return new Property
        {
            hp = hp,
            attack = attack,
            pDef = pDef,
            mDef = mDef,
            critRate = critRate,
            critSub = critSub,
            hitRate = hitRate,
            missRate = missRate,
            physical = physical,
            hitRecover = hitRecover,
            critDamageRate = critDamageRate,
            critReductionRate = critReductionRate,
            additionalDamage = additionalDamage,
            damageReduction = damageReduction,
            reflexRate = reflexRate,
            reflex = reflex,
            cdRate = cdRate,
            cd = cd,
            moveSpd = moveSpd,
            atkSpeed = atkSpeed,
            _isUpRate = _isUpRate,
            keySub = keySub
        };
    }

    /// <summary>
    /// Clamps every stat to zero or above in place: -50 becomes 0, 30 stays 30, and a
    /// positive-infinity hp from the enemy constructor is kept.
    /// </summary>
    public void SetMin()
    {
        hp =    Mathf.Max(0, hp);
        attack =    Mathf.Max(0, attack);
        pDef =    Mathf.Max(0, pDef);
        mDef =    Mathf.Max(0, mDef);
        critRate =    Mathf.Max(0, critRate);
        critSub =    Mathf.Max(0, critSub);
        hitRate =    Mathf.Max(0, hitRate);
        missRate =    Mathf.Max(0, missRate);
        physical =    Mathf.Max(0, physical);
        hitRecover =    Mathf.Max(0, hitRecover);
        critDamageRate =    Mathf.Max(0, critDamageRate);
        critReductionRate =    Mathf.Max(0, critReductionRate);
        additionalDamage =    Mathf.Max(0, additionalDamage);
        damageReduction =    Mathf.Max(0, damageReduction);
        reflexRate =    Mathf.Max(0, reflexRate);
        reflex =    Mathf.Max(0, reflex);
        cdRate =    Mathf.Max(0, cdRate);
        cd =    Mathf.Max(0, cd);
        moveSpd =    Mathf.Max(0, moveSpd);
        atkSpeed = Mathf.Max(0, atkSpeed);
    }

    /// <summary>
    /// The first lookup of a field asks Language for the text under the enum's integer value and
    /// caches it; later calls for that field return the cached text.
    /// </summary>
    public static string GetFieldName(PropertyField field)
    {
        if (!dicPropertyField.ContainsKey(field))
        {
            dicPropertyField.Add(field, GetLanguage((int)field));
        }
        return dicPropertyField[field];
    }

    static string GetLanguage(int value)
    {
        return Language.Get(value);
    }

    /// <summary>
    /// Empties the shared name cache, so the next GetFieldName call for each field fetches its text
    /// again.
    /// </summary>
    public static void Destroy()
    {
        dicPropertyField.Clear();
    }

    /// <summary>
    /// A stat is listed when positive or, for an instance that kept its JSON, when its key exists,
    /// so an explicit "hp":0 still appears; the &amp;&amp; stops before jdata is touched when no
    /// JSON was kept. Only thirteen stats are covered: critSub, reflexRate, reflex, cdRate, cd,
    /// moveSpd and atkSpeed never appear.
    /// </summary>
    public string[] ToStringArray(string strSplit = ":", bool isPercent = false)
    {
        List<string> list = new List<string>();
        IDictionary id = jdata;
        if (hp > 0f || (_isKeepJson && id.Contains("hp" + keySub)))
        {
            // Flat stats use "p0" when isPercent, so 0.15 shows as 15%, and Obj2StringNumber with
            // 0 decimals otherwise; Replace drops the space some cultures put before the percent
            // sign.
            list.Add(GetFieldName(PropertyField.Hp) + strSplit + (isPercent ? hp.ToString("p0").Replace(" ", string.Empty) : Func.Obj2StringNumber(hp, 0)));
        }
        if (attack > 0f || (_isKeepJson && id.Contains("attack" + keySub)))
        {
            list.Add(GetFieldName(PropertyField.Attack) + strSplit + (isPercent ? attack.ToString("p0").Replace(" ", string.Empty) : Func.Obj2StringNumber(attack, 0)));
        }
        if (pDef > 0f || (_isKeepJson && id.Contains("pDef" + keySub)))
        {
            list.Add(GetFieldName(PropertyField.PDef) + strSplit + (isPercent ? pDef.ToString("p0").Replace(" ", string.Empty) : Func.Obj2StringNumber(pDef, 0)));
        }
        if (mDef > 0f || (_isKeepJson && id.Contains("mDef" + keySub)))
        {
            list.Add(GetFieldName(PropertyField.MDef) + strSplit + (isPercent ? mDef.ToString("p0").Replace(" ", string.Empty) : Func.Obj2StringNumber(mDef, 0)));
        }
        if (critRate > 0f || (_isKeepJson && id.Contains("critRate" + keySub)))
        {
            // Rate stats ignore isPercent and always use "p1", so 0.05 shows as 5.0%.
            list.Add(GetFieldName(PropertyField.CritRate) + strSplit + critRate.ToString("p1").Replace(" ", string.Empty));
        }
        if (hitRate > 0f || (_isKeepJson && id.Contains("hitRate" + keySub)))
        {
            list.Add(GetFieldName(PropertyField.HitRate) + strSplit + hitRate.ToString("p1").Replace(" ", string.Empty));
        }
        if (missRate > 0f || (_isKeepJson && id.Contains("missRate" + keySub)))
        {
            list.Add(GetFieldName(PropertyField.MissRate) + strSplit + missRate.ToString("p1").Replace(" ", string.Empty));
        }
        if (physical > 0f || (_isKeepJson && id.Contains("physical" + keySub)))
        {
            list.Add(GetFieldName(PropertyField.Physical) + strSplit + (isPercent ? physical.ToString("p0").Replace(" ", string.Empty) : Func.Obj2StringNumber(physical, 0)));
        }
        if (hitRecover > 0f || (_isKeepJson && id.Contains("hitRecover" + keySub)))
        {
            list.Add(GetFieldName(PropertyField.HitRecover) + strSplit + (isPercent ? hitRecover.ToString("p0").Replace(" ", string.Empty) : Func.Obj2StringNumber(hitRecover, 0)));
        }
        if (critDamageRate > 0f || (_isKeepJson && id.Contains("critDamageRate" + keySub)))
        {
            list.Add(GetFieldName(PropertyField.CritDamageRate) + strSplit + critDamageRate.ToString("p1").Replace(" ", string.Empty));
        }
        if (critReductionRate > 0f || (_isKeepJson && id.Contains("critReductionRate" + keySub)))
        {
            list.Add(GetFieldName(PropertyField.CritReductionRate) + strSplit + critReductionRate.ToString("p1").Replace(" ", string.Empty));
        }
        if (additionalDamage > 0f || (_isKeepJson && id.Contains("additionalDamage" + keySub)))
        {
            list.Add(GetFieldName(PropertyField.AdditionalDamage) + strSplit + additionalDamage.ToString("p1").Replace(" ", string.Empty));
        }
        if (damageReduction > 0f || (_isKeepJson && id.Contains("damageReduction" + keySub)))
        {
            list.Add(GetFieldName(PropertyField.DamageReduction) + strSplit + damageReduction.ToString("p1").Replace(" ", string.Empty));
        }
        return list.ToArray();
    }

    /// <summary>
    /// Same selection and order as ToStringArray, but flat stats use the f0 format argument instead
    /// of Obj2StringNumber, so "f1" turns 1500 into 1500.0.
    /// </summary>
    public string[] ToStringArrayF(string strSplit = ":", bool isPercent = false, string f0 = "f0")
    {
        List<string> list = new List<string>();
        IDictionary id = jdata;
        if (hp > 0f || (_isKeepJson && id.Contains("hp" + keySub)))
        {
            list.Add(GetFieldName(PropertyField.Hp) + strSplit + (isPercent ? hp.ToString("p0").Replace(" ", string.Empty) : hp.ToString(f0)));
        }
        if (attack > 0f || (_isKeepJson && id.Contains("attack" + keySub)))
        {
            list.Add(GetFieldName(PropertyField.Attack) + strSplit + (isPercent ? attack.ToString("p0").Replace(" ", string.Empty) : attack.ToString(f0)));
        }
        if (pDef > 0f || (_isKeepJson && id.Contains("pDef" + keySub)))
        {
            list.Add(GetFieldName(PropertyField.PDef) + strSplit + (isPercent ? pDef.ToString("p0").Replace(" ", string.Empty) : pDef.ToString(f0)));
        }
        if (mDef > 0f || (_isKeepJson && id.Contains("mDef" + keySub)))
        {
            list.Add(GetFieldName(PropertyField.MDef) + strSplit + (isPercent ? mDef.ToString("p0").Replace(" ", string.Empty) : mDef.ToString(f0)));
        }
        if (critRate > 0f || (_isKeepJson && id.Contains("critRate" + keySub)))
        {
            list.Add(GetFieldName(PropertyField.CritRate) + strSplit + critRate.ToString("p1").Replace(" ", string.Empty));
        }
        if (hitRate > 0f || (_isKeepJson && id.Contains("hitRate" + keySub)))
        {
            list.Add(GetFieldName(PropertyField.HitRate) + strSplit + hitRate.ToString("p1").Replace(" ", string.Empty));
        }
        if (missRate > 0f || (_isKeepJson && id.Contains("missRate" + keySub)))
        {
            list.Add(GetFieldName(PropertyField.MissRate) + strSplit + missRate.ToString("p1").Replace(" ", string.Empty));
        }
        if (physical > 0f || (_isKeepJson && id.Contains("physical" + keySub)))
        {
            list.Add(GetFieldName(PropertyField.Physical) + strSplit + (isPercent ? physical.ToString("p0").Replace(" ", string.Empty) : physical.ToString(f0)));
        }
        if (hitRecover > 0f || (_isKeepJson && id.Contains("hitRecover" + keySub)))
        {
            list.Add(GetFieldName(PropertyField.HitRecover) + strSplit + (isPercent ? hitRecover.ToString("p0").Replace(" ", string.Empty) : hitRecover.ToString(f0)));
        }
        if (critDamageRate > 0f || (_isKeepJson && id.Contains("critDamageRate" + keySub)))
        {
            list.Add(GetFieldName(PropertyField.CritDamageRate) + strSplit + critDamageRate.ToString("p1").Replace(" ", string.Empty));
        }
        if (critReductionRate > 0f || (_isKeepJson && id.Contains("critReductionRate" + keySub)))
        {
            list.Add(GetFieldName(PropertyField.CritReductionRate) + strSplit + critReductionRate.ToString("p1").Replace(" ", string.Empty));
        }
        if (additionalDamage > 0f || (_isKeepJson && id.Contains("additionalDamage" + keySub)))
        {
            list.Add(GetFieldName(PropertyField.AdditionalDamage) + strSplit + additionalDamage.ToString("p1").Replace(" ", string.Empty));
        }
        if (damageReduction > 0 || (_isKeepJson && id.Contains("damageReduction" + keySub)))
        {
            list.Add(GetFieldName(PropertyField.DamageReduction) + strSplit + damageReduction.ToString("p1").Replace(" ", string.Empty));
        }
        return list.ToArray();
    }

    /// <summary>
    /// Returns the name of the first positive stat in the fixed order hp, attack, pDef, mDef, then
    /// the rate stats, or an empty string when none is positive; JSON keys are not consulted.
    /// </summary>
    public string ToStringArrayNameOnly()
    {
        string str = string.Empty;
        if (hp > 0f)
        {
            return GetFieldName(PropertyField.Hp);
        }
        if (attack > 0f)
        {
            return GetFieldName(PropertyField.Attack);
        }
        if (pDef > 0f)
        {
            return GetFieldName(PropertyField.PDef);
        }
        if (mDef > 0f)
        {
            return GetFieldName(PropertyField.MDef);
        }
        if (critRate > 0f)
        {
            return GetFieldName(PropertyField.CritRate);
        }
        if (hitRate > 0f)
        {
            return GetFieldName(PropertyField.HitRate);
        }
        if (missRate > 0f)
        {
            return GetFieldName(PropertyField.MissRate);
        }
        if (physical > 0f)
        {
            return GetFieldName(PropertyField.Physical);
        }
        if (hitRecover > 0f)
        {
            return GetFieldName(PropertyField.HitRecover);
        }
        if (critDamageRate > 0f)
        {
            return GetFieldName(PropertyField.CritDamageRate);
        }
        if (critReductionRate > 0f)
        {
            return GetFieldName(PropertyField.CritReductionRate);
        }
        if (additionalDamage > 0f)
        {
            return GetFieldName(PropertyField.AdditionalDamage);
        }
        if (damageReduction > 0f)
        {
            return GetFieldName(PropertyField.DamageReduction);
        }
        return str;
    }

    /// <summary>
    /// Returns the value of the first positive stat, in the same order as ToStringArrayNameOnly
    /// except that critSub is also checked after critRate. Flat stats use Obj2StringNumber with 0
    /// decimals, the next four use percent formats, and the last four use Obj2StringNumber with 1
    /// decimal.
    /// </summary>
    public string ToStringArrayValueOnly()
    {
        string str = string.Empty;
        if (hp > 0f)
        {
            return Func.Obj2StringNumber(hp, 0);
        }
        if (attack > 0f)
        {
            return Func.Obj2StringNumber(attack, 0);
        }
        if (pDef > 0f)
        {
            return Func.Obj2StringNumber(pDef, 0);
        }
        if (mDef > 0f)
        {
            return Func.Obj2StringNumber(mDef, 0);
        }
        if (critRate > 0f)
        {
            return critRate.ToString("p1").Replace(" ", string.Empty);
        }
        if (critSub > 0f)
        {
            // critSub uses "p0", so 0.2 shows as 20%.
            return critSub.ToString("p0").Replace(" ", string.Empty);
        }
        if (hitRate > 0f)
        {
            return hitRate.ToString("p1").Replace(" ", string.Empty);
        }
        if (missRate > 0f)
        {
            return missRate.ToString("p1").Replace(" ", string.Empty);
        }
        if (physical > 0f)
        {
            return Func.Obj2StringNumber(physical, 0);
        }
        if (hitRecover > 0f)
        {
            return Func.Obj2StringNumber(hitRecover, 0);
        }
        if (critDamageRate > 0f)
        {
            return Func.Obj2StringNumber(critDamageRate, 1);
        }
        if (critReductionRate > 0f)
        {
            return Func.Obj2StringNumber(critReductionRate, 1);
        }
        if (additionalDamage > 0f)
        {
            return Func.Obj2StringNumber(additionalDamage, 1);
        }
        if (damageReduction > 0f)
        {
            return Func.Obj2StringNumber(damageReduction, 1);
        }
        return str;
    }

    /// <summary>
    /// Same selection and formats as ToStringArray, keyed by localized name; Dictionary.Add throws
    /// if two fields resolve to the same name.
    /// </summary>
    public Dictionary<string, string> ToDictionary(bool isPercent = false)
    {
        Dictionary<string, string> d = new Dictionary<string, string>();
        IDictionary id = jdata;
        if (hp > 0f || (_isKeepJson && id.Contains("hp" + keySub)))
        {
            d.Add(GetFieldName(PropertyField.Hp), isPercent ? hp.ToString("p0").Replace(" ", string.Empty) : Func.Obj2StringNumber(hp, 0));
        }
        if (attack > 0f || (_isKeepJson && id.Contains("attack" + keySub)))
        {
            d.Add(GetFieldName(PropertyField.Attack), isPercent ? attack.ToString("p0").Replace(" ", string.Empty) : Func.Obj2StringNumber(attack, 0));
        }
        if (pDef > 0f || (_isKeepJson && id.Contains("pDef" + keySub)))
        {
            d.Add(GetFieldName(PropertyField.PDef), isPercent ? pDef.ToString("p0").Replace(" ", string.Empty) : Func.Obj2StringNumber(pDef, 0));
        }
        if (mDef > 0f || (_isKeepJson && id.Contains("mDef" + keySub)))
        {
            d.Add(GetFieldName(PropertyField.MDef), isPercent ? mDef.ToString("p0").Replace(" ", string.Empty) : Func.Obj2StringNumber(mDef, 0));
        }
        if (critRate > 0f || (_isKeepJson && id.Contains("critRate" + keySub)))
        {
            d.Add(GetFieldName(PropertyField.CritRate), critRate.ToString("p1").Replace(" ", string.Empty));
        }
        if (hitRate > 0f || (_isKeepJson && id.Contains("hitRate" + keySub)))
        {
            d.Add(GetFieldName(PropertyField.HitRate), hitRate.ToString("p1").Replace(" ", string.Empty));
        }
        if (missRate > 0f || (_isKeepJson && id.Contains("missRate" + keySub)))
        {
            d.Add(GetFieldName(PropertyField.MissRate), missRate.ToString("p1").Replace(" ", string.Empty));
        }
        if (physical > 0f || (_isKeepJson && id.Contains("physical" + keySub)))
        {
            d.Add(GetFieldName(PropertyField.Physical), isPercent ? physical.ToString("p0").Replace(" ", string.Empty) : Func.Obj2StringNumber(physical, 0));
        }
        if (hitRecover > 0f || (_isKeepJson && id.Contains("hitRecover" + keySub)))
        {
            d.Add(GetFieldName(PropertyField.HitRecover), isPercent ? hitRecover.ToString("p0").Replace(" ", string.Empty) : Func.Obj2StringNumber(hitRecover, 0));
        }
        if (critDamageRate > 0f || (_isKeepJson && id.Contains("critDamageRate" + keySub)))
        {
            d.Add(GetFieldName(PropertyField.CritDamageRate), critDamageRate.ToString("p1").Replace(" ", string.Empty));
        }
        if (critReductionRate > 0f || (_isKeepJson && id.Contains("critReductionRate" + keySub)))
        {
            d.Add(GetFieldName(PropertyField.CritReductionRate), critReductionRate.ToString("p1").Replace(" ", string.Empty));
        }
        if (additionalDamage > 0f || (_isKeepJson && id.Contains("additionalDamage" + keySub)))
        {
            d.Add(GetFieldName(PropertyField.AdditionalDamage), additionalDamage.ToString("p1").Replace(" ", string.Empty));
        }
        if (damageReduction > 0f || (_isKeepJson && id.Contains("damageReduction" + keySub)))
        {
            d.Add(GetFieldName(PropertyField.DamageReduction), damageReduction.ToString("p1").Replace(" ", string.Empty));
        }
        return d;
    }

    /// <summary>
    /// flatDecimals sets the decimals for flat stats and rateDecimals sets them for rate stats. With the defaults,
    /// hp 1500 gives "1500" and critRate 0.05 gives "5.0%". Only positive stats are included, and
    /// the JSON key check is not used here.
    /// </summary>
    public Dictionary<PropertyField, string> ToFieldDictionary(int flatDecimals = 0, int rateDecimals = 1)
    {
        Dictionary<PropertyField, string> d = new Dictionary<PropertyField, string>();
        // The decimal counts become format specifiers, so flatDecimals 2 gives "f2" and
        // rateDecimals 0 gives "p0".
        string s1 = flatDecimals.ToString();
        string s2 = rateDecimals.ToString();
        if (hp > 0f)
        {
            d[PropertyField.Hp] = hp.ToString("f" + s1);
        }
        if (attack > 0f)
        {
            d[PropertyField.Attack] = attack.ToString("f" + s1);
        }
        if (pDef > 0f)
        {
            d[PropertyField.PDef] = pDef.ToString("f" + s1);
        }
        if (mDef > 0f)
        {
            d[PropertyField.MDef] = mDef.ToString("f" + s1);
        }
        if (critRate > 0f)
        {
            d[PropertyField.CritRate] = critRate.ToString("p" + s2).Replace(" ", string.Empty);
        }
        if (hitRate > 0f)
        {
            d[PropertyField.HitRate] = hitRate.ToString("p" + s2).Replace(" ", string.Empty);
        }
        if (missRate > 0f)
        {
            d[PropertyField.MissRate] = missRate.ToString("p" + s2).Replace(" ", string.Empty);
        }
        if (physical > 0f)
        {
            d[PropertyField.Physical] = physical.ToString("f" + s1);
        }
        if (hitRecover > 0f)
        {
            d[PropertyField.HitRecover] = hitRecover.ToString("f" + s1);
        }
        if (critDamageRate > 0f)
        {
            d[PropertyField.CritDamageRate] = critDamageRate.ToString("p" + s2).Replace(" ", string.Empty);
        }
        if (critReductionRate > 0f)
        {
            d[PropertyField.CritReductionRate] = critReductionRate.ToString("p" + s2).Replace(" ", string.Empty);
        }
        if (additionalDamage > 0f)
        {
            d[PropertyField.AdditionalDamage] = additionalDamage.ToString("p" + s2).Replace(" ", string.Empty);
        }
        if (damageReduction > 0f)
        {
            d[PropertyField.DamageReduction] = damageReduction.ToString("p" + s2).Replace(" ", string.Empty);
        }
        return d;
    }

    /// <summary>
    /// Uses ToFieldDictionary with its default decimals and writes one line per entry with the enum
    /// member name, so hp 1500 and critRate 0.05 give "Hp:1500\nCritRate:5.0%\n"; the result is
    /// empty when no stat is positive.
    /// </summary>
    public string Print(bool print)
    {
        Dictionary<PropertyField, string> d = ToFieldDictionary();
        string strRet = string.Empty;
        foreach (var item in d)
        {
            strRet += item.Key.ToString() + ":" + item.Value;
            strRet += "\n";
        }
        return strRet;
    }
}
