/*
 * A SimpleSQL row keyed by id for a wish entry: a time, min and max pairs for gold and spar, and
 * string columns for need, award, ratio and speedup.
 */
using SimpleSQL;


public class Base_wish
{

    public Base_wish(){}
	[PrimaryKey]
	public int id {get; set;}
	public string name {get; set;}
	public int time {get; set;}
	public string need {get; set;}
	public int goldmin {get; set;}
	public int goldmax {get; set;}
	public int sparmin {get; set;}
	public int sparmax {get; set;}
	public string award {get; set;}
	public string ratio {get; set;}
	public string speedup {get; set;}
}
