/*
 * Serializable level row with a SimpleSQL primary key on id; Cost splits the cost string on '|' on
 * first read and caches the pieces in a dictionary.
 */
using LitJson;
using SimpleSQL;
using System.Collections.Generic;


[System.Serializable]
public class Base_exp  {
	[PrimaryKey]
	public int id { get; set; }
	public int lv { get; set; }
	public int exp { get; set; }
	public int exp2 { get; set; }
    public int pexp { get; set; }
	public int pexp2 { get; set; }
    public int fexp { get; set; }
	public int fexp2 { get; set; }
	public int addAction { get; set; }
	public string reviveOp { get; set; }

	public string cost { get; set; }

	private Dictionary<int, string> _cost;
	public Dictionary<int, string> Cost 
	{
		get
		{
			if(_cost == null)
			{
				// Keys are indexes into the split array, so piece i is stored under key i and the
				// cached dictionary is reused on every later read.
				string[] costs = cost.ToArray('|',true,true);
				_cost = new Dictionary<int,string>();
				for(int i = 0;i <costs.Length;i++)
				{
					_cost.Add(i,costs[i]);
				}

			}
			return _cost;
		}
	}


}
