namespace com.ootii.Helpers
{
	/// <summary>
	/// Different types of input that we can simulate
	/// </summary>
	public enum InputManagerEntryType
	{
	    KEY_MOUSE_BUTTON,
	    MOUSE_MOVEMENT,
	    JOYSTICK_AXIS
	}
}
