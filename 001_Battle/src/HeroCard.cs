/*
 * A selectable hero card that draws a portrait, a name and stars from either an owned pet
 * (UserPet) or a base pet definition (BasePet); assigning either property redraws the card. While
 * enabled, it listens for pet changes and redraws only when the shown pet's star count changes.
 * SetGrey dims the card, and a click calls onClickHeroCard unless a drag is in progress.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using TMPro;
using UnityEngine.EventSystems;

public class HeroCard : Selectable, IPointerClickHandler, IBeginDragHandler, IEndDragHandler
{
	[SerializeField]
	Image card;
	[SerializeField]
	Image cardName;
    [SerializeField]
    TextMeshProUGUI txtCardName;

	[SerializeField]
	StarImageV2 star;
	[SerializeField]
	Material greyMat;

	/// <summary>
	/// This is the star count at the last user-pet redraw and stays -1 until one is shown;
	/// OnValueChangedUserPet compares against it to skip redraws.
	/// </summary>
	int uPetStar = -1;
	User_pet userPet;
	public User_pet UserPet {
		get { return userPet; }
		set {
			userPet = value;
			UpdateUIFromUserPet ();
		}
	}

	public void UpdateUIFromUserPet ()
	{
		if (userPet == null)
			return;
		uPetStar = userPet.BGrow.star;

		card.sprite = LoadManager.GetBundleAsset<Sprite> ("icon/hero", userPet.BasePet.urlPic);

		if (cardName)
			cardName.sprite = LanguageKit.GetSprite (userPet.BasePet.urlPic);
        if (txtCardName)
	        txtCardName.text = userPet.BasePet.name;

		if (star != null) {
			star.Grow = userPet.grow;
		}
	}
	Base_pet basePet;
	public Base_pet BasePet {
		get { return basePet; }
		set {
			basePet = value;
			UpdateUIFromBasePet ();
		}
	}

	public void UpdateUIFromBasePet ()
	{
		if (basePet == null)
			return;
		
		card.sprite = LoadManager.GetBundleAsset<Sprite> ("icon/hero", basePet.urlPic);

		if (cardName)
			cardName.sprite = LanguageKit.GetSprite (basePet.urlPic);
        if (txtCardName)
            txtCardName.text = basePet.name;
		
		if (star != null) {
			// A base pet has no growth data, so the stars are reset to 0.
			star.Star = 0;
		}
	}

	bool grey;

	public void SetGrey (bool grey)
	{
		// The method returns early on an unchanged state; since the field starts false, a first
		// SetGrey(false) does nothing.
		if (this.grey == grey) {
			return;
		}

		this.grey = grey;

		if (grey) {
			card.color = new Color (0.7f, 0.7f, 0.7f);
            if (cardName)
			    cardName.color = new Color (0.7f, 0.7f, 0.7f);
		} else {
			card.color = Color.white;
            if (cardName)
			    cardName.color = Color.white;
		}

		if (star != null) {
			star.SetGrey (grey);
		}

	    if (txtCardName)
	        Func.SetGrey(txtCardName.gameObject, grey);
	}

	protected override void OnEnable ()
	{
		// Subscribing here and unsubscribing in OnDisable keeps inactive cards from receiving pet
		// updates.
		DataPort.pet.onValueChanged += OnValueChangedUserPet;
	}

	protected override void OnDisable ()
	{
		DataPort.pet.onValueChanged -= OnValueChangedUserPet;
	}

	void OnValueChangedUserPet (User_pet uPet)
	{
		// This is reference equality, so only the exact pet object shown by this card can trigger
		// a redraw.
		if (userPet != null && userPet == uPet) {
			if (uPetStar != uPet.BGrow.star) {
				UpdateUIFromUserPet ();
			}
		}
	}

	public Action<HeroCard> onClickHeroCard = null;

	bool isDragging;

	public void OnBeginDrag (PointerEventData eventData)
	{
		isDragging = true;
	}

	public void OnEndDrag (PointerEventData eventData)
	{
		isDragging = false;
	}

	public void OnPointerClick (PointerEventData eventData)
	{
		// The sound plays before the drag check, so a click during a drag is still heard but is
		// not forwarded.
		MasterAudio.PlaySound ("Click2");

		if (isDragging)
			return;

		if (onClickHeroCard != null) {
			onClickHeroCard (this);
		}
	}
}
