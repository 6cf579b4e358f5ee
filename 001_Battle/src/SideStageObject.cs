using System.Collections.Generic;

/// <summary>
/// The fighters of one side of a battle: its roles, buildings and traps; All holds the roles and
/// buildings in the order they joined.
/// </summary>
public class SideStageObject
{
	public List<RoleBase> RoleList = new List<RoleBase>();

	public List<RoleBase> BuildingList = new List<RoleBase>();

	public List<RoleBase> All = new List<RoleBase>();

	public List<RoleBase> TrapList = new List<RoleBase>();

	public void AddRole(RoleBase role)
	{
		if (role == null || RoleList.Contains(role))
		{
			return;
		}
		RoleList.Add(role);
		if (!All.Contains(role))
		{
			All.Add(role);
		}
	}

	public void AddBuilding(RoleBase building)
	{
		if (building == null || BuildingList.Contains(building))
		{
			return;
		}
		BuildingList.Add(building);
		if (!All.Contains(building))
		{
			All.Add(building);
		}
	}

	public void AddTrap(RoleBase trap)
	{
		if (trap != null && !TrapList.Contains(trap))
		{
			TrapList.Add(trap);
		}
	}

	public void Remove(RoleBase obj)
	{
		RoleList.Remove(obj);
		BuildingList.Remove(obj);
		TrapList.Remove(obj);
		All.Remove(obj);
	}

	public void Clear()
	{
		RoleList.Clear();
		BuildingList.Clear();
		TrapList.Clear();
		All.Clear();
	}
}
