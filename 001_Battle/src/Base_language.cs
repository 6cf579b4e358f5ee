/// <summary>
/// Row type for SimpleSQL, where the primary key Key identifies each row and maps to two strings,
/// ch and language.
/// </summary>
public class Base_language
{
	[SimpleSQL.PrimaryKey]
	public int Key { get; set; }

	public string ch { get; set; }

	public string language { get; set; }
}
