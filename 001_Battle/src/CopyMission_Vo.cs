/*
 * Parses a mission string of the form id:values, loading the base_copy_mission row for the id,
 * splitting the values on commas and building the info text.
 */
using System.Linq;

public class CopyMission_Vo
{

	public Base_copy_mission baseVo;
	public string[] values;
	public string info;
	public CopyMission_Vo( string misStr )
	{
		string[] strArray = misStr.ToArray(':');
		baseVo = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_copy_mission>("base_copy_mission", "id=" + strArray[0]);
		if (strArray.Length > 1)
		{
			values = strArray[1].ToArray(',');
		}
		info = baseVo.GetInfo(misStr);
	}
}
