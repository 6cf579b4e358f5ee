/*
 * Holds one guess record: the first Load creates it, later loads update the same object, and every
 * Load hands it to onValueChanged. Destroy detaches the listeners.
 */
using LitJson;

/// <summary>
/// The player's dice guessing game record (user_craps).
/// </summary>
public class Port_GuessGame : IPort
{
	public User_gameGuess userGuess;

	public event System.Action<User_gameGuess> onValueChanged;

	public void Load (JsonData jsonData)
	{
		if (userGuess == null) {
			userGuess = new User_gameGuess (jsonData);
		} else {
			userGuess.SetData (jsonData);
		}
		if (onValueChanged != null) {
			onValueChanged (userGuess);
		}
	}

	public void Destroy ()
	{
		onValueChanged = null;
	}
}
