/// <summary>
/// Plain row with id, zoneid and eid integers plus name and content text.
/// </summary>
public class Base_explain  {

	public int id { get; set; }
	public int zoneid { get; set; }
	public int eid { get; set; }
	public string name { get; set; }
	public string content { get; set; }

}
