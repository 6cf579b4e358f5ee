/// <summary>
/// Plain holder pairing a uid and a fid as strings, with no logic.
/// </summary>
public class User_friendNotice{
	public User_friendNotice(){}

	public string uid {get; set;}
	public string fid {get; set;}
	
}
