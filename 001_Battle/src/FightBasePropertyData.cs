/// <summary>
/// Holds fight property calculators keyed by a role-type string and a FightStartTypeEnum, and
/// applies them to a FightRoleVo to fill its pet's FightProperty. Add stores or replaces one entry,
/// Get and Clear read or remove one, and ClearAll or Destroy empties everything after calling each
/// entry's Destroy. SetData first clears the pet's FightProperty, then runs Work on the matching
/// entry. The FightBasePropertyData subclasses differ in which FightStartTypeEnum they query
/// science bonuses for and in which bonuses they combine into the final stats.
/// </summary>
public class FightProperty : IPort {
    public System.Collections.Generic.Dictionary <string, System.Collections.Generic.Dictionary<FightStartTypeEnum, FightBasePropertyData>> dictFightData;
    public FightProperty () {
        dictFightData = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<FightStartTypeEnum, FightBasePropertyData>> ();
    }
    public void ClearAll () {
        foreach (var item in dictFightData.Values) {
            foreach (var d in item.Values) {
                d.Destroy ();
            }
            item.Clear ();
        }
        dictFightData.Clear ();
    }
    /// <summary>
    /// Removes one entry and drops the role-type key once its inner map is empty. Unlike ClearAll,
    /// this does not call the removed object's Destroy.
    /// </summary>
    public void Clear (string name, FightStartTypeEnum type) {
        if (dictFightData.ContainsKey (name) && dictFightData[name].ContainsKey (type)) {
            dictFightData[name].Remove (type);
            if (dictFightData[name].Count == 0) {
                dictFightData.Remove (name);
            }
        }
    }
    /// <summary>
    /// Creates the inner map on first use; an existing entry for the same pair is replaced.
    /// </summary>
    public void Add (string value, FightStartTypeEnum type, FightBasePropertyData data) {
        if (dictFightData.ContainsKey (value)) {
            if (dictFightData[value].ContainsKey (type)) {
                dictFightData[value][type] = data;
            } else {
                dictFightData[value].Add (type, data);
            }
        } else {
            dictFightData.Add (value, new System.Collections.Generic.Dictionary<FightStartTypeEnum, FightBasePropertyData> ());
            dictFightData[value][type] = data;
        }
    }

    /// <summary>
    /// Returns null when either key is missing.
    /// </summary>
    public FightBasePropertyData Get (string value, FightStartTypeEnum type) {
        FightBasePropertyData data = null;
        if (dictFightData.ContainsKey (value) && dictFightData [value].ContainsKey (type)) {
            data = dictFightData [value] [type];
        }
        return data;
    }
    /// <summary>
    /// FightProperty is cleared first. So if roleType is present but has no entry for type, the pet
    /// is left with a null FightProperty. If roleType is absent entirely, a fresh
    /// FightBasePropertyData with no data runs; it skips the science bonuses and applies only skill
    /// bonuses.
    /// </summary>
    public void SetData (FightRoleVo vo,  string roleType = "Role", FightStartTypeEnum type = FightStartTypeEnum.Common) {
        if (vo.userPet != null) {
            vo.userPet.FightProperty = null;
        }
        if (dictFightData.ContainsKey (roleType)) {
            if (dictFightData[roleType].ContainsKey (type)) {
                dictFightData[roleType][type].Work (vo);
            }
        } else {
            FightBasePropertyData d = new FightBasePropertyData ();
            d.Work (vo);
        }
    }
    public void Destroy () {
        ClearAll ();
    }
}
/// <summary>
/// Base calculator. data holds optional settings read as a string-to-object dictionary; any other
/// value is treated as no settings.
/// </summary>
public class FightBasePropertyData {
    public object data;

    public FightPropetyType fightType;
    public string roleType = "Role";

    /// <summary>
    /// Init is virtual and called from this constructor, so each subclass's override sets fightType
    /// before the subclass constructor body runs.
    /// </summary>
    public FightBasePropertyData () {
        Init ();
    }

    protected virtual void Init () {
        fightType = FightPropetyType.Others;
    }

    public virtual void SetData (object obj) {
        data = obj;
    }

    /// <summary>
    /// Computes the pet's fight stats from its Property in three stages: science bonuses from the
    /// "plv" entry, skill upgrade bonuses, then the flat additions followed by the rate multiply.
    /// vo must be a FightRoleVo with a userPet. The result goes to pet.FightProperty and vo is
    /// returned.
    /// </summary>
    public virtual object Work (object obj, object otherdata = null) {
        FightRoleVo vo = obj as FightRoleVo;
        User_pet pet = vo.userPet;

        var dict = data as System.Collections.Generic.Dictionary<string, object>;

        Property p = pet.Property.Copy ();
        //属性叠加 策划案
        Property p2 = new Property ();
        //属性影响加成 {atk:0.5}
        Property p3 = new Property ();

        //科技影响属性
        if (dict != null) {
            // The plv value is cast to string, so any other type stored there throws
            // InvalidCastException.
            if (dict.ContainsKey ("plv")) {
                User_sciencePerson uSciencePerson = new User_sciencePerson ();
                uSciencePerson.SetData ((string) dict["plv"]);
                // The science type decides where bonuses go. Type 0 applies its flat and rate
                // parts to p at once; type 1 picks career-specific values and defers them to p2
                // and p3.
                switch (VersionInit.Instance.versionVo.sciencePersonType) {
                    case VersionEnum.SciencePersonType.TYPE_0: //科技树
                        var t2 = DataPort.sciencePerson.GetFightProperty (uSciencePerson.ListUserPerson, FightStartTypeEnum.Common, 0);
                        var t3 = DataPort.sciencePerson.GetFightProperty (uSciencePerson.ListUserPerson, FightStartTypeEnum.Common, 1);
                        //科技数值加算
                        p += t2;
                        //科技系数乘算
                        p *= t3;
                        break;
                    case VersionEnum.SciencePersonType.TYPE_1: //星科技
                        var ps2 = DataPort.sciencePerson.GetFightPropertyCareer (uSciencePerson.ListUserPerson, FightStartTypeEnum.Common, 0);
                        var ps3 = DataPort.sciencePerson.GetFightPropertyCareer (uSciencePerson.ListUserPerson, FightStartTypeEnum.Common, 1);
                        p2 += DataPort.sciencePerson.GetPropertyByCareer (ps2, pet.IsRole (), pet.BasePet.career);
                        p3 += DataPort.sciencePerson.GetPropertyByCareer (ps3, pet.IsRole (), pet.BasePet.career);
                        break;
                }
            }
        }

        //科技技能加成
        Property all_sp = new Property ();
        //技能加成
        foreach (var v in pet.Skills) {
            // Every skill's upgrade bonus is summed and added to the rate set p3, not to the flat
            // stats.
            all_sp += v.SkillUpgradeProperty;
        }
        //技能属性
        p3 += all_sp;
        //技能系数加成
        p3._isUpRate = true;

        // Flat additions are applied before the rate multiply.
        p += p2;

        p *= p3;

        pet.FightProperty = p;
        return vo;
    }

    /// <summary>
    /// Only drops the settings; the object stays usable and then behaves as if it had no data.
    /// </summary>
    public void Destroy () {
        data = null;
    }
}
/// <summary>
/// Common-mode calculator that uses the same pipeline as the base Work and queries science for the
/// Common mode.
/// </summary>
public class FightCommonPropertyData : FightBasePropertyData {

    public FightCommonPropertyData () {
    }

    protected override void Init () {
        fightType = FightPropetyType.Common;
    }

    public override void SetData (object obj) {
        base.SetData (obj);
    }
    public override object Work (object obj, object otherdata = null) {
        FightRoleVo vo = obj as FightRoleVo;
        // Enemies get no science or skill bonuses. After FightProperty.SetData this leaves the
        // pet's FightProperty null.
        if (roleType == "enemy") {
            return vo;
        }
        User_pet pet = vo.userPet;
        var dict = data as System.Collections.Generic.Dictionary<string, object>;

        Property p = pet.Property.Copy ();
        //属性叠加 策划案
        Property p2 = new Property ();
        //属性影响加成 {atk:0.5}
        Property p3 = new Property ();
        //科技影响属性
        if (dict != null) {
            if (dict.ContainsKey ("plv")) {
                User_sciencePerson uSciencePerson = new User_sciencePerson ();
                uSciencePerson.SetData ((string) dict["plv"]);
                switch (VersionInit.Instance.versionVo.sciencePersonType) {
                    case VersionEnum.SciencePersonType.TYPE_0: //科技树
                        var t2 = DataPort.sciencePerson.GetFightProperty (uSciencePerson.ListUserPerson, FightStartTypeEnum.Common, 0);
                        var t3 = DataPort.sciencePerson.GetFightProperty (uSciencePerson.ListUserPerson, FightStartTypeEnum.Common, 1);
                        //科技数值加算
                        p += t2;
                        //科技系数乘算
                        p *= t3;
                        break;
                    case VersionEnum.SciencePersonType.TYPE_1: //星科技
                        var ps2 = DataPort.sciencePerson.GetFightPropertyCareer (uSciencePerson.ListUserPerson, FightStartTypeEnum.Common, 0);
                        var ps3 = DataPort.sciencePerson.GetFightPropertyCareer (uSciencePerson.ListUserPerson, FightStartTypeEnum.Common, 1);
                        p2 += DataPort.sciencePerson.GetPropertyByCareer (ps2, pet.IsRole (), pet.BasePet.career);
                        p3 += DataPort.sciencePerson.GetPropertyByCareer (ps3, pet.IsRole (), pet.BasePet.career);
                        break;
                }
            }
        }

        //科技技能加成
        Property all_sp = new Property ();
        //技能加成
        foreach (var v in pet.Skills) {
            all_sp += v.SkillUpgradeProperty;
        }
        //技能属性
        p3 += all_sp;
        //技能系数加成
        p3._isUpRate = true;

        p += p2;

        p *= p3;
        pet.FightProperty = p;
        return vo;
    }

}

/// <summary>
/// Guild boss calculator. Science bonuses use the BossGuild mode, and the rate set holds guild
/// science and inspire attack bonuses instead of skill bonuses.
/// </summary>
public class FightGuildBossPropertyData : FightBasePropertyData {
    public FightGuildBossPropertyData () {
    }

    protected override void Init () {
        fightType = FightPropetyType.BossGuild;
    }

    public override void SetData (object obj) {
        base.SetData (obj);
    }

    public override object Work (object obj, object otherdata = null) {
        FightRoleVo vo = obj as FightRoleVo;
        User_pet pet = vo.userPet;
        var dict = data as System.Collections.Generic.Dictionary<string, object>;
        Property p = pet.Property;
        if (dict != null) {
            if (dict.ContainsKey ("plv")) {
                User_sciencePerson uSciencePerson = new User_sciencePerson ();
                uSciencePerson.SetData ((string) dict["plv"]);
                switch (VersionInit.Instance.versionVo.sciencePersonType) {
                    case VersionEnum.SciencePersonType.TYPE_0:
                        var t2 = DataPort.sciencePerson.GetFightProperty (uSciencePerson.ListUserPerson, FightStartTypeEnum.BossGuild, 0);
                        var t3 = DataPort.sciencePerson.GetFightProperty (uSciencePerson.ListUserPerson, FightStartTypeEnum.BossGuild, 1);
                        p += t2;
                        p *= t3;
                        break;
                    case VersionEnum.SciencePersonType.TYPE_1:
                        var ps2 = DataPort.sciencePerson.GetFightPropertyCareer (uSciencePerson.ListUserPerson, FightStartTypeEnum.BossGuild, 0);
                        var ps3 = DataPort.sciencePerson.GetFightPropertyCareer (uSciencePerson.ListUserPerson, FightStartTypeEnum.BossGuild, 1);
                        // Type 1 career values are applied straight to p here, without the
                        // deferred p2/p3 step.
                        p += DataPort.sciencePerson.GetPropertyByCareer (ps2, pet.IsRole (), pet.BasePet.career);
                        p *= DataPort.sciencePerson.GetPropertyByCareer (ps3, pet.IsRole (), pet.BasePet.career);
                        break;
                }

            }
        }
        Property p3 = new Property ();
        // Without a guild, no courage bonus is added.
        if (DataPort.guild.userGuild != null) {
            var gs = DataPort.guild.userGuild.GetUserGuildScience (GuildScienceType.COURAGE);
            // The count ends up divided by 100: a count of 5 gives 0.05, written as
            // {"attack":0.05}.
            float levelGs = gs.Count () * 100f / 100f / 100f;
            // Built by string concatenation with the invariant culture, so the decimal separator
            // is always a point in the JSON.
            string jsongs = "{\"attack\":" + levelGs.ToString (System.Globalization.CultureInfo.InvariantCulture) + '}';
            Property p4 = new Property ();
            p4.InitValueFromJson (jsongs);
            p3 += p4;
        }
        // An inspire value of 0.2 becomes {"attack":0.2} and adds to the same attack rate as the
        // guild bonus.
        if (dict != null && dict.ContainsKey ("inspire")) {
            // The inspire value is put into the JSON unquoted, written with the invariant culture.
            string js_insipre = "{\"attack\":" + System.Convert.ToString (dict["inspire"], System.Globalization.CultureInfo.InvariantCulture) + '}';
            Property p_in = new Property ();
            p_in.InitValueFromJson (js_insipre);
            p3 += p_in;
        }

        p3._isUpRate = true;
        // The result is p times the rate set; skill upgrade bonuses are not part of this mode.
        pet.FightProperty = p * p3;

        return vo;
    }

}

/// <summary>
/// Ladder calculator: the base pipeline with science bonuses queried for the Ladder mode and no
/// enemy check.
/// </summary>
public class FightLadderPropertyData : FightBasePropertyData {

    public FightLadderPropertyData () {
    }

    protected override void Init () {
        fightType = FightPropetyType.Ladder;
    }

    public override void SetData (object obj) {
        base.SetData (obj);
    }

    public override object Work (object obj, object otherdata = null) {
        FightRoleVo vo = obj as FightRoleVo;
        User_pet pet = vo.userPet;
        var dict = data as System.Collections.Generic.Dictionary<string, object>;

        Property p = pet.Property.Copy ();
        //属性叠加 策划案
        Property p2 = new Property ();
        //属性影响加成 {atk:0.5}
        Property p3 = new Property ();
        //科技影响属性
        if (dict != null) {
            if (dict.ContainsKey ("plv")) {
                User_sciencePerson uSciencePerson = new User_sciencePerson ();
                uSciencePerson.SetData ((string) dict["plv"]);
                switch (VersionInit.Instance.versionVo.sciencePersonType) {
                    case VersionEnum.SciencePersonType.TYPE_0: //科技树
                        var t2 = DataPort.sciencePerson.GetFightProperty (uSciencePerson.ListUserPerson, FightStartTypeEnum.Ladder, 0);
                        var t3 = DataPort.sciencePerson.GetFightProperty (uSciencePerson.ListUserPerson, FightStartTypeEnum.Ladder, 1);
                        //科技数值加算
                        p += t2;
                        //科技系数乘算
                        p *= t3;
                        break;
                    case VersionEnum.SciencePersonType.TYPE_1: //星科技
                        var ps2 = DataPort.sciencePerson.GetFightPropertyCareer (uSciencePerson.ListUserPerson, FightStartTypeEnum.Ladder, 0);
                        var ps3 = DataPort.sciencePerson.GetFightPropertyCareer (uSciencePerson.ListUserPerson, FightStartTypeEnum.Ladder, 1);
                        p2 += DataPort.sciencePerson.GetPropertyByCareer (ps2, pet.IsRole (), pet.BasePet.career);
                        p3 += DataPort.sciencePerson.GetPropertyByCareer (ps3, pet.IsRole (), pet.BasePet.career);
                        break;
                }
            }
        }

        //科技技能加成
        Property all_sp = new Property ();
        //技能加成
        foreach (var v in pet.Skills) {
            all_sp += v.SkillUpgradeProperty;
        }
        //技能属性
        p3 += all_sp;
        //技能系数加成
        p3._isUpRate = true;

        p += p2;

        p *= p3;
        pet.FightProperty = p;
        return vo;

    }

}
