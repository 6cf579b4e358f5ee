/*
 * A SimpleSQL row type keyed by id, with type, name, pet, award, fid, times and invite columns.
 */
using SimpleSQL;


public class Base_worldboss
{

    public Base_worldboss(){}
	[PrimaryKey]
	public int id {get; set;}
	public int type {get; set;}
	public string name {get; set;}
	public string pet {get; set;}
	public string award {get; set;}
	public string fid {get; set;}
	public int times {get; set;}
	public int invite {get; set;}
}
