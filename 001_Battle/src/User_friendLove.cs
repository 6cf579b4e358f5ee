/// <summary>
/// Plain holder of a user's friend-love fields, with no logic or validation.
/// </summary>
public class User_friendLove{
	public User_friendLove(){}

	public string uid {get; set;}
	public string fidlove {get; set;}
	public int sendlovenum {get; set;}
	public int friendtimelogin {get; set;}
	
}
