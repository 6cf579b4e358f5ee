/// <summary>
/// Plain data holder with integer id, quality and num properties.
/// </summary>
public class Base_monster_replace
{
	public int id
	{
		get;
		set;
	}

	public int quality
	{
		get;
		set;
	}

	public int num
	{
		get;
		set;
	}
}
