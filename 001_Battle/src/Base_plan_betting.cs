/*
 * Maps a bet count to its cost, read once from LitJson in the constructor.
 */
using System.Collections;
using SimpleSQL;
using LitJson;

public class Base_plan_betting
{
	
	
	/** 
	 * 计划-押注
	 num
	 cost
	 */
		#region Parser
	public Base_plan_betting(JsonData p)
	{
		if (((IDictionary)p).Contains("num"))
		{
			num = int.Parse(p["num"].ToString());
		}
		
		
		if (((IDictionary)p).Contains("cost"))
		{
			// The cost may carry a prefix. With "1:50" the second piece, 50, is used, and a lone
			// "50" uses the first piece. Only if ToArray returns null is the whole text parsed.
			string[] costAry = p["cost"].ToString().ToArray(':');
			if (costAry != null)
			{
				if (costAry.Length > 1)
				{
					cost = int.Parse(costAry[1]);
				}
				else
				{
					cost = int.Parse(costAry[0]);
				}
			}
			else
			{
				cost = int.Parse(p["cost"].ToString());
			}
			
		}
		
	}
	
	
    [PrimaryKey]
    public int num { get; set; }
	public int cost{ get; set; }

	#endregion
}
