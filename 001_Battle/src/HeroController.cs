using UnityEngine;

/// <summary>
/// Script of the "Hero" panel: the hero shown with its equipment (HeroEquipController). Composite
/// and bag actions ask it to show the changed hero again.
/// </summary>
public class HeroController : UIViewController
{
	public static HeroController Instance;

	[SerializeField]
	HeroEquipController heroEquip;

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	/// <summary>
	/// After a card was made into a hero: the shown hero is read again from the player's data.
	/// </summary>
	public void ReLoadCardReturn()
	{
		if (heroEquip != null && heroEquip.Data != null)
		{
			heroEquip.Data = DataPort.pet.GetUserPetPID(heroEquip.Data.pid);
		}
	}

	/// <summary>
	/// After an equip was made or changed: setting the same hero again rebuilds the slots and keeps
	/// the selected position.
	/// </summary>
	public void UpdateUIEquipOnCurrentPosition()
	{
		if (heroEquip != null && heroEquip.Data != null)
		{
			heroEquip.Data = heroEquip.Data;
		}
	}

	/// <summary>
	/// A hero that changes form leaves the panel: the main role is shown instead.
	/// </summary>
	public void OnRemoveFollowObjWithUserPet(User_pet pet)
	{
		if (heroEquip != null && heroEquip.Data == pet)
		{
			heroEquip.Data = DataPort.user.Role;
		}
	}
}
