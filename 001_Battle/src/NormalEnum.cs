/// <summary>
/// Common enums of the fight; KeyCodeSkill names the animator states of a role (compared and set
/// through ToString).
/// </summary>
public class NormalEnum
{
	public enum KeyCodeSkill
	{
		Idle,
		Run,
		Back,
		Attack2,
		Attack5,
		AttackCounter,
		Skill1,
		Skill2,
		Skill4,
		Aoyi,
		Mount,
		Enter,
		Exit,
		Died,
		AirHit1,
		AirHit2,
		AirHit3,
		KnockDown1,
		KnockDown2,
		KnockDown3,
		KnockBack1,
		KnockBack2,
		KnockBack3,
		StandUp1,
		StandUp2,
		StandUp3,
		Fall1,
		Fall2,
		Fall3,
		FallDown1,
		FallDown2,
		FallDown3,
	}
}
