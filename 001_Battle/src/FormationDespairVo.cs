/// <summary>
/// Holds a slot position, a leader flag, and uid and pid strings that default to "-1".
/// </summary>
public class FormationDespairVo
{
	public bool leader;

	public int pos;

	public string uid = "-1";

	public string pid = "-1";
}
