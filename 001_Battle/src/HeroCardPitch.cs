/*
 * Shows a user pet as a card in a pick list; position 0 shows it normally and lets it be dragged,
 * while any other position greys it, shows the on-board flag and disables dragging.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroCardPitch : UIDataController<User_pet>
{
	[SerializeField]
	GameObject objFlagOnBoard;

	public HeroCard card;

	public override void UpdateUI ()
	{
		base.UpdateUI ();
		card.UserPet = data;

		FollowObjDrag f = GetComponent<FollowObjDrag> ();

		if (data.position == 0) {
			card.SetGrey (false);
			objFlagOnBoard.SetActive (false);
			if (f != null) {
				f.dragEnable = true;
			}
		} else {
			card.SetGrey (true);
			objFlagOnBoard.SetActive (true);
			if (f != null) {
				f.dragEnable = false;
			}
		}
	}
}
