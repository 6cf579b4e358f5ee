/*
 * A SimpleSQL row type with id, genre and orderfunc; no property is marked PrimaryKey.
 */
using SimpleSQL;


public class Base_title_order
{

    public Base_title_order(){}
	public int id {get; set;}
	public int genre {get; set;}
	public int orderfunc {get; set;}
}
