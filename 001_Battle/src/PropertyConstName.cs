/*
 * Holds the string keys for character stats, each a compile-time constant whose value is the
 * camelCase form of its name. Callers can name a stat with one of these constants instead of a
 * literal. The keys fall into base stats, derived rates and cooldown, and a group of advance
 * rates.
 */
using UnityEngine;

public class PropertyConstName
{
    public const string HP = "hp";

    public const string ATTACK = "attack";

    public const string PDEF = "pDef";

    public const string MDEF = "mDef";

    public const string CRIT_RATE = "critRate";

    public const string CRIT_SUB = "critSub";

    public const string HIT_RATE = "hitRate";

    public const string MISS_RATE = "missRate";

    public const string PHYSICAL = "physical";

    public const string HIT_RECOVER = "hitRecover";

    public const string CRIT_DAMAGE_RATE = "critDamageRate";

    public const string CRIT_REDUCTION_RATE = "critReductionRate";

    public const string ADDITIONAL_DAMAGE = "additionalDamage";

    public const string DAMAGE_REDUCTION = "damageReduction";

    public const string REFLEX_RATE = "reflexRate";

    public const string REFLEX = "reflex";

    /// <summary>
    /// CD_RATE and CD, like REFLEX_RATE and REFLEX above, pair a rate key with a plain key of the
    /// same stem.
    /// </summary>
    public const string CD_RATE = "cdRate";

    public const string CD = "cd";

    public const string MOVESPD = "moveSpd";

    public const string ATK_SPEED = "atkSpeed";

    /// <summary>
    /// From here on, each key ends in AdvanceRate and is built on the stem of a stat above, e.g.
    /// HP_ADVANCE_RATE beside HP.
    /// </summary>
    public const string HP_ADVANCE_RATE = "hpAdvanceRate";

    public const string ATTACK_ADVANCE_RATE = "attackAdvanceRate";

    public const string PDEF_ADVANCE_RATE = "pDefAdvanceRate";

    public const string MDEF_ADVANCE_RATE = "mDefAdvanceRate";

    public const string CRIT_ADVANCE_RATE = "critAdvanceRate";

    public const string HIT_ADVANCE_RATE = "hitAdvanceRate";

    public const string MISS_ADVANCE_RATE = "missAdvanceRate";

    public const string CRIT_DAMAGE_ADVANCE_RATE = "critDamageAdvanceRate";

    public const string CRIT_REDUCTION_ADVANCE_RATE = "critReductionAdvanceRate";
}
