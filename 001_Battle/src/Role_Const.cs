/// <summary>
/// Collects the string names shared by roles and animators: role types, animator state names and
/// facing values, plus integer role category codes. Names are matched as exact strings, so they
/// must equal the animator states and the type strings in role data; PharaohKing, for instance,
/// uses Idle, Idle2, Change and Skill1 to Skill6 by these names.
/// </summary>
public class Role_Const
{
    /// <summary>
    /// Ride_Role tags a role Enemy when its type equals this enemy value.
    /// </summary>
    public const string Enemy = "enemy";

    public const string Role = "Role";

    public const string ChestEnmey = "chestEnmey";

    public const string Ride = "ride";

    public const int MASTER = 3;

    public const int SHOOTER = 2;

    public const int SWOEDMAN = 1;

    public const int RAIRY = 4;

    public const int SECEBGOODS = 11;

    public const int TRAP = 12;

    /// <summary>
    /// Lowercase run differs from RUN's Run under exact matching, so the two are not
    /// interchangeable.
    /// </summary>
    public const string Stauts = "run";

    public const string HX = "Idle";

    public const string HX2 = "Idle2";

    public const string HX3 = "Idle3";

    public const string RUN = "Run";

    public const string HURT = "Hit1";

    public const string HURT2 = "Hit2";

    /// <summary>
    /// HURT3, AirHit3, KnockDown3, KnockBack3, StandUp3 and FallDown3 hold the same names as their
    /// 2 variants, so either constant selects that state; Fall3 has its own name.
    /// </summary>
    public const string HURT3 = "Hit2";

    public const string AirHit1 = "AirHit1";

    public const string AirHit2 = "AirHit2";

    public const string AirHit3 = "AirHit2";

    public const string Show = "Show";

    public const string MoveDown = "MoveDown";

    public const string MoveUp = "MoveUp";

    public const string Rota = "Rota";

    public const string Stand = "Stand";

    public const string Squat = "Squat";

    public const string KnockDown1 = "KnockDown1";

    public const string KnockDown2 = "KnockDown2";

    public const string KnockDown3 = "KnockDown2";

    public const string KnockBack1 = "KnockBack1";

    public const string KnockBack2 = "KnockBack2";

    public const string KnockBack3 = "KnockBack2";

    public const string StandUp1 = "StandUp1";

    public const string StandUp2 = "StandUp2";

    public const string StandUp3 = "StandUp2";

    public const string Fall1 = "Fall1";

    public const string Fall2 = "Fall2";

    public const string Fall3 = "Fall3";

    public const string FallDown1 = "FallDown1";

    public const string FallDown2 = "FallDown2";

    public const string FallDown3 = "FallDown2";

    public const string UP = "up";

    public const string BACK = "Back";

    public const string Attack1 = "Attack1";

    public const string Attack2 = "Attack2";

    public const string Attack3 = "Attack3";

    public const string Attack4 = "Attack4";

    public const string Attack5 = "Attack5";

    public const string Attack6 = "Attack6";

    public const string Attack7 = "Attack7";

    public const string Attack8 = "Attack8";

    public const string Attack9 = "Attack9";

    public const string AttackCounter = "AttackCounter";

    public const string SKILL1 = "Skill1";

    public const string SKILL2 = "Skill2";

    public const string SKILL3 = "Skill3";

    public const string SKILL4 = "Skill4";

    public const string SKILL5 = "Skill5";

    public const string SKILL6 = "Skill6";

    public const string SKILL7 = "Skill7";

    public const string SKILL8 = "Skill8";

    public const string SKILL9 = "Skill9";

    public const string SKILL10 = "Skill10";

    public const string SKILL20 = "Skill20";

    public const string SKILL30 = "Skill30";

    public const string AO_YI = "Aoyi";

    public const string RUSH = "Rush";

    /// <summary>
    /// Facing values; RoleBase.SetFace defaults to the right value.
    /// </summary>
    public const string FACELEFT = "left";

    public const string FACERIGHT = "right";

    public const string RESERVE = "Attack_Reserve1";

    public const string RESERVE2 = "Attack_Reserve2";

    public const string RESERVE_SHOOT = "Attack_Shoot";

    public const string RESERVE_SHOOT2 = "Attack_Shoot1";

    public const string DIED = "Died";

    public const string START = "Start";

    public const string WIN = "Win";

    public const string LOSE = "Lose";

    public const string CHANGE = "Change";

    public const string MOUNT = "Mount";
}
