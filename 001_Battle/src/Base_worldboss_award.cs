/*
 * A SimpleSQL row keyed by id that maps a start to end range to an award string.
 */
using SimpleSQL;


public class Base_worldboss_award
{

    public Base_worldboss_award(){}
	[PrimaryKey]
	public int id {get; set;}
	public int start {get; set;}
	public int end {get; set;}
	public string award {get; set;}
}
