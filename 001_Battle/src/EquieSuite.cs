/*
 * Holds one sprite per body slot, plus weapon, shield and back layers, as inspector-set data for
 * an equipment look.
 */
using UnityEngine;

public class EquieSuite : MonoBehaviour
{
	public Sprite head;

	public Sprite body;

	public Sprite leg_left;

	public Sprite leg_right;

	public Sprite arm_left;

	public Sprite arm_right;

	public Sprite hand_left;

	public Sprite hand_right;

	public Sprite weapon;

	public Sprite shield;

	public Sprite weapon2;

	public Sprite back;

	public Sprite back_d1;

	public Sprite back_d2;

	public Sprite back_u1;

	public Sprite back_u2;
}
