/// <summary>
/// Target roles 0 to 3, with ALL as -1 outside that range.
/// </summary>
public enum SciencePersonAddType
{
	ALL=-1,	MAIN_ROLE=0,WARRIOR=1,ARCHER=2,MAGIC=3,

	
}
