/// <summary>
/// Plain holder pairing a uid with a fid, both stored as strings.
/// </summary>
public class User_friendList{
	public User_friendList(){}

	public string uid {get; set;}
	public string fid {get; set;}
	
}
