/*
 * A SimpleSQL row type for titles, keyed by id. Each column is a public get/set property, and the
 * parameterless constructor lets rows be created empty before they are filled.
 */
using SimpleSQL;


public class Base_title
{

    public Base_title(){}
	[PrimaryKey]
	public int id {get; set;}
	public int sort {get; set;}
	public string name {get; set;}
	public int type {get; set;}
	public int timeType {get; set;}
	public int genre {get; set;}
	public string info {get; set;}
	public string property {get; set;}
	public int condition {get; set;}
	public int num {get; set;}
	public int prevId {get; set;}
	public int nextId {get; set;}
	public string urlPic {get; set;}
	public int orderfunc {get; set;}
	public string eff {get; set;}
}
