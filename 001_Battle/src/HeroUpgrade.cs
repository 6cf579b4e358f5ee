/// <summary>
/// Script of the "HeroUpgrade" panel (a hero's property, foster and rune pages). Its pages read
/// the hero from the view pipeline; the panel refreshes the hero's red dots.
/// </summary>
public class HeroUpgrade : UIViewController
{
	public static HeroUpgrade instance;

	protected override void Awake()
	{
		base.Awake();
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	/// <summary>
	/// Recounts the red dots of the shown hero (its runes) and of the hero button.
	/// </summary>
	public void UpdateUIRed()
	{
		User_pet pet = UIViewPipeline.Get("HeroUpgrade", false) as User_pet;
		DataPort.redMessage.UpdateMessageByName("hero/rune", pet);
		DataPort.redMessage.UpdateMessageByName("hero");
	}
}
