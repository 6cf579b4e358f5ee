/*
 * Row with a SimpleSQL primary key id, an openLv integer and a money string.
 */
using SimpleSQL;

public class Base_farm  {

	[PrimaryKey]
	public int id { get; set; }
	public int openLv { get; set; }
	public string money { get; set; }

}
