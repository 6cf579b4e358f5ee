using Weak.Step;

/// <summary>
/// Finds the weak guides: the guide id a mission opens (Base_openFunc rows by mission id and open
/// type), and the guide chain of a guide id.
/// </summary>
public class WeakTipManage
{
	/// <summary>The guide id (Base_openFunc.weakTip) of the mission for this open type, or -1.</summary>
	public static int getWeakIDbuyMid(int mid, int type)
	{
		if (OpenFunc.baseList == null)
		{
			return -1;
		}
		Base_openFunc data = OpenFunc.baseList.Find(p => p.mid == mid && p.openType == type && p.weakTip > 0);
		return data != null ? data.weakTip : -1;
	}

	public static int getWeakIDbuyMid(int mid, WeakTipType type)
	{
		return getWeakIDbuyMid(mid, (int)type);
	}

	/// <summary>The guide chain of a guide id (a BtnFuncCellType value), or null.</summary>
	public static WeakTip_Step GetStep(int weakID)
	{
		switch ((BtnFuncCellType)weakID)
		{
			case BtnFuncCellType.mis召唤第二章:
				return new WeakTip_StepCallHero();
			case BtnFuncCellType.mis装备符文:
				return new WeakTip_StMisPetEquip();
			case BtnFuncCellType.mis神灵升级:
				return new WeakTip_StMisHeroGods();
			case BtnFuncCellType.mis英雄升级:
				return new WeakTip_StMisHeroLvUp();
			case BtnFuncCellType.mis强化装备:
				return new WeakTip_StMisRoleEquipStrong();
			case BtnFuncCellType.mis装备进阶:
				return new WeakTip_StMisRoleEquipAdvanced();
			case BtnFuncCellType.mis装备进阶6件:
				return new WeakTip_StMisRolePutEquip6();
			case BtnFuncCellType.mis魔法森林:
				return new WeakTip_StepCopyActivMagic();
			case BtnFuncCellType.mis精英副本:
			case BtnFuncCellType.mis精英副本2:
				return new WeakTip_StepElite();
			case BtnFuncCellType.mis符文扫荡:
				return new WeakTip_StMisSweepRune();
			case BtnFuncCellType.mis神灵突破:
				return new WeakTip_StMisHeroGodsUp();
			case BtnFuncCellType.mis神器:
				return new WeakTip_StMisSuperEquip();
			case BtnFuncCellType.mis神器2:
			case BtnFuncCellType.mis神器3:
			case BtnFuncCellType.mis神器4:
				return new WeakTip_StMisSuperEquip234();
			case BtnFuncCellType.mis挖矿:
				return new WeakTip_StepDigMine();
			case BtnFuncCellType.mis第一次强化装备:
				return new WeakTip_StMisFirstRoleEquipStrong();
			case BtnFuncCellType.mis七日狂欢:
				return new WeakTip_Step7DayActiv();
			case BtnFuncCellType.miss首充:
				return new WeakTip_StepFirstCharge();
			case BtnFuncCellType.mis拼图:
				return new WeakTip_StepPicture();
		}
		return null;
	}
}
